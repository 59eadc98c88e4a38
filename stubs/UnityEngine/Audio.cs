// A plain stand-in for the Unity engine: audio that prints what it plays.
using System;

namespace UnityEngine;

public class AudioClip
{
    public string name;
    public float length;

    public AudioClip(string name, float length)
    {
        this.name = name;
        this.length = length;
    }
}

public class AudioSource : Component
{
    public AudioClip clip;
    public float volume = 1;
    public float pitch = 1;
    double playingUntil;

    public bool isPlaying => Time.realtime < playingUntil;

    /// <summary>
    /// Play here prints a line. Unity plays the sound without printing.
    /// </summary>
    public void Play()
    {
        playingUntil = Time.realtime + (clip?.length ?? 0);
        Console.WriteLine($"{gameObject.name} plays {clip?.name} volume {volume:0.00} pitch {pitch:0.00}");
    }

    public void Stop() => playingUntil = 0;
}
