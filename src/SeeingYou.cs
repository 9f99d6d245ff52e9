/*
 * Sensor callbacks that pass detection to the detected object's parent controller. A
 * HuntController takes precedence over a DetectedController, and loss of detection goes only to a
 * HuntController.
 */
using Micosmo.SensorToolkit;

using UnityEngine;

public class SeeingYou : MonoBehaviour
{
    public void OnHuntControllerDetected(GameObject gameObject, Sensor sensor)
    {
        var hunter = gameObject.GetComponentInParent<HuntController>();
        if (hunter != null)
        {
            hunter.SetDetected(true);
        }
        else
        {
            // Reached only when no HuntController is found above the object.
            var detected = gameObject.GetComponentInParent<DetectedController>();
            if(detected != null)
            {
                detected.SetDetected(true);
            }
        }
    }

    public void OnHuntControllerLost(GameObject gameObject, Sensor sensor)
    {
        var hunter = gameObject.GetComponentInParent<HuntController>();
        if (hunter != null)
        {
            hunter.SetDetected(false);
        }
    }
}
