/*
 * Plays a random clip from audioClips after a random wait between minWaitTime and maxWaitTime, and
 * repeats this until ScatterStop cancels its coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[RequireComponent(typeof(AudioSource))]
public class ScatterSource : MonoBehaviour
{
    public float minWaitTime = 1.0f;
    public float maxWaitTime = 2.0f;
    public AudioClip[] audioClips;
    AudioSource source;
    void Awake()
    {
        source = GetComponent<AudioSource>();
    }
    public void ScatterPlay()
    {
        StartCoroutine("ScatterCoroutine");
    }
    public void ScatterStop()
    {
        StopAllCoroutines();
    }
    IEnumerator ScatterCoroutine()
    {
        yield return new WaitForSeconds(Random.Range(minWaitTime, maxWaitTime));
        source.clip = audioClips[Random.Range(0, audioClips.Length)];
        source.Play();
        yield return new WaitForSeconds(source.clip.length);
        // Each cycle starts a fresh coroutine once the clip has finished, so StopAllCoroutines
        // ends the chain wherever it currently is.
        StartCoroutine("ScatterCoroutine");
    }
}
