// A plain stand-in for the Unity engine: physics, camera, effects, input, screen and GUI.
// The host sets the input and screen values and reads what the scripts drew or set.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public static class Time
{
    // The step of each frame, also the physics step.
    public static float deltaTime = 0.02f, fixedDeltaTime = 0.02f, time;
}

public struct Touch
{
}

public static class Input
{
    public static bool anyKey;
    public static Touch[] touches = new Touch[0];
    public static Vector3 mousePosition;
}

public static class Screen
{
    public static int width = 1920, height = 1080;
}

public static class GUI
{
    public static Color color = new Color(1, 1, 1, 1);
    public static int depth;
    public static Texture drawnTexture;
    public static Color drawnColor;

    public static void DrawTexture(Rect position, Texture image)
    {
        // Draws nothing: only the last texture and the GUI.color at that call are kept for the
        // host to read.
        drawnTexture = image;
        drawnColor = color;
    }
}

public enum CursorMode
{
    Auto
}

public static class Cursor
{
    public static Texture2D texture;

    public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
    {
        Cursor.texture = texture;
    }
}

public static class Application
{
    public static bool isQuitting;

    public static void Quit()
    {
        isQuitting = true;
    }
}

public static class Debug
{
    public static void Log(object message)
    {
        Console.WriteLine(message);
    }
}

public class Texture : Object
{
}

public class Texture2D : Texture
{
}

public class Sprite : Object
{
}

public class RuntimeAnimatorController : Object
{
}

public class Animator : Component
{
    public RuntimeAnimatorController runtimeAnimatorController;
}

public class TextMesh : Component
{
    public string text;
}

public class ParticleSystem : Component
{
    public float duration = 1;
    float startTime;

    void Awake()
    {
        startTime = Time.time;
    }

    public bool IsAlive() => Time.time - startTime < duration;
}

public class Camera : Component
{
    /// <summary>
    /// Returns the first live camera, whatever its tag, whereas Unity's Camera.main needs the
    /// MainCamera tag.
    /// </summary>
    public static Camera main => Engine.Live<Camera>().FirstOrDefault();

    // The point in the camera's frame, moved to the screen's centre; z is its depth in front.
    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        // There is no projection here: one world unit is one pixel at any depth, unlike Unity,
        // which applies the camera's projection.
        Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
        return new Vector3(p.x + Screen.width / 2f, p.y + Screen.height / 2f, p.z);
    }
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    public float mass = 1;
    public bool useGravity = true, freezeRotation;
    public Quaternion rotation => transform.rotation;

    public void MoveRotation(Quaternion rot)
    {
        transform.rotation = rot;
    }
}

public class Collider : Component
{
}

public class BoxCollider : Collider
{
    public Vector3 size = Vector3.one;
}

public class Collision
{
    public GameObject gameObject;
}

public static class Physics
{
    static readonly bool[,] ignoredLayers = new bool[32, 32];
    static readonly HashSet<(Collider, Collider)> ignoredPairs = new HashSet<(Collider, Collider)>();
    static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

    public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
    {
        ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore;
    }

    public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignoredLayers[layer1, layer2];

    public static void IgnoreCollision(Collider collider1, Collider collider2)
    {
        ignoredPairs.Add((collider1, collider2));
        ignoredPairs.Add((collider2, collider1));
    }

    internal static void Reset()
    {
        Array.Clear(ignoredLayers);
        ignoredPairs.Clear();
        touching.Clear();
    }

    // Moves each Rigidbody by its velocity, then sends OnCollisionEnter to both objects of each
    // pair of boxes, one with a Rigidbody, that starts to overlap.
    internal static void Step()
    {
        foreach (Rigidbody body in Engine.Live<Rigidbody>())
        {
            // Only velocity moves a body here; gravity, mass and collision response are left out,
            // unlike Unity's Rigidbody.
            body.transform.position += body.velocity * Time.fixedDeltaTime;
        }
        List<BoxCollider> boxes = Engine.Live<BoxCollider>();
        var now = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < boxes.Count; i++)
        {
            for (int j = i + 1; j < boxes.Count; j++)
            {
                BoxCollider a = boxes[i], b = boxes[j];
                if ((a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null)
                    || ignoredLayers[a.gameObject.layer, b.gameObject.layer] || ignoredPairs.Contains((a, b)) || !Overlap(a, b))
                {
                    continue;
                }
                now.Add((a, b));
                if (!touching.Contains((a, b)))
                {
                    a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
                    b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject });
                }
            }
        }
        touching = now;
    }

    static bool Overlap(BoxCollider a, BoxCollider b)
    {
        // Boxes are compared as axis-aligned, with their rotation ignored, unlike Unity's box
        // colliders.
        Vector3 d = a.transform.position - b.transform.position;
        Vector3 reach = (Vector3.Scale(a.size, a.transform.localScale) + Vector3.Scale(b.size, b.transform.localScale)) * 0.5f;
        return MathF.Abs(d.x) < reach.x && MathF.Abs(d.y) < reach.y && MathF.Abs(d.z) < reach.z;
    }
}
