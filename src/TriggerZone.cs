/*
 * Raises onTriggerActive for any collider that enters the required box collider, with no tag
 * filter.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TriggerZone : MonoBehaviour
{
    public event EventHandler onTriggerActive;

    private void OnTriggerEnter(Collider other)
    {
        onTriggerActive?.Invoke(this, EventArgs.Empty);
    }
}
