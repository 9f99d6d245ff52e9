using System;
using UnityEngine;

namespace ValviTia.Anomalie
{
    /// <summary>
    /// Base of every anomaly: listens to its trigger zone and resets itself, then the scripts under
    /// it, whenever the anomalies are cleared.
    /// </summary>
    public abstract class Entity : MonoBehaviour
    {
        [SerializeField]
        protected TriggerZone triggerZone;

        [SerializeField]
        protected WaypointSystem waypointSystem;

        protected Vector3 startPosition;

        protected int waypointStep;

        public event EventHandler onReset;

        internal virtual void Start()
        {
            if (triggerZone != null)
            {
                triggerZone.onTriggerActive += OnTriggerActive;
            }

            GameController.Instance.onClearAnomalien += OnClearAnomalien;
        }

        private void OnClearAnomalien(object sender, EventArgs e)
        {
            ResetAnomalie();
            onReset?.Invoke(this, EventArgs.Empty);
        }

        internal abstract void SaveStartVariables();

        internal abstract void ResetAnomalie();

        internal abstract void ActivateAnomalie();

        internal virtual void OnTriggerActive(object sender, EventArgs e)
        {
        }
    }
}
