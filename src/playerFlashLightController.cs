/*
 * Pulses the attached light. flashTime runs down from 0.3 to below 0 and back up past 0.3, and
 * intensity is mapped from that timer so it sweeps between 2 and 0.2.
 */
using UnityEngine;

public class playerFlashLightController : MonoBehaviour {

    private float flashTime;
    private bool isUp;

    private float origFlashTime = 0.3f;
    private float minIntensity = 0.2f;
    private float maxIntensity = 2f;

    void Start()
    {
        flashTime = origFlashTime;
    }
    // Update is called once per frame
    void Update () {
        if (!isUp)
        {
            flashTime -= Time.deltaTime;
            if (flashTime < 0)
            {
                isUp = true;
            }
        }
        else
        {
            flashTime += Time.deltaTime;
            if (flashTime > origFlashTime)
            {
                isUp = false;
            }
        }

        // At flashTime 0.3 the factor is 0 and intensity is 2; at 0 the factor is 1 and intensity
        // is 0.2. Lerp clamps the small overshoots past either end.
        GetComponent<Light>().intensity  = Mathf.Lerp(maxIntensity, minIntensity, (1 / origFlashTime) * (origFlashTime - flashTime));
    }
}
