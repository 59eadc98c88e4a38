// A plain stand-in for the Unity engine: objects, components and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class GameObject
{
    internal static List<GameObject> scene = new List<GameObject>();
    internal readonly List<Component> components = new List<Component>();
    public string name;
    public Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        scene.Add(this);
    }

    public static GameObject Find(string name) => scene.Find(gameObject => gameObject.name == name);

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
        {
            if (!components.Exists(require.type.IsInstanceOfType))
                AddComponent(require.type);
        }
        Component component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        (component as MonoBehaviour)?.Call("Awake", null);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SendMessage(string methodName, object value)
    {
        // A behaviour without the method is skipped silently. Unity's default SendMessage logs an
        // error when nothing receives it.
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            behaviour.Call(methodName, value);
    }
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position;
    /// <summary>
    /// These are always the world axes here. In Unity they follow the object's rotation.
    /// </summary>
    public Vector3 forward => Vector3.forward;
    public Vector3 right => Vector3.right;
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public class WaitForSecondsRealtime : WaitForSeconds
{
    public WaitForSecondsRealtime(float time) : base(time) { }
}

public sealed class Coroutine
{
    internal IEnumerator routine;
    internal Func<bool> ready;
}

public class MonoBehaviour : Component
{
    internal bool started;
    internal readonly List<Coroutine> coroutines = new List<Coroutine>();

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Coroutine coroutine = new Coroutine { routine = routine };
        coroutines.Add(coroutine);
        Resume(coroutine);
        return coroutine;
    }

    public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Call(methodName, null));

    public void StopAllCoroutines() => coroutines.Clear();

    // Runs the routine to its next yield and notes when it may go on.
    internal void Resume(Coroutine coroutine)
    {
        if (!coroutine.routine.MoveNext())
        {
            coroutines.Remove(coroutine);
            return;
        }
        WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
        Func<double> clock = wait is WaitForSecondsRealtime ? () => Time.realtime : () => Time.gameTime;
        int frame = Time.frameCount;
        double until = clock() + (wait?.seconds ?? 0);
        coroutine.ready = () => Time.frameCount > frame && clock() + 1e-6 >= until;
    }

    // Calls the method if any, with the value if it takes one.
    internal object Call(string methodName, object value)
    {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        object[] arguments = method?.GetParameters().Length > 0 ? new[] { value } : null;
        return method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
    }
}

public class RequireComponent : Attribute
{
    public Type type;

    public RequireComponent(Type type)
    {
        this.type = type;
    }
}

public class SerializeField : Attribute { }

public class HideInInspector : Attribute { }

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max) { }
}
