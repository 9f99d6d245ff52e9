/*
 * A persistent singleton that holds volume and brightness; the first instance survives scene
 * loads, and later ones destroy themselves. SetVolume clamps the value to 0..1 and raises
 * onVolumeChanged. Brightness goes to the post-exposure of the main camera's Volume, which
 * ReloadAssignments looks up again and reapplies.
 */
using StarterAssets;
using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class OptionsController : MonoBehaviour
{
    [SerializeField]
    private float volume = 0.5f;

    [SerializeField]
    private float brightness = 0.5f;

    private Volume cameraVolume;

    public static OptionsController Instance { get; private set; }

    

    public event EventHandler<float> onVolumeChanged; 

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void SetBrightness(float value)
    {
        brightness = value;
        // If there is no camera volume or colour-adjustment override, only the stored value
        // changes. It is applied at the next ReloadAssignments.
        if(cameraVolume?.profile != null && cameraVolume.profile.TryGet<ColorAdjustments>(out var color))
        {
            color.postExposure.value = value;
        }
    }

    public void SetVolume(float value)
    {
        if (value > 1.0f)
        {
            value = 1f;
        }
        else if (value < 0f)
        {
            value = 0.0f;
        }
        volume = value;
        onVolumeChanged?.Invoke(this, volume);
    }

    public float GetVolume()
    {
        return volume;
    }

    internal float GetBrightness()
    {
        return brightness;
    }

    internal void ReloadAssignments()
    {
        cameraVolume = Camera.main?.GetComponent<Volume>();
        SetBrightness(brightness);
    }
}
