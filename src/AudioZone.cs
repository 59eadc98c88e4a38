/*
 * Fades this object's AudioSource in while something is inside the trigger and out after it
 * leaves, and starts or stops every listed ScatterSource alongside. Entering and exiting each
 * cancel any running fade first, so the newer fade always takes over from the current volume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[RequireComponent(typeof(AudioSource))]
public class AudioZone : MonoBehaviour
{
    public float targetVolume = 0.5f;
    public float fadeSpeed = 1.0f;
    public ScatterSource[] scatterSources;
    AudioSource source;
    void Awake()
    {
        source = GetComponent<AudioSource>();
    }
    void OnTriggerEnter()
    {
        StopAllCoroutines();
        StartCoroutine("FadeIn");
        foreach(ScatterSource source in scatterSources)
        {
            source.ScatterPlay();
        }
    }
    IEnumerator FadeIn()
    {
        source.Play();
        while(source.volume < targetVolume)
        {
            // At fadeSpeed 1 and targetVolume 0.5, the volume rises from silence to the target in
            // about half a second.
            source.volume = Mathf.MoveTowards(source.volume, targetVolume, fadeSpeed * Time.deltaTime);
            yield return null;
        }
    }
    void OnTriggerExit()
    {
        StopAllCoroutines();
        StartCoroutine("FadeOut");
        foreach(ScatterSource source in scatterSources)
        {
            source.ScatterStop();
        }
    }
    IEnumerator FadeOut()
    {
        while(source.volume > 0)
        {
            source.volume = Mathf.MoveTowards(source.volume, 0.0f, fadeSpeed * Time.deltaTime);
            yield return null;
        }
        source.Stop();
    }
}
