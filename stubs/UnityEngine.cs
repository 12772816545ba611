// Stand-in for the Unity engine: the members that src/ calls and the few that the start needs to
// build scenes and run frames. No renderer; colliders are boxes; a Vector2 is a Vector3 with z = 0.
global using Vector2 = UnityEngine.Vector3;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class SerializeField : Attribute { }
public enum KeyCode { Escape }
public record WaitForSeconds(float seconds);
public struct Color { public static Color green; }
public struct Quaternion { public static Quaternion identity; }
public struct RaycastHit2D { public Collider2D collider; }

public record struct LayerMask(int value)
{
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new(value);
}

public record struct Vector3(float x, float y, float z = 0)
{
    public static Vector3 zero => default;
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) =>
        (target - current).magnitude is var m && m <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / m);
}

public record struct Vector3Int(int x, int y, int z)
{
    public static implicit operator Vector3(Vector3Int v) => new(v.x, v.y, v.z);
}

public static class Mathf { public static float Abs(float f) => Math.Abs(f); }

public static class Time
{
    public static float time, timeScale = 1, fixedDeltaTime = 0.02f;
    /// <summary>
    /// Each frame advances a fixed 0.02 seconds times timeScale, unlike Unity, where deltaTime is
    /// the measured time of the last frame.
    /// </summary>
    public static float deltaTime => fixedDeltaTime * timeScale;
}

public static class Input
{
    public static readonly Dictionary<string, float> axes = new();
    public static KeyCode? keyDown;
    public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
    /// <summary>
    /// True in every frame while keyDown is set, unlike Unity, where GetKeyDown is true only in the
    /// frame the key went down.
    /// </summary>
    public static bool GetKeyDown(KeyCode key) => keyDown == key;
}

public static class Screen
{
    public static int width, height;
    public static bool fullScreen;
    public static void SetResolution(int w, int h, bool full) => (width, height, fullScreen) = (w, h, full);
}

public static class Application
{
    public static bool quitRequested;
    public static void Quit() => quitRequested = true;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
}

public class Object
{
    public static implicit operator bool(Object o) => o is not null && !(o as GameObject ?? ((Component)o).gameObject).destroyed;

    // A field that points into the prefab points into the copy.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
        var map = new Dictionary<object, object> { [original] = copy };
        copy.components = original.components.Select(c => (Component)(map[c] = c.MemberwiseClone())).ToList();
        foreach (var c in copy.components)
        {
            c.gameObject = copy;
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => map.ContainsKey(f.GetValue(c) ?? "")))
            {
                f.SetValue(c, map[f.GetValue(c)]);
            }
        }
        copy.transform.position = position;
        Engine.Send(copy, "Awake");
        return copy;
    }

    /// <summary>
    /// The object leaves the scene at once, unlike Unity, which delays destruction until after the
    /// current Update loop.
    /// </summary>
    public static void Destroy(GameObject obj) => obj.destroyed |= Engine.objects.Remove(obj);

    public static T[] FindObjectsOfType<T>() => Engine.objects.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    public string name, tag;
    public int layer;
    public bool activeSelf = true;
    internal bool destroyed;
    internal List<Component> components = new();

    // An asset (a prefab) stays out of the scene.
    public GameObject(string name, bool asset = false)
    {
        this.name = name;
        AddComponent<Transform>();
        if (!asset)
        {
            Engine.objects.Add(this);
        }
    }

    public Transform transform => GetComponent<Transform>();
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public void SetActive(bool value) => activeSelf = value;
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.activeSelf && g.name == name);

    public T AddComponent<T>() where T : Component, new()
    {
        components.Add(new T { gameObject = this });
        return (T)components.Last();
    }
}

public class Component : Object
{
    public GameObject gameObject;
    internal bool started;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position, localScale = new(1, 1, 1), eulerAngles;
    /// <summary>
    /// Setting parent links nothing here: moving a parent leaves its children where they are,
    /// unlike Unity, where children follow.
    /// </summary>
    public Transform parent;

