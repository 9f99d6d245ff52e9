using UnityEngine;

/// <summary>
/// Grows an object by a fixed amount per interval while active, up to a step limit.
/// </summary>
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
            // Limit check runs before increment, so with maxSteps 20 it grows 21 times: scale
            // rises by 21 when sizePerStep is 1.
            if (growStepTime >= growStepTimer && maxSteps >= step)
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
        // Restores the scale captured at Start; growth time is not cleared, so the next step may
        // come early.
        increasingGameobject.transform.localScale = startSize;
    }

    public void StartGrowing()
    {
        activeGrowing = true;
    }
}
