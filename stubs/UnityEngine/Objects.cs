// A plain stand-in for the Unity engine: objects, components and the transform hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class SerializeField : Attribute
{
}

public class HideInInspector : Attribute
{
}

public class Object
{
    public string name;
    internal bool destroyed;

    static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

    // As in Unity, a destroyed object compares equal to null.
    public static implicit operator bool(Object o) => Alive(o);
    public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => ReferenceEquals(this, other);
    public override int GetHashCode() => base.GetHashCode();

    // Takes effect at the end of the frame.
    public static void Destroy(Object obj)
    {
        if (obj)
        {
            Engine.destroyQueue.Add(obj);
        }
    }

    /// <summary>
    /// The root of any object is kept here, whereas Unity's DontDestroyOnLoad works only on root
    /// objects and warns for others.
    /// </summary>
    public static void DontDestroyOnLoad(Object target)
    {
        ((target as Component)?.gameObject ?? (GameObject)target).root.keep = true;
    }

    public static GameObject Instantiate(GameObject original, Transform parent)
    {
        GameObject copy = Engine.Clone(original, parent);
        Engine.Wake(copy);
        return copy;
    }

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
    {
        GameObject copy = Engine.Clone(original, parent);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        Engine.Wake(copy);
        return copy;
    }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool active = true, prefab, keep;
    public int layer;
    public Transform transform { get; }

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
        Attach(transform);
        Engine.objects.Add(this);
        foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
        {
            AddComponent(type);
        }
    }

    internal GameObject root => transform.parent is null ? this : transform.parent.gameObject.root;
    internal bool inScene => !destroyed && !root.prefab;
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

    internal void Attach(Component component)
    {
        component.gameObject = this;
        components.Add(component);
    }

    /// <summary>
    /// Names are matched whole here; a '/' is not read as a path, as it is in Unity.
    /// </summary>
    public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.inScene && o.activeInHierarchy);

    /// <summary>
    /// No OnEnable or OnDisable is sent here, unlike Unity.
    /// </summary>
    public void SetActive(bool value)
    {
        active = value;
        Engine.Wake(this);
    }

    public Component AddComponent(Type type)
    {
        Component component = (Component)Activator.CreateInstance(type, true);
        Attach(component);
        Engine.Wake(this);
        return component;
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        if (!includeInactive && !activeInHierarchy)
        {
            return new T[0];
        }
        return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
    }

    // The host's events: every component's method of that name, with the argument if it takes one.
    public void SendMessage(string methodName, object value = null)
    {
        foreach (Component component in components.ToArray())
        {
            var method = component.GetType().GetMethod(methodName, Engine.Flags);
            // A component without the method is skipped quietly, whereas Unity's SendMessage by
            // default logs an error when no component receives it.
            if (method != null)
            {
                Engine.Invoke(component, method, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }
}

public class Component : Object
{
    internal bool awake, started;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
}

public class MonoBehaviour : Component
{
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;
    Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();

    public Transform parent
    {
        get => parentTransform;
        set => SetParent(value);
    }

    // Keeps the world position and rotation, as Unity does by default.
    public void SetParent(Transform newParent)
    {
        Vector3 worldPosition = position;
        Quaternion worldRotation = rotation;
        parentTransform?.children.Remove(this);
        parentTransform = newParent;
        newParent?.children.Add(this);
        position = worldPosition;
        rotation = worldRotation;
    }

    public Vector3 position
    {
        // Parent scale is left out here, unlike Unity, where a scaled parent also scales its
        // children's offsets.
        get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent is null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    /// <summary>
    /// Only direct children are searched here; Unity's Transform.Find also takes a path with '/'.
    /// </summary>
    public Transform Find(string childName) => children.Find(c => c.gameObject.name == childName);

    public bool IsChildOf(Transform other) => ReferenceEquals(this, other) || (parent is not null && parent.IsChildOf(other));

    public void Rotate(float xAngle, float yAngle, float zAngle)
    {
        rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
    }

    public void Translate(Vector3 translation)
    {
        position += rotation * translation;
    }

    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta;
}
