// Stand-in for the Unity engine: objects, components and the transform hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public virtual string name { get; set; }

    /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
    public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;
    public override bool Equals(object o) => base.Equals(o);
    public override int GetHashCode() => base.GetHashCode();

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);

    /// <summary>Copies the whole tree; fields that point inside it point into the copy.</summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
    {
        var map = new Dictionary<Object, Object>();
        GameObject copy = (original as GameObject ?? (original as Component).gameObject).Copy(map);
        foreach (Component c in map.Values.OfType<Component>().Where(c => c is not Transform))
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object inside)) { f.SetValue(c, inside); }
                }
            }
        }
        copy.name += "(Clone)";
        copy.transform.parent = parent;
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        copy.Wake();
        return (T)map[original];
    }

    /// <summary>The object leaves at the end of the frame.</summary>
    public static void Destroy(Object obj) => Engine.doomed.Add(obj);

    public static void DontDestroyOnLoad(Object obj) => (obj as GameObject ?? (obj as Component).gameObject).kept = true;

    internal virtual void Remove() => destroyed = true;
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool kept;

    public string tag = "Untagged";
    public int layer;

    public GameObject(string name)
    {
        this.name = name;
        transform = Attach(new Transform());
        Engine.all.Add(this);
    }

    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        activeSelf = value;
        Wake();
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    public T[] GetComponentsInChildren<T>() => Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

    public T AddComponent<T>() where T : Component, new()
    {
        foreach (RequireComponent r in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
        {
            if (!components.Any(r.type.IsInstanceOfType)) { Attach((Component)Activator.CreateInstance(r.type)); }
        }
        T c = Attach(new T());
        Wake();
        return c;
    }

    public static GameObject FindGameObjectWithTag(string tag) => Engine.all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

    internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

    /// <summary>Awake, once, for each component that is now on an active object.</summary>
    internal void Wake()
    {
        if (!activeInHierarchy) { return; }
        foreach (Component c in components.Where(c => !c.awake).ToList())
        {
            c.awake = true;
            Engine.Send(c, "Awake");
        }
        foreach (Transform child in transform.children.ToList()) { child.gameObject.Wake(); }
    }

    internal GameObject Copy(Dictionary<Object, Object> map)
    {
        var copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
        map[this] = copy;
        map[transform] = copy.transform;
        copy.transform.localPosition = transform.localPosition;
        copy.transform.localRotation = transform.localRotation;
        copy.transform.localScale = transform.localScale;
        foreach (Component c in components.Where(c => c is not Transform)) { map[c] = copy.Attach(c.Clone()); }
        foreach (Transform child in transform.children) { child.gameObject.Copy(map).transform.Join(copy.transform); }
        return copy;
    }

    internal override void Remove()
    {
        transform.parent?.children.Remove(transform);
        foreach (GameObject g in Tree().ToList())
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            Engine.all.Remove(g);
        }
    }

    private T Attach<T>(T c) where T : Component
    {
        c.go = this;
        components.Add(c);
        return c;
    }
}

public class Component : Object
{
    internal GameObject go;
    internal bool awake, started;

    public GameObject gameObject => go;
    public Transform transform => go.transform;
    public override string name { get => go.name; set => go.name = value; }

    public bool CompareTag(string tag) => go.tag == tag;
    public T GetComponent<T>() => go.GetComponent<T>();

    internal Component Clone()
    {
        var c = (Component)MemberwiseClone();
        c.awake = c.started = false;
        return c;
    }

    internal override void Remove()
    {
        destroyed = true;
        go.components.Remove(this);
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour { }

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
}

/// <summary>Scale is the object's own: it does not pass to children.</summary>
public class Transform : Component
{
    internal readonly List<Transform> children = new List<Transform>();
    private Transform parentTransform;

    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    public Vector3 position
    {
        get => parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
        set => localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
    }

    public Quaternion rotation
    {
        get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
        set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
    }

    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * Vector3.right;

    /// <summary>Setting it keeps the world position and rotation.</summary>
    public Transform parent
    {
        get => parentTransform;
        set
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentTransform?.children.Remove(this);
            Join(value);
            position = p;
            rotation = r;
        }
    }

    public Transform GetChild(int index) => children[index];
    public int childCount => children.Count;

    internal void Join(Transform parent)
    {
        parentTransform = parent;
        parent?.children.Add(this);
    }
}
