/*
 * Flickers a light with sound on a fixed cycle. Every two seconds Update starts a coroutine,
 * alternating a short double flash with a single 0.7-second flash. The light starts off.
 */
using System.Collections;
using UnityEngine;

public class LightFlicker : MonoBehaviour
{
    [SerializeField]
    private Light light;

    [SerializeField]
    private AudioSource audioSource;


    private float flickerTime = 2.0f;

    private float flickerTimer;
    private bool longFlicker;
    void Start()
    {
        light.enabled = false;
    }

    void Update()
    {
        flickerTimer += Time.deltaTime;
        if (flickerTimer >= flickerTime)
        {
            flickerTimer = 0.0f;
            if (longFlicker)
            {
                StartCoroutine(FlickerLong());
            }
            else
            {
                StartCoroutine(FlickerShort());
            }
            // The first cycle is short, because longFlicker starts false.
            longFlicker = !longFlicker;
        }
    }

    IEnumerator FlickerShort()
    {
        light.enabled = true;
        audioSource.Play();
        // The short pattern is on 0.1 s, off 0.15 s, on 0.05 s: 0.3 s in all, well inside the
        // two-second cycle, so runs do not overlap.
        yield return new WaitForSeconds(0.1f);
        light.enabled = false;
        yield return new WaitForSeconds(0.15f);
        light.enabled = true;
        yield return new WaitForSeconds(0.05f);
        audioSource.Stop();
        light.enabled = false;
    }

    IEnumerator FlickerLong()
    {
        light.enabled = true;
        audioSource.Play();
        yield return new WaitForSeconds(0.7f);
        audioSource.Stop();
        light.enabled = false;
    }
}
