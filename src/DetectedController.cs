/*
 * Turns a detection flag into a delayed reaction. After SetDetected(true), Update counts two
 * seconds, then darkens the lightmaps, shows the optional light, plays the optional sound and
 * enables a target object. It does this once until the parent Entity's reset event clears
 * everything.
 */
using ValviTia.Anomalie;
using UnityEngine;

public class DetectedController : MonoBehaviour
{
    [SerializeField]
    private AudioSource detectSound;

    [SerializeField]
    private Light detectedLight;

    [SerializeField]
    private GameObject enableOnDetectGO;

    private Entity parentEntity;

    private bool isDetected;

    /// <summary>
    /// Latches the reaction so it fires only once per reset.
    /// </summary>
    private bool triggerd;
    private float waitTime;

    void Start()
    {
        parentEntity = GetComponentInParent<Entity>();
        parentEntity.onReset += OnReset;
    }

    private void OnReset(object sender, System.EventArgs e)
    {
        isDetected = false;
        if (detectedLight != null)
        {
            detectedLight.gameObject.SetActive(false);
        }
        triggerd = false;
        waitTime = 0;
        enableOnDetectGO.SetActive(false);

    }

    public void SetDetected(bool detected)
    {
        isDetected = detected;
    }

    void Update()
    {
        if (!isDetected)
        {
            return;
        }


        if (!triggerd)
        {
            // The count carries over if detection is switched off and on again, because only
            // OnReset zeroes it.
            waitTime += Time.deltaTime;
            if(waitTime >= 2f)
            {
                LightmapSwitcher.Instance.SetDark();
                if (detectedLight != null)
                {
                    detectedLight.gameObject.SetActive(true);
                }

                if(detectSound != null)
                {
                    detectSound.Play();
                }
                triggerd = true;
                enableOnDetectGO.SetActive(true); 
            }
        }
    }
}
