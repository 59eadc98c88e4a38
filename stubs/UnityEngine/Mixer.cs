// A plain stand-in for the Unity engine: the audio mixer and its snapshots.
using System;

namespace UnityEngine.Audio;

public enum AudioMixerUpdateMode
{
    Normal, UnscaledTime
}

public class AudioMixer
{
    public AudioMixerUpdateMode updateMode;
    // The snapshot it is moving to.
    public AudioMixerSnapshot target;
}

public class AudioMixerSnapshot
{
    public string name;
    public AudioMixer audioMixer;

    public AudioMixerSnapshot(AudioMixer audioMixer, string name)
    {
        this.audioMixer = audioMixer;
        this.name = name;
    }

    public void TransitionTo(float timeToReach)
    {
        Console.WriteLine($"Mixer moves to snapshot {name} in {timeToReach} s");
        audioMixer.target = this;
    }
}
