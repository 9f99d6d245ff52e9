/*
 * Plays an idle clip until the trigger zone first fires. It then pushes every listed spawn,
 * switches to the trigger clip and plays a sound. Nothing here clears triggered, so this runs once
 * per component lifetime.
 */
using Animancer;
using System.Collections.Generic;
using UnityEngine;

public class AnomalieAtTriggerWithSpawns : MonoBehaviour
{
    [SerializeField]
    private TriggerZone triggerZone;

    [SerializeField]
    private AnimancerComponent animancerComponent;

    [SerializeField]
    private AnimationClip idle;

    [SerializeField]
    private AnimationClip trigger;

    [SerializeField]
    private List<GameObject> spawns;

    [SerializeField]
    private AudioSource triggerSound;


    private bool triggered;

    void Start()
    {
        triggerZone.onTriggerActive += onTrigger;
        animancerComponent.Play(idle);
    }

    private void onTrigger(object sender, System.EventArgs e)
    {
        if (triggered)
        {
            return;
        }

        triggered = true;
        foreach(var spawn in spawns)
        {
            // Applies an impulse of 3 along world +Z, so each spawn must carry a Rigidbody.
            spawn.GetComponent<Rigidbody>().AddForce(Vector3.forward * 3f, ForceMode.Impulse);
        }

        animancerComponent.Play(trigger);
        triggerSound.Play();
    }
}
