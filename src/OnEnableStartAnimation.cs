/*
 * Calls Retrigger on the referenced FirstAnimation each time this object is enabled.
 */
using ValviTia.Anomalie;
using UnityEngine;

public class OnEnableStartAnimation : MonoBehaviour
{
    [SerializeField]
    FirstAnimation firstAnimation;

    void OnEnable()
    {
        firstAnimation.Retrigger();
    }
}
