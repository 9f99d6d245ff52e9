/*
 * Drives one anomaly object through the Entity lifecycle. Start records the object's position and,
 * if the normal state is enabled, plays the normal clip. ResetAnomalie restores the position,
 * visibility and normal clip, and turns the object toward the first waypoint. ActivateAnomalie
 * shows the anomaly clip at once when there is no trigger zone; otherwise it arms a flag so the
 * clip starts only when the trigger fires. startPosition, waypointStep, waypointSystem and
 * triggerZone are inherited from Entity.
 */
using Animancer;
using ValviTia.Anomalie;
using System;
using UnityEngine;

public class AnimationAnomalie : Entity
{
    [SerializeField]
    private GameObject gameObjectForAnomalie;

    [SerializeField]
    private bool isEnabledNormalState;

    [SerializeField]
    private AnimancerComponent animancerComponent;

    [SerializeField]
    private AnimationClip normalAnimationClip;

    [SerializeField]
    private float normalAnimationSpeed;

    [SerializeField]
    private AnimationClip anomalieAnimationClip;

    [SerializeField]
    private float anomalieAnimationSpeed;

    /// <summary>
    /// Set by ActivateAnomalie only when a trigger zone exists. OnTriggerActive plays the anomaly
    /// clip only while this is true, and ResetAnomalie clears it.
    /// </summary>
    private bool anomalieIsActive;



    internal override void Start()
    {
        base.Start();

        SaveStartVariables();

        if(isEnabledNormalState && normalAnimationClip != null)
        {
            animancerComponent.Play(normalAnimationClip).Speed = normalAnimationSpeed;
        }
    }

    internal override void SaveStartVariables()
    {
        startPosition = gameObjectForAnomalie.transform.position;
    }

    internal override void ResetAnomalie()
    {
        anomalieIsActive = false;
        gameObjectForAnomalie.transform.position = startPosition;

        // An object that is not visible in the normal state stays hidden until activation or the
        // trigger shows it.
        gameObjectForAnomalie.SetActive(isEnabledNormalState);

        if (normalAnimationClip != null)
        {
            animancerComponent.Play(normalAnimationClip).Speed = normalAnimationSpeed;
        }

        waypointStep = 0;
        if (waypointSystem != null)
        {
            gameObjectForAnomalie.transform.LookAt(waypointSystem.GetWaypoint(waypointStep).transform);
        }
    }

    internal override void ActivateAnomalie()
    {
        if (triggerZone == null)
        {
            gameObjectForAnomalie.SetActive(true);
            animancerComponent.Play(anomalieAnimationClip).Speed = anomalieAnimationSpeed;
            return;
        }

        anomalieIsActive = true;
    }

    internal override void OnTriggerActive(object sender, System.EventArgs e)
    {
        if(anomalieIsActive)
        {
            base.OnTriggerActive(sender, e);
            gameObjectForAnomalie.SetActive(true);
            var animationState = animancerComponent.Play(anomalieAnimationClip);
            animationState.Speed = anomalieAnimationSpeed;
            animationState.Play();
        }
    }
}
