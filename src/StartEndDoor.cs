/*
 * On player entry, moves the player to the matching point at portPosition, turns them 270 degrees
 * about Y, and reports the round to GameController with this door's anomaly flag.
 */
using ValviTia.Anomalie;
using StarterAssets;
using UnityEngine;

public class StartEndDoor : MonoBehaviour
{
    [SerializeField]
    private FirstPersonController firstPersonController;

    [SerializeField]
    private Transform portPosition;

    [SerializeField]
    private bool isAnomaliePort;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Reapplies the player's offset from this door at the target, so they keep their place
            // in the doorway.
            Vector3 relativePosition = transform.InverseTransformPoint(firstPersonController.transform.position);
            Vector3 worldPosition = portPosition.TransformPoint(relativePosition);

            firstPersonController.transform.rotation *= Quaternion.Euler(0, 270, 0f);

            firstPersonController.TeleportTo(worldPosition);
            GameController.Instance.RoundDone(isAnomaliePort);
        }
    }
}
