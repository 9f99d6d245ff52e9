/*
 * On the first trigger entry, a coroutine plays four knocks and then a break sound. It then
 * enables one object list and disables the other. Start subscribes to both the zone and the
 * GameController event.
 */
using ValviTia.Anomalie;
using System;
using System.Collections;
using UnityEngine;

public class LateTrigger : MonoBehaviour
{
    [SerializeField]
    private TriggerZone triggerZone;

    [SerializeField]
    private GameObject[] activeGameObjectList;
    [SerializeField]
    private GameObject[] deactivateGameObjectList;

    [SerializeField]
    private AudioSource doorSound;

    [SerializeField]
    private AudioSource doorBreakSound;


    /// <summary>
    /// Blocks a second sequence after one has started; only OnClearAnomalien resets it.
    /// </summary>
    private bool triggerd;

    void Start()
    {
        triggerZone.onTriggerActive += OnTriggerActive;

        // Clearing anomalies stops the knocking, undoes the swap and rearms the trigger.
        GameController.Instance.onClearAnomalien += OnClearAnomalien;
    }

    private void OnClearAnomalien(object sender, System.EventArgs e)
    {
        // Stops any pending sequence first, so it cannot redo the swap after the objects are
        // restored.
        StopAllCoroutines();
        foreach(var clearGO in activeGameObjectList)
        {
            clearGO.SetActive(false);
        }
        foreach (var clearGO in deactivateGameObjectList)
        {
            clearGO.SetActive(true);
        }

        triggerd = false;
    }

    private void OnTriggerActive(object sender, System.EventArgs e)
    {
        if(triggerd)
        {
            return;
        }

        triggerd = true;

        StartCoroutine(TriggerStart());
    }

    IEnumerator TriggerStart()
    {
        doorSound.Play();
        // The knocks are spaced 1 s, 1 s, 0.5 s and 0.5 s, so the break comes three seconds after
        // the first knock.
        yield return new WaitForSeconds(1f);
        doorSound.Play();
        yield return new WaitForSeconds(1f);
        doorSound.Play();
        yield return new WaitForSeconds(0.5f);
        doorSound.Play();
        yield return new WaitForSeconds(0.5f);
        doorBreakSound.Play();

        foreach (var clearGO in activeGameObjectList)
        {
            clearGO.SetActive(true);
        }
        foreach (var clearGO in deactivateGameObjectList)
        {
            clearGO.SetActive(false);
        }
    }
}
