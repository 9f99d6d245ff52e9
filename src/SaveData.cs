/*
 * Serializable record of playtimes, found anomaly IDs, and the round and correct-decision counts.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class SaveData
{
    public float overallPlaytime;
    public float playtimeInAnomalies;
    public List<string> foundAnomaliesIDs;

    public int round;
    public int correctDecision;
}
