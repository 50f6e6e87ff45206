// A stand-in for the Unity engine, not Unity itself: objects, components, scripts, transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// Imitates Unity's object model. Every GameObject registers with Engine and holds its Transform as
/// first component, and components are looked up by type in that list. Killing an object also kills
/// its children and components, and scripts that have woken get OnDestroy.
/// </summary>
public class Object
{
    static int lastId;
    internal int id = ++lastId;
    internal bool destroyed;

    public virtual string name { get; set; }

    public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null) && !obj.destroyed;

    /// <summary>Copies the object and its components; its scripts wake as new ones.</summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // Unlike Unity, which copies the whole child hierarchy, this stub shallowly copies only
        // the root's components after its Transform.
        GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        foreach (Component component in original.components.Skip(1))
        {
            Component clone = (Component)component.MemberwiseClone();
            clone.id = ++lastId;
            clone.gameObject = copy;
            if (clone is MonoBehaviour script)
            {
                script.awoken = script.started = false;
            }
            copy.components.Add(clone);
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    public static void Destroy(Object obj) => Engine.doomed.Add(obj);

    public static void DestroyImmediate(Object obj) => obj.Kill();

    /// <summary>
    /// A Component passed here throws an invalid cast in this stub, while Unity applies the call to
    /// its GameObject.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

    internal virtual void Kill() => destroyed = true;
}

public class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal bool kept;
    public string tag = "Untagged";

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        components.Add(transform);
        Engine.objects.Add(this);
    }

    public Transform transform { get; }
    public GameObject gameObject => this;
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// Only the flag changes in this stub; Unity also runs OnEnable or OnDisable on the object's
    /// scripts.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type componentType)
    {
        if (componentType == typeof(Rigidbody) && components.Any(componentType.IsInstanceOfType))
        {
            return null;
        }
        foreach (RequireComponent required in componentType.GetCustomAttributes<RequireComponent>())
        {
            if (!components.Any(required.m_Type0.IsInstanceOfType))
            {
                AddComponent(required.m_Type0);
            }
        }
        Component component = (Component)Activator.CreateInstance(componentType);
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    public T[] GetComponentsInChildren<T>() => transform.Subtree().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

    internal override void Kill()
    {
        if (!destroyed)
        {
            transform.children.ToList().ForEach(child => child.gameObject.Kill());
            components.ToList().ForEach(component => component.Kill());
            transform.parent = null;
            Engine.objects.Remove(this);
            base.Kill();
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public override string name
    {
        get => gameObject.name;
        set => gameObject.name = value;
    }

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T[] GetComponents<T>() => gameObject.GetComponents<T>();

    public T GetComponentInParent<T>() => transform.Ancestry().Select(t => t.GetComponent<T>()).FirstOrDefault(found => found != null);

    public bool CompareTag(string tag) => gameObject.tag == tag;

    public void SendMessage(string methodName, object value) => GetComponents<MonoBehaviour>().ToList().ForEach(script => script.Send(methodName, value));

    internal override void Kill()
    {
        gameObject.components.Remove(this);
        base.Kill();
    }
}

public class Behaviour : Component
{
    public bool enabled { get; set; } = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

    /// <summary>Calls a method by name, private ones too; an exception is printed and the frame goes on.</summary>
    internal void Send(string message, params object[] args)
    {
        MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.GetTypeArray(args), null);
        try
        {
            method?.Invoke(this, args);
        }
        catch (TargetInvocationException e)
        {
            Engine.Report(e.InnerException);
        }
    }

    internal override void Kill()
    {
        if (awoken && !destroyed)
        {
            Send("OnDestroy");
        }
        base.Kill();
    }
}

public class Transform : Component, IEnumerable
{
    internal readonly List<Transform> children = new();
    Transform parentTransform;

    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;

    public Transform parent
    {
        get => parentTransform;
        set
        {
            // This stub keeps the local position and rotation, so the world pose follows the new
            // parent; Unity's parent setter keeps the world pose instead.
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
    }

    public int childCount => children.Count;
    public Transform root => Ancestry().Last();

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 localEulerAngles
    {
        get => localRotation.eulerAngles;
        set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
    }

    public Vector3 eulerAngles => rotation.eulerAngles;
    public Vector3 forward => rotation * Vector3.forward;

    public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation *= Quaternion.Euler(xAngle, yAngle, zAngle);

    public void LookAt(Transform target)
    {
        Vector3 to = target.position - position;
        double yaw = Math.Atan2(to.x, to.z), pitch = Math.Atan2(-to.y, Math.Sqrt(to.x * to.x + to.z * to.z));
        rotation = Quaternion.Euler((float)(pitch / Mathf.Deg2Rad), (float)(yaw / Mathf.Deg2Rad), 0);
    }

    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

    internal IEnumerable<Transform> Subtree() => children.SelectMany(child => child.Subtree()).Prepend(this);

    internal IEnumerable<Transform> Ancestry()
    {
        for (Transform t = this; t != null; t = t.parent)
        {
            yield return t;
        }
    }
}
