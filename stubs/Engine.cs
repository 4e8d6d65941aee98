// Stand-in for the Unity engine: the frame loop, scenes, input, time and the plain components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Unity.AI.Navigation;
using UnityEngine.AI;

namespace UnityEngine;

/// <summary>The host's part: what the start calls to load scenes and run frames.</summary>
public static class Engine
{
    internal static readonly List<GameObject> all = new List<GameObject>();
    internal static readonly List<Object> doomed = new List<Object>();
    internal static int? next;
    private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

    /// <summary>The builder of each scene, by its index.</summary>
    public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();

    public static int Scene { get; private set; }
    public static bool Quit { get; internal set; }
    public static IEnumerable<GameObject> Objects => all.Where(g => g.activeInHierarchy).ToList();

    /// <summary>Every object but those kept by DontDestroyOnLoad goes, then the scene's builder runs.</summary>
    public static void Load(int scene)
    {
        all.Where(g => g.transform.parent is null && !g.kept).ToList().ForEach(g => g.Remove());
        NavMeshSurface.Baked = false;
        Scene = scene;
        Scenes[scene]();
    }

    /// <summary>One frame with these buttons and keys held and these axes.</summary>
    public static void Frame(IEnumerable<string> held, IDictionary<string, float> axes)
    {
        Input.Feed(held, axes);
        Time.deltaTime = 0.02f * Time.timeScale;
        Time.time += Time.deltaTime;
        List<Component> live = all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
        foreach (Component c in live.Where(c => !c.started && Ready(c)))
        {
            c.started = true;
            Send(c, "Start");
        }
        live.RemoveAll(c => !c.started);
        Call(live, "FixedUpdate");
        foreach (Component c in live.Where(Ready))
        {
            (c as Rigidbody)?.Step();
            (c as NavMeshAgent)?.Step();
        }
        Physics.Triggers();
        Call(live, "Update");
        doomed.ForEach(o => o.Remove());
        doomed.Clear();
        if (next is int scene)
        {
            next = null;
            Load(scene);
        }
    }

    /// <summary>Calls the message by name, on the class or a base class, private ones too; an exception is logged.</summary>
    internal static void Send(Component c, string message, params object[] args)
    {
        if (!messages.TryGetValue((c.GetType(), message), out MethodInfo method))
        {
            for (Type t = c.GetType(); method == null && t != typeof(Object); t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
            }
            messages[(c.GetType(), message)] = method;
        }
        try { method?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null); }
        catch (Exception e) { Console.WriteLine($"{e.GetType().Name}: {e.Message}"); }
    }

    private static bool Ready(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && (c is not Behaviour b || b.enabled);

    private static void Call(List<Component> live, string message) => live.ForEach(c => { if (Ready(c)) { Send(c, message); } });
}

public enum KeyCode
{
    R = 114,
    Escape = 27,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
}

/// <summary>What the start holds for the frame; a key or button is down in the first frame it is held.</summary>
public static class Input
{
    private static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
    private static IDictionary<string, float> axes = new Dictionary<string, float>();

    public static bool GetButton(string name) => held.Contains(name);
    public static bool GetButtonDown(string name) => held.Contains(name) && !before.Contains(name);
    public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
    public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0;
    public static float GetAxisRaw(string name) => GetAxis(name);

    internal static void Feed(IEnumerable<string> keys, IDictionary<string, float> values)
    {
        before = held;
        held = new HashSet<string>(keys);
        axes = values;
    }
}

public static class Time
{
    public static float time, deltaTime = 0.02f, timeScale = 1, fixedDeltaTime = 0.02f;
}

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static CursorLockMode lockState;
}

public static class Application
{
    public static void Quit() => Engine.Quit = true;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void DrawRay(Vector3 start, Vector3 direction, Color color, float duration) { }
}

public static class Gizmos
{
    public static Color color;
    public static void DrawWireSphere(Vector3 center, float radius) { }
}

[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

[AttributeUsage(AttributeTargets.Field)]
public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max) { }
}

[AttributeUsage(AttributeTargets.Class)]
public class CreateAssetMenuAttribute : Attribute
{
    public string fileName, menuName;
    public int order;
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute
{
    internal readonly Type type;

    public RequireComponent(Type type) => this.type = type;
}

public class Camera : Behaviour { }

public class Animator : Behaviour
{
    /// <summary>The last trigger set since the last Rebind.</summary>
    public string Trigger { get; private set; }

    public void SetTrigger(string name) => Trigger = name;
    public void Rebind() => Trigger = null;
    public void Update(float deltaTime) { }
}

public class ParticleSystem : Component
{
    public void Play() { }
}

public class AudioSource : Behaviour
{
    public float volume = 1;

    public void Play() { }
}

public class AudioReverbZone : Behaviour
{
    public float maxDistance;
}
