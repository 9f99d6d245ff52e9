/*
 * Plays a trigger clip the first time the zone fires and ignores later entries. The parent
 * Entity's reset event rearms it and returns to the idle clip.
 */
using Animancer;
using ValviTia.Anomalie;
using UnityEngine;

public class StartAnimationOnTrigger : MonoBehaviour
{
    [SerializeField]
    private TriggerZone triggerZone;

    [SerializeField]
    private AnimancerComponent animancerComponent;
    [SerializeField]
    private AnimationClip idleClip;

    [SerializeField]
    private AnimationClip triggerClip;

    private bool triggerd;

    private Entity parentEntity;

    void Start()
    {
        parentEntity = GetComponentInParent<Entity>();
        parentEntity.onReset += OnReset;
        triggerZone.onTriggerActive += StartAnimation;
    }

    private void OnReset(object sender, System.EventArgs e)
    {
        triggerd = false;
        // The idle clip is played only on reset, not at Start.
        animancerComponent.Play(idleClip);
    }

    private void StartAnimation(object sender, System.EventArgs e)
    {
        if(!triggerd)
        {
            triggerd = true;
            animancerComponent.Play(triggerClip);
        }
    }
}
