using System.Collections.Generic;
using UnityEngine;

namespace ValviTia.Anomalie
{
    /// <summary>
    /// The route an anomaly walks, one waypoint after another.
    /// </summary>
    public class WaypointSystem : MonoBehaviour
    {
        [SerializeField]
        private List<Transform> waypoints;

        public Transform GetWaypoint(int index)
        {
            return waypoints[index];
        }
    }
}
