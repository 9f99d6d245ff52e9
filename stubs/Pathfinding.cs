// Stand-in for the A* Pathfinding package's AIPath: it moves its object straight toward the
// destination instead of searching a path.
using UnityEngine;

namespace Pathfinding
{
    public class AIPath : MonoBehaviour
    {
        public bool canMove = true;
        public float maxSpeed = 1f;

        /// <summary>
        /// Infinite until a destination is set: the agent stays where it is.
        /// </summary>
        public Vector3 destination = new Vector3(float.PositiveInfinity, 0, 0);

        void Update()
        {
            var distance = Vector3.Distance(transform.position, destination);
            if (canMove && !float.IsInfinity(distance))
            {
                transform.position += (destination - transform.position) * (distance > 0 ? System.Math.Min(1f, maxSpeed * Time.deltaTime / distance) : 0f);
            }
        }
    }
}
