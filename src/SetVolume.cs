/*
 * Applies the global volume to every AudioSource in the scene, inactive ones included. It does
 * this at start and whenever OptionsController reports a change, and it unsubscribes on destroy.
 */
using UnityEngine;

public class SetVolume : MonoBehaviour
{
    private void Start()
    {
        OptionsController.Instance.onVolumeChanged += OnVolumeChanged;
        RefreshAudioVolume();
    }

    private void OnDestroy()
    {
        OptionsController.Instance.onVolumeChanged -= OnVolumeChanged;
    }

    private void OnVolumeChanged(object sender, float e)
    {
        RefreshAudioVolume();
    }

    public void RefreshAudioVolume()
    {
        foreach (var audioSource in FindObjectsByType<AudioSource>(FindObjectsInactive.Include, FindObjectsSortMode.None))
        {
            audioSource.volume = OptionsController.Instance.GetVolume();
        }
    }
}