    public void Rotate(float xAngle, float yAngle, float zAngle) => eulerAngles += new Vector3(xAngle, yAngle, zAngle);
}

public class MonoBehaviour : Component
{
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

public class Animator : Component
{
    readonly Dictionary<string, float> floats = new();
    public void SetFloat(string name, float value) => floats[name] = value;
    public float GetFloat(string name) => floats.GetValueOrDefault(name);
}

public class Collider2D : Component
{
    public Vector2 size = new(1, 1);
    public bool isTrigger;

    internal Vector2 Beyond(Vector2 point) =>
        new(Math.Abs(point.x - transform.position.x) - size.x / 2, Math.Abs(point.y - transform.position.y) - size.y / 2);

    internal bool Overlaps(Collider2D other, Vector2 at) => other.Beyond(at) is var d && d.x < size.x / 2 && d.y < size.y / 2;
}

public class Rigidbody2D : Component
{
    public Vector2 position => transform.position;

    /// <summary>
    /// Moves at once, or not at all if the box would overlap a solid collider, unlike Unity, which
    /// moves the body in the next physics step.
    /// </summary>
    public void MovePosition(Vector2 position)
    {
        var own = GetComponent<Collider2D>();
        if (!Object.FindObjectsOfType<Collider2D>().Any(c => c != own && !c.isTrigger && own.Overlaps(c, position)))
        {
            transform.position = position;
        }
    }
}

public static class Physics2D
{
    static HashSet<(Collider2D a, Collider2D b)> touching = new();

    public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
        Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => (layerMask >> c.gameObject.layer & 1) == 1
            && c.Beyond(point) is var d && new Vector3(Math.Max(d.x, 0), Math.Max(d.y, 0)).magnitude < radius);

    /// <summary>
    /// Samples the ray at steps of 0.01 units instead of testing it exactly as Unity does, so a
    /// collider thinner than a step can be missed.
    /// </summary>
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => new()
    {
        collider = Enumerable.Range(0, (int)(distance * 100) + 1)
            .Select(i => OverlapCircle(origin + direction * (i / 100f / direction.magnitude), 1e-4f, layerMask)).FirstOrDefault(c => c)
    };

    internal static void Step()
    {
        var all = Object.FindObjectsOfType<Collider2D>();
        var now = all.SelectMany((a, i) => all.Skip(i + 1).Where(b => (a.isTrigger || b.isTrigger) && a.Overlaps(b, a.transform.position)).Select(b => (a, b))).ToHashSet();
        foreach (var (a, b) in now.Except(touching).ToList().Where(pair => pair.a && pair.b))
        {
            Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
            Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
        }
        touching = now;
    }
}

// The host's side: the scene, and frames that call the scripts' methods by name.
public static class Engine
{
    public static readonly List<GameObject> objects = new();
    static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new();

    public static void Frame()
    {
        Run(null);
        if (Time.timeScale > 0)
        {
            Run("FixedUpdate");
            Physics2D.Step();
        }
        Run("Update");
        Time.time += Time.deltaTime;
        foreach (var r in routines.Where(r => r.at <= Time.time).ToList())
        {
            routines.Remove(r);
            Resume(r.owner, r.routine);
        }
        if (SceneManager.pending is int index)
        {
            SceneManager.pending = null;
            objects.ForEach(g => g.destroyed = true);
            objects.Clear();
            SceneManager.build(index);
            objects.ToList().ForEach(g => Send(g, "Awake"));
        }
    }

    static void Run(string method)
    {
        foreach (var c in objects.ToList().SelectMany(g => g.components.ToList()).Where(c => c && c.gameObject.activeSelf))
        {
            if (!c.started)
            {
                c.started = true;
                Call(c, "Start");
            }
            Call(c, method);
        }
    }

    internal static void Send(GameObject g, string method, params object[] args) => g.components.ToList().ForEach(c => Call(c, method, args));

    static void Call(Component c, string method, params object[] args) =>
        c.GetType().GetMethod(method ?? "", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (owner && routine.MoveNext())
        {
            routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }
}
