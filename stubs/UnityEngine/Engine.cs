// A plain stand-in for the Unity engine: the frame loop, scene loading and copying of objects.
// Engine is the stand-in's own API for the host, which plays Unity's part.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Object> destroyQueue = new List<Object>();
    static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    internal static string pendingScene, activeScene;
    static bool building;

    public static void RegisterScene(string name, Action build)
    {
        scenes[name] = build;
    }

    // A prefab is kept out of the scene: it gets no lifecycle calls and serves as an original.
    public static GameObject Prefab(GameObject gameObject)
    {
        gameObject.prefab = true;
        return gameObject;
    }

    // A clean stand-in: every object gone, no pending load, no key held, no collision rules.
    public static void Reset()
    {
        foreach (GameObject gameObject in objects.ToArray())
        {
            Remove(gameObject);
        }
        destroyQueue.Clear();
        pendingScene = activeScene = null;
        Input.anyKey = false;
        Application.isQuitting = false;
        Physics.Reset();
    }

    public static void Run(float seconds)
    {
        for (int frame = 0; frame < MathF.Round(seconds / Time.deltaTime) && !Application.isQuitting; frame++)
        {
            Frame();
        }
    }

    public static void Frame()
    {
        Time.time += Time.deltaTime;
        Each("Start", true);
        // FixedUpdate runs exactly once per frame, with fixedDeltaTime equal to deltaTime. Unity
        // instead runs it zero or more times a frame to keep a fixed rate.
        Each("FixedUpdate", false);
        Physics.Step();
        Each("Update", false);
        Each("OnGUI", false);
        foreach (Object obj in destroyQueue.ToArray())
        {
            Remove(obj);
        }
        destroyQueue.Clear();
        if (pendingScene != null)
        {
            Load();
        }
    }

    internal static List<T> Live<T>() => objects.Where(o => o.inScene && o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

    static void Each(string method, bool start)
    {
        foreach (Component component in Live<Component>().Where(c => c.awake && c.started != start))
        {
            component.started |= start;
            Invoke(component, component.GetType().GetMethod(method, Flags, Type.EmptyTypes), null);
        }
    }

    internal static void Invoke(Component component, MethodInfo method, object[] args)
    {
        // An exception from a script stops the whole frame here, unlike Unity, which logs it and
        // goes on with the other scripts.
        method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    // Awake for components that come alive in an active object of the scene.
    internal static void Wake(GameObject gameObject)
    {
        if (building || !gameObject.inScene || !gameObject.activeInHierarchy)
        {
            return;
        }
        foreach (Component component in gameObject.components.ToArray().Where(c => !c.awake))
        {
            component.awake = true;
            Invoke(component, component.GetType().GetMethod("Awake", Flags, Type.EmptyTypes), null);
        }
        foreach (Transform child in gameObject.transform.children.ToArray())
        {
            Wake(child.gameObject);
        }
    }

    /// <summary>
    /// No OnDisable or OnDestroy is sent here, unlike Unity, which calls them on the scripts of a
    /// destroyed object.
    /// </summary>
    static void Remove(Object obj)
    {
        if (obj.destroyed)
        {
            return;
        }
        obj.destroyed = true;
        if (obj is GameObject gameObject)
        {
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Remove(child.gameObject);
            }
            gameObject.components.ForEach(c => c.destroyed = true);
            objects.Remove(gameObject);
        }
        else
        {
            ((Component)obj).gameObject.components.Remove((Component)obj);
        }
    }

    static void Load()
    {
        activeScene = pendingScene;
        pendingScene = null;
        foreach (GameObject gameObject in objects.Where(o => o.transform.parent is null && !o.keep).ToArray())
        {
            Remove(gameObject);
        }
        building = true;
        scenes[activeScene]();
        building = false;
        foreach (GameObject gameObject in objects.Where(o => o.transform.parent is null).ToArray())
        {
            Wake(gameObject);
        }
    }

    // Copies the hierarchy with each component's serialized fields; references into the
    // original point at the copy's parts.
    internal static GameObject Clone(GameObject original, Transform parent)
    {
        var map = new Dictionary<Object, Object>();
        GameObject copy = Copy(original, map);
        copy.transform.SetParent(parent);
        foreach (var pair in map.Where(p => p.Key is Component))
        {
            for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(Flags | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        // Only engine objects and arrays of them are remapped. Other values are
                        // shared with the original, so a List or a struct array is not copied,
                        // whereas Unity's Instantiate gives the copy its own.
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                    }
                }
            }
        }
        return copy;
    }

    static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
    {
        var copy = new GameObject(original.name, original.transform.GetType()) { layer = original.layer, active = original.active };
        map[original] = copy;
        map[original.transform] = copy.transform;
        foreach (Component component in original.components.Where(c => !(c is Transform)))
        {
            var clone = (Component)Activator.CreateInstance(component.GetType(), true);
            copy.Attach(clone);
            map[component] = clone;
        }
        foreach (Transform child in original.transform.children)
        {
            Copy(child.gameObject, map).transform.SetParent(copy.transform);
        }
        return copy;
    }

    static object Remap(object value, Dictionary<Object, Object> map)
    {
        if (value is Object obj && map.TryGetValue(obj, out Object mapped))
        {
            return mapped;
        }
        if (value is Object[] array)
        {
            array = (Object[])array.Clone();
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = (Object)Remap(array[i], map);
            }
            return array;
        }
        return value;
    }
}
