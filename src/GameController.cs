using StarterAssets;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace ValviTia.Anomalie
{
    /// <summary>
    /// Runs the rounds: scores each decision, clears the anomalies, activates the next one and saves
    /// the progress.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        public static GameController Instance;

        [SerializeField]
        private FirstPersonController player;

        [SerializeField]
        private Transform startPoint;

        public event EventHandler onClearAnomalien;

        private Entity[] entities;

        /// <summary>
        /// The entity activated this round; the first round has none.
        /// </summary>
        private Entity activeAnomalie;

        private SaveData saveData;

        private string SavePath => Path.Combine(Application.persistentDataPath, "savedata.json");

        private void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            entities = FindObjectsByType<Entity>(FindObjectsInactive.Include, FindObjectsSortMode.None);

            saveData = File.Exists(SavePath) ? JsonUtility.FromJson<SaveData>(File.ReadAllText(SavePath)) : new SaveData { foundAnomaliesIDs = new List<string>() };
            RecordDecisions.Instance.SetRound(saveData.round);
            RecordDecisions.Instance.SetCorrectDecisions(saveData.correctDecision);

            if (OptionsController.Instance != null)
            {
                OptionsController.Instance.ReloadAssignments();
            }
        }

        void Update()
        {
            saveData.overallPlaytime += Time.deltaTime;
            if (activeAnomalie != null)
            {
                saveData.playtimeInAnomalies += Time.deltaTime;
            }
        }

        /// <summary>
        /// Correct when the anomaly port was taken exactly when an anomaly is active; then the next
        /// round has an even chance of no anomaly, else one picked at random.
        /// </summary>
        public void RoundDone(bool isAnomaliePort)
        {
            bool correct = isAnomaliePort == (activeAnomalie != null);
            RecordDecisions.Instance.AddRound(correct);
            if (correct && activeAnomalie != null && !saveData.foundAnomaliesIDs.Contains(activeAnomalie.name))
            {
                saveData.foundAnomaliesIDs.Add(activeAnomalie.name);
            }

            saveData.round = RecordDecisions.Instance.GetRound();
            saveData.correctDecision = RecordDecisions.Instance.GetCorrectDecisions();
            File.WriteAllText(SavePath, JsonUtility.ToJson(saveData));

            ClearAnomalien();
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                activeAnomalie = entities[UnityEngine.Random.Range(0, entities.Length)];
                activeAnomalie.ActivateAnomalie();
            }
        }

        /// <summary>
        /// Puts the player back at the start point with no anomaly active; the round is not counted.
        /// </summary>
        public void PlayerDied()
        {
            ClearAnomalien();
            player.TeleportTo(startPoint.position);
        }

        private void ClearAnomalien()
        {
            activeAnomalie = null;
            onClearAnomalien?.Invoke(this, EventArgs.Empty);
        }
    }
}
