/*
 * Turns this object every frame to face the first-person controller.
 */
using StarterAssets;
using UnityEngine;

public class LookAtPlayer : MonoBehaviour
{
    [SerializeField]
    FirstPersonController player;

    void Update()
    {
        this.transform.LookAt(player.transform);
    }
}
