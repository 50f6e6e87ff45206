// A stand-in for the Unity engine, not Unity itself: only what this project's scripts call, each
// doing its plain work. Here: the frame loop that the host runs, time, input and preferences.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public static class Engine
{
    public static Action<string> log = Console.WriteLine;
    public static readonly Dictionary<int, Action> scenes = new();
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<Object> doomed = new();
    internal static double now;
    internal static int? sceneToLoad;
    static readonly List<Routine> routines = new();
    static HashSet<(int, int)> touching = new();

    class Routine
    {
        public MonoBehaviour owner;
        public Stack<IEnumerator> stack = new();
        public double wakeAt;
    }

    public static void Print(string line) => log($"[{now:0.00}] {line}");

    public static void Report(Exception e) => Print($"{e.GetType().Name}: {e.Message}");

    /// <summary>Finds an object by name, active or not, as an inspector does; active ones first.</summary>
    public static GameObject Find(string name) => objects.Where(go => go.name == name).OrderBy(go => !go.activeInHierarchy).FirstOrDefault();

    public static void Press(string name) => Input.down.Add(name);

    /// <summary>Destroys every object that DontDestroyOnLoad did not keep, then builds the scene.</summary>
    public static void Load(int index)
    {
        Print($"scene {index}");
        objects.Where(go => go.transform.parent == null && !go.kept).ToList().ForEach(go => go.Kill());
        scenes.GetValueOrDefault(index)?.Invoke();
        Wake();
    }

    static void Wake()
    {
        foreach (MonoBehaviour script in Scripts().Where(script => !script.awoken))
        {
            script.awoken = true;
            script.Send("Awake");
        }
    }

    public static void Reset()
    {
        objects.ToList().ForEach(go => go.Kill());
        routines.Clear();
        doomed.Clear();
        touching.Clear();
        Input.down.Clear();
        PlayerPrefs.ints.Clear();
        sceneToLoad = null;
        now = 0;
    }

    internal static IEnumerable<T> Active<T>() => objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();

    static IEnumerable<MonoBehaviour> Scripts() => Active<MonoBehaviour>().Where(script => script && script.gameObject.activeInHierarchy);

    static void Send(IEnumerable<MonoBehaviour> scripts, string message, params object[] args)
    {
        foreach (MonoBehaviour script in scripts.Where(script => script && script.enabled && script.gameObject.activeInHierarchy))
        {
            script.Send(message, args);
        }
    }

    /// <summary>Runs frames of 0.02 s for that long.</summary>
    public static void Wait(double seconds)
    {
        for (; seconds > 0.01; seconds -= 0.02)
        {
            Step(0.02f);
        }
    }

    public static void Step(float deltaTime)
    {
        now += deltaTime;
        Time.deltaTime = deltaTime;
        Wake();
        foreach (MonoBehaviour script in Scripts().Where(script => script.awoken && script.enabled && !script.started))
        {
            script.started = true;
            script.Send("Start");
        }
        Send(Scripts(), "Update");
        foreach (Routine routine in routines.ToArray())
        {
            if (!routine.owner || !routine.owner.gameObject.activeInHierarchy || (now >= routine.wakeAt && !Resume(routine)))
            {
                routines.Remove(routine);
            }
        }
        Send(Scripts(), "LateUpdate");
        // Triggers: two colliders, one a trigger, that begin to overlap tell the scripts of both.
        Collider[] colliders = Active<Collider>().Where(collider => collider.enabled).ToArray();
        HashSet<(int, int)> overlapping = new();
        foreach (Collider a in colliders)
        {
            foreach (Collider b in colliders.Where(b => b.id > a.id && b.gameObject != a.gameObject && a.Overlaps(b)))
            {
                overlapping.Add((a.id, b.id));
                if ((a.isTrigger || b.isTrigger) && !touching.Contains((a.id, b.id)))
                {
                    Send(a.GetComponents<MonoBehaviour>(), "OnTriggerEnter", b);
                    Send(b.GetComponents<MonoBehaviour>(), "OnTriggerEnter", a);
                }
            }
        }
        touching = overlapping;
        Active<Rigidbody>().ToList().ForEach(body => body.transform.position += body.velocity * deltaTime);
        Active<Animation>().ToList().ForEach(animation => animation.Advance(deltaTime));
        objects.SelectMany(go => go.GetComponents<AudioSource>()).ToList().ForEach(source => source.remaining = source.enabled ? source.remaining - (source.paused ? 0 : deltaTime) : 0);
        doomed.ForEach(obj => obj.Kill());
        doomed.Clear();
        Input.down.Clear();
        if (sceneToLoad is int index)
        {
            sceneToLoad = null;
            Load(index);
        }
    }

    internal static void Run(MonoBehaviour owner, IEnumerator coroutine)
    {
        Routine routine = new Routine { owner = owner };
        routine.stack.Push(coroutine);
        if (Resume(routine))
        {
            routines.Add(routine);
        }
    }

    /// <summary>Runs a coroutine, and those it yields, to the next wait; false once it has ended.</summary>
    static bool Resume(Routine routine)
    {
        Stack<IEnumerator> stack = routine.stack;
        try
        {
            while (stack.Count > 0)
            {
                if (!stack.Peek().MoveNext())
                {
                    stack.Pop();
                }
                else if (stack.Peek().Current is IEnumerator nested)
                {
                    stack.Push(nested);
                }
                else
                {
                    // A wait ends at the first frame that reaches its time; null waits one frame.
                    routine.wakeAt = stack.Peek().Current is WaitForSeconds wait ? now + wait.seconds - 1e-4 : now + 1e-6;
                    return true;
                }
            }
        }
        catch (Exception e)
        {
            Report(e);
        }
        return false;
    }
}

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public enum KeyCode
{
    /// <summary>
    /// Only Space is defined in this stub, unlike Unity's KeyCode, which has a member for each key.
    /// </summary>
    Space = 32
}

public static class Input
{
    internal static readonly HashSet<string> down = new();

    /// <summary>
    /// This is settable in this stub so input can be fed in; Unity's Input.mousePosition only has a
    /// getter.
    /// </summary>
    public static Vector3 mousePosition { get; set; }

    public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

    public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
}

public static class PlayerPrefs
{
    /// <summary>
    /// Preferences are kept in memory only and cleared by Engine.Reset, unlike Unity, which saves
    /// them between runs.
    /// </summary>
    internal static readonly Dictionary<string, int> ints = new();

    public static int GetInt(string key) => ints.GetValueOrDefault(key);

    public static void SetInt(string key, int value) => ints[key] = value;
}

public static class Random
{
    static readonly System.Random random = new();

    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public static class Screen
{
    /// <summary>
    /// A fixed 1280 by 720 in this stub; in Unity these give the window's real size.
    /// </summary>
    public static int width => 1280;
    public static int height => 720;
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class HideInInspector : Attribute
{
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute
{
    public Type m_Type0;

    public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
}
