// A plain stand-in for the Unity engine: the frame loop, time and input.
using System;
using System.Linq;

namespace UnityEngine;

// The engine's own part: a host calls one frame, with those keys held.
public static class Engine
{
    public const float frameTime = 0.02f;

    public static void Frame(params KeyCode[] keys)
    {
        Input.previous = Input.held;
        Input.held = keys;
        Time.frameCount++;
        Time.realtime += frameTime;
        Time.gameTime += frameTime * Time.timeScale;
        MonoBehaviour[] behaviours = GameObject.scene.SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).ToArray();
        // Each behaviour's Start runs just before its own Update, after earlier behaviours'
        // Updates. Unity runs all pending Starts before any Update.
        foreach (MonoBehaviour behaviour in behaviours)
        {
            if (!behaviour.started)
            {
                behaviour.started = true;
                behaviour.Call("Start", null);
            }
            behaviour.Call("Update", null);
        }
        foreach (MonoBehaviour behaviour in behaviours)
        {
            foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
            {
                if (behaviour.coroutines.Contains(coroutine) && coroutine.ready())
                    behaviour.Resume(coroutine);
            }
        }
    }
}

public static class Time
{
    internal static int frameCount;
    internal static double gameTime;
    internal static double realtime;
    public static float timeScale = 1;
    public static float deltaTime => Engine.frameTime * timeScale;
    public static float time => (float)gameTime;
}

public enum KeyCode
{
    None, W, A, S, D, Space, LeftShift
}

public static class Input
{
    internal static KeyCode[] held = new KeyCode[0];
    internal static KeyCode[] previous = held;

    public static bool GetKey(KeyCode key) => held.Contains(key);

    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !previous.Contains(key);

    public static float GetAxis(string axisName)
    {
        if (axisName == "Horizontal")
            return Axis(KeyCode.A, KeyCode.D);
        if (axisName == "Vertical")
            return Axis(KeyCode.S, KeyCode.W);
        throw new ArgumentException("Input Axis " + axisName + " is not setup.");
    }

    /// <summary>
    /// This gives raw -1, 0 or 1 with no smoothing, unlike Unity's GetAxis.
    /// </summary>
    static float Axis(KeyCode negative, KeyCode positive) => (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class RenderSettings
{
    public static bool fog;
}
