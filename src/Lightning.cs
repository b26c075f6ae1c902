/*
 * Flashes a light at intervals. After Interval seconds, Update starts a coroutine that drives
 * targetLight.intensity from startIntensity toward endIntensity along curve over Duration seconds.
 * EndLightning then restarts the wait, and LightningStarted stops a second flash from starting
 * while one runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lightning : MonoBehaviour
{
    public Light targetLight;

    public float Interval;
    public float Duration;
    public float startIntensity;
    public float endIntensity;
    public AnimationCurve curve;

    bool doLightning;
    float startTime;
    bool LightningStarted;

    float intensityDiff;

    // Use this for initialization
    void OnEnable()
    {
        doLightning = true;
        startTime = Time.time;

        // Cached so that intensity equals startIntensity plus this range times the curve; e.g.
        // going from 0 to 8 with the curve at 0.5 gives 4.
        intensityDiff = endIntensity - startIntensity;
    }

    private void OnDisable()
    {
        doLightning = false;
        // Deactivating stops the flash coroutine before EndLightning, so the next enable starts over.
        LightningStarted = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (doLightning && !LightningStarted)
        {
            //Time to start
            if (Time.time > startTime + Interval)
            {
                StartCoroutine(LightningFlash());
                LightningStarted = true;
            }
        }
    }

    /// <summary>
    /// The curve input runs from 0 toward 1 over Duration; the loop exits without evaluating
    /// exactly 1, so the light keeps the last value it set.
    /// </summary>
    IEnumerator LightningFlash()
    {
        float sTime = Time.time;

        while (Time.time < sTime + Duration)
        {
            float curTime = (Time.time - sTime) / Duration;
            float modifier = intensityDiff * curve.Evaluate(curTime);

            targetLight.intensity = startIntensity + modifier;

            yield return new WaitForEndOfFrame();
        }

        EndLightning();

        yield return 0;
    }

    void EndLightning()
    {
        startTime = Time.time;
        LightningStarted = false;
    }
}
