/*
 * Fires random lightning strikes. Update counts seconds, and once past a random threshold it sets
 * the light to StartIntensity and fades it to zero with DOTween over a random fraction of a
 * second. It also shows one random bolt and may schedule a thunder clip; the first strike comes
 * after one second.
 */
using UnityEngine;
using DG.Tweening;
using DigitalRuby.ThunderAndLightning;

public class LightningTweened : MonoBehaviour
{
    private float currentTime;

    public float MaxTimeTrigger = 10;

    public float StartIntensity = 10;

    Light light;

    AudioSource aSource;

    private float triggerTime = 1f;

    public AudioClip[] SoundClips;
    public LightningBoltPrefabScriptBase[] LightningVisual;

    // Use this for initialization
    void Start ()
    {
        light = GetComponent<Light>();
        aSource = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        currentTime += Time.deltaTime;

        if(currentTime > triggerTime)
        {
            // The next gap is drawn anew at each strike, between 0 and MaxTimeTrigger seconds.
            triggerTime = Random.value * MaxTimeTrigger;

            light.intensity = StartIntensity;
            float fadeTime = Random.value;
            light.DOIntensity(0f, fadeTime);

            // Only fades longer than 0.3 s get a sound, played after 1 minus the fade; e.g. a 0.8
            // s fade plays thunder 0.2 s later.
            if (fadeTime > 0.3)
            {
                Invoke("PlaySound", 1 - fadeTime);
            }

            ShowVisuals();

            currentTime = 0;
        }
    }

    void PlaySound()
    {
        if (aSource != null)
        {
            aSource.PlayOneShot(SoundClips[Random.Range(0, SoundClips.Length)]);
        }
    }

    void ShowVisuals()
    {
        if (LightningVisual != null && LightningVisual.Length > 0)
        {
            LightningVisual[Random.Range(0, LightningVisual.Length)].CallLightning();
        }
    }
}
