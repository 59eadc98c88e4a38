// The host's part: builds the level, as a scene would hold it, and plays it from typed commands.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public static class Level
{
    public static void Build()
    {
        // The stub's LoadScene stops all coroutines and empties the object list, so a second Build
        // starts from no objects. Ground tilt and fog are static and outlive it, so they are reset
        // here.
        SceneManager.LoadScene("Level");
        Tilt(0);
        RenderSettings.fog = false;

        GameObject player = new GameObject("Player");
        // The controller rests half its 2-unit height above the ground, so y 1 is standing on the
        // flat plane.
        player.transform.position = new Vector3(0, 1, 0);
        player.AddComponent<CharacterController>();
        PlayerMove move = player.AddComponent<PlayerMove>();
        AudioMixer mixer = new AudioMixer();
        // These name and value pairs are written after AddComponent, so after Awake but before
        // Start, which runs on the first Engine.Frame. Each value must match its field's type
        // exactly (6f, not 6), or SetValue throws.
        object[] data =
        {
            "horizontalInputName", "Horizontal", "verticalInputName", "Vertical", "walkSpeed", 6f, "runSpeed", 12f,
            "runBuildUpSpeed", 2f, "runKey", KeyCode.LeftShift, "slopeForce", 5f, "slopeForceRayLength", 1.5f,
            "jumpFallOff", AnimationCurve.Linear(0, 1, 1, 0), "jumpMultiplier", 20f, "jumpKey", KeyCode.Space, "deathWaitTime", 2f,
            "footstepMinPitch", 0.8f, "footstepMaxPitch", 1.2f, "footstepMinVolume", 0.5f, "footstepMaxVolume", 1f,
            "footstepWalkDelay", 0.5f, "footstepRunDelay", 0.3f, "jumpSource", Source(player, "jump"),
            "landSource", Source(player, "land"), "footstepSource", Source(player, "footstep"), "audioMixer", mixer,
            "startSnapshot", new AudioMixerSnapshot(mixer, "Start"), "deathSnapshot", new AudioMixerSnapshot(mixer, "Death"),
        };
        for (int i = 0; i < data.Length; i += 2)
            Set(move, (string)data[i], data[i + 1]);

        GameObject zone = new GameObject("AudioZone");
        // The scatter sources get their own objects, so they can be found as Birds and Wind.
        zone.AddComponent<AudioZone>().scatterSources = new[] { Scatter("Birds", "bird1", "bird2", "bird3"), Scatter("Wind", "gust1", "gust2") };
        AudioSource ambient = zone.GetComponent<AudioSource>();
        ambient.clip = new AudioClip("ambient", 30);
        ambient.volume = 0;

        new GameObject("PlatformTrigger").AddComponent<TriggerActivation>();
        // Platforms 1 to 17 stand at x 2, 4 … 34, height 3 and z 20. Heights and the tests find
        // them by these names.
        for (int i = 1; i <= 17; i++)
        {
            GameObject platform = new GameObject("floating_platform" + i);
            platform.transform.position = new Vector3(2 * i, 3, 20);
            platform.AddComponent<PlaneController>();
        }
    }

    /// <summary>
    /// Heights come back in platform order. A renamed platform makes Find return null, and this
    /// throws.
    /// </summary>
    public static float[] Heights() => Enumerable.Range(1, 17).Select(i => GameObject.Find("floating_platform" + i).transform.position.y).ToArray();

    public static void Set(object target, string field, object value)
    {
        // NonPublic reaches private fields of the target's own type. A misspelt name makes
        // GetField return null, and the call throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    // About the x axis: positive slopes down forward.
    public static void Tilt(float degrees)
    {
        // At 45 degrees the normal is (0, 0.71, 0.71). The stub's ground height, -(0.71 z)/0.71 =
        // -z, then drops one unit for each unit forward.
        float radians = degrees * MathF.PI / 180;
        Physics.groundNormal = new Vector3(0, MathF.Cos(radians), MathF.Sin(radians));
    }

    static AudioSource Source(GameObject owner, string clip)
    {
        AudioSource source = owner.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip, 0.3f);
        return source;
    }

    static ScatterSource Scatter(string name, params string[] clips)
    {
        ScatterSource scatter = new GameObject(name).AddComponent<ScatterSource>();
        scatter.audioClips = clips.Select(clip => new AudioClip(clip, 2)).ToArray();
        return scatter;
    }
}

public static class Program
{
    public static void Main()
    {
        Level.Build();
        // These lookups happen once and go stale after a scene load, which is why the loop ends
        // when one happens.
        GameObject player = GameObject.Find("Player");
        CharacterController controller = player.GetComponent<CharacterController>();
        AudioSource ambient = GameObject.Find("AudioZone").GetComponent<AudioSource>();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // An empty line leaves command null. The argument is set only when there are exactly
            // two words, so "enter Player x" finds no target.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string command = words.FirstOrDefault(), argument = words.Length == 2 ? words[1] : "";
            GameObject target = GameObject.Find(argument);
            if (words.Length == 1 && command == "hit")
                player.GetComponent<PlayerMove>().OnHit();
            else if (target != null && command == "enter")
                target.SendMessage("OnTriggerEnter", controller);
            else if (target != null && command == "exit")
                target.SendMessage("OnTriggerExit", controller);
            else if (command == "ground" && float.TryParse(argument, out float degrees))
                Level.Tilt(degrees);
            else if (!Hold(command, argument))
            {
                Console.WriteLine("Unknown command: " + line);
                continue;
            }
            // A death can load another scene during a hold. The program then stops instead of
            // reading emptied objects.
            if (SceneManager.loadedScene != "Level")
            {
                Console.WriteLine("Scene loaded: " + SceneManager.loadedScene);
                return;
            }
            string heights = string.Join(" ", Level.Heights().Select(height => height.ToString("0.00")));
            Console.WriteLine($"t={Time.time:0.00} player {player.transform.position} grounded {controller.isGrounded} zone {ambient.volume:0.00} platforms {heights} timeScale {Time.timeScale} fog {RenderSettings.fog}");
        }
    }

    // KEYS FRAMES: keys joined by +, or - for none.
    static bool Hold(string names, string count)
    {
        // A count that is not a number rejects the line. A count of zero or less runs no frames
        // but still counts as handled.
        if (!int.TryParse(count, out int frames))
            return false;
        // A name that is not a KeyCode becomes None, so one bad name rejects the whole hold.
        KeyCode[] keys = names == "-" ? new KeyCode[0] : names.Split('+').Select(name => Enum.TryParse(name, out KeyCode key) ? key : KeyCode.None).ToArray();
        if (keys.Contains(KeyCode.None))
            return false;
        // Holding stops early once a frame loads another scene.
        for (int i = 0; i < frames && SceneManager.loadedScene == "Level"; i++)
            Engine.Frame(keys);
        return true;
    }
}
