// Stand-in for the Unity engine's scripting API (UnityEngine): only what src/ calls and the example needs to
// build a scene. No renderer, physics engine or navmesh; EngineLoop runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    public static implicit operator bool(Object exists) => exists != null && !exists.destroyed;

    public static void Destroy(Object obj)
    {
        // Destroy takes effect at once in this stub, so the object reads false right away, unlike
        // Unity, which destroys it after the current Update loop.
        obj.destroyed = true;
        (obj as GameObject)?.components.ForEach(component => component.destroyed = true);
    }

    /// <summary>Copies the object with its components and children to the scene's root.</summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // The copy's scripts get no Awake here, and they keep the original's field values and
        // started flag, so a copy of a started script gets no Start; Unity calls Awake on an
        // active instance and remaps references within the copied hierarchy.
        GameObject copy = original.Copy();
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    internal Component CopyTo(GameObject owner)
    {
        Component copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
    internal bool started;
}

public class MonoBehaviour : Behaviour
{
    readonly List<(IEnumerator routine, double resumeAt)> routines = new List<(IEnumerator, double)>();

    /// <summary>Runs the routine at once up to its first yield, as the engine does.</summary>
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            float wait = routine.Current is WaitForSeconds seconds ? seconds.seconds : Time.deltaTime;
            routines.Add((routine, EngineLoop.time + wait - Time.deltaTime / 2));
        }
    }

    public void StopCoroutine(IEnumerator routine) => routines.RemoveAll(running => running.routine == routine);

    internal void ResumeCoroutines()
    {
        foreach (var running in routines.Where(running => running.resumeAt <= EngineLoop.time).ToList())
        {
            routines.Remove(running);
            StartCoroutine(running.routine);
        }
    }
}

public class GameObject : Object
{
    public Transform transform;
    internal readonly List<Component> components = new List<Component>();
    public bool activeSelf { get; private set; } = true;
    internal bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public GameObject(string name)
    {
        this.name = name;
        Attach(new Transform());
        EngineLoop.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T();
        Attach(component);
        // Awake is sent even when the object is inactive, unlike Unity, which waits until the
        // object is first active.
        EngineLoop.Send(component, "Awake");
        return component;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value) => activeSelf = value;

    void Attach(Component component)
    {
        component.gameObject = this;
        if (component is Transform replacement)
        {
            components.Remove(transform);
            transform = replacement;
        }
        components.Add(component);
    }

    internal GameObject Copy()
    {
        GameObject copy = new GameObject(name) { activeSelf = activeSelf };
        components.ForEach(component => copy.Attach(component.CopyTo(copy)));
        copy.transform.parent = null;
        copy.transform.children = new List<Transform>();
        transform.children.ForEach(child => child.gameObject.Copy().transform.SetParent(copy.transform));
        return copy;
    }
}

/// <summary>Position follows the parent's; rotation and localEulerAngles are kept apart.</summary>
public class Transform : Component
{
    internal Transform parent;
    internal List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 localEulerAngles;
    public Vector3 localScale = Vector3.one;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        // Only the parent's position is added here, and the parent's rotation and scale are
        // ignored, unlike Unity.
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public int childCount => children.Count;

    public Transform GetChild(int index) => children[index];

    /// <summary>Keeps the local position.</summary>
    public void SetParent(Transform newParent)
    {
        parent?.children.Remove(this);
        parent = newParent;
        // Unity's one-argument SetParent keeps the world position instead.
        newParent.children.Add(this);
    }
}

public class RectTransform : Transform
{
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 one => new Vector3(1, 1, 1);
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    /// <summary>Turns the z axis to forward, keeping y up: a turn about y, then a tilt about x.</summary>
    public static Quaternion LookRotation(Vector3 forward)
    {
        double yaw = Math.Atan2(forward.x, forward.z) / 2, pitch = -Math.Asin(forward.normalized.y) / 2;
        return new Quaternion((float)(Math.Cos(yaw) * Math.Sin(pitch)), (float)(Math.Sin(yaw) * Math.Cos(pitch)),
            (float)(-Math.Sin(yaw) * Math.Sin(pitch)), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
    }

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
    {
        double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        double angle = Math.Acos(Math.Min(Math.Abs(dot), 1));
        if (angle < 1e-5)
        {
            return b;
        }
        float from = (float)(Math.Sin((1 - t) * angle) / Math.Sin(angle));
        float to = (float)(Math.Sign(dot) * Math.Sin(t * angle) / Math.Sin(angle));
        return new Quaternion(from * a.x + to * b.x, from * a.y + to * b.y, from * a.z + to * b.z, from * a.w + to * b.w);
    }
}

public class Animator : Behaviour
{
    readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

    public bool GetBool(string name) => bools.GetValueOrDefault(name);

    public void SetBool(string name, bool value) => bools[name] = value;
}

public class LineRenderer : Component
{
    readonly Vector3[] positions = new Vector3[2];

    public void SetPosition(int index, Vector3 position) => positions[index] = position;

    public Vector3 GetPosition(int index) => positions[index];
}

public class AudioSource : Behaviour
{
}

public class Collider : Component
{
    public bool isTrigger;
}

public class BoxCollider : Collider
{
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Time
{
    /// <summary>Fixed: one frame is 0.02 s.</summary>
    public static float deltaTime = 0.02f;
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max)
    {
    }
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header)
    {
    }
}

public class SpaceAttribute : Attribute
{
}
