/*
 * Grows an object's scale in steps. After StartGrowing, Update adds sizePerStep to each axis every
 * growStepTimer seconds, up to maxSteps steps. Reset stops the growth and restores the scale
 * captured in Start.
 */
using UnityEngine;

public class IncreaseTime : MonoBehaviour
{
    [SerializeField]
    private float maxSteps = 20f;

    [SerializeField]
    private float sizePerStep = 1f;

    [SerializeField]
    private float growStepTimer = 2f;

    [SerializeField]
    private GameObject increasingGameobject;

    private float growStepTime;
    private int step;
    private bool activeGrowing;

    private Vector3 startSize;

    void Start()
    {
        startSize = increasingGameobject.transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        if(activeGrowing)
        {
            growStepTime += Time.deltaTime;
            // With the defaults, there are 20 steps of 1, one every 2 seconds, so a unit cube
            // reaches scale 21 after 40 seconds. The timer keeps running after the cap, but no
            // further step is taken.
            if (growStepTime >= growStepTimer && maxSteps > step)
            {
                step++;
                growStepTime = 0;
                increasingGameobject.transform.localScale = increasingGameobject.transform.localScale + new Vector3(sizePerStep, sizePerStep, sizePerStep);
            }
        }
    }

    public void Reset()
    {
        activeGrowing = false;
        step = 0;
        growStepTime = 0;
        // Restores the scale captured at Start.
        increasingGameobject.transform.localScale = startSize;
    }

    public void StartGrowing()
    {
        activeGrowing = true;
    }
}
