// A plain stand-in for the Unity engine, which can't run here: only what the scripts in src/ call,
// plus what the program that runs them needs (Engine: the scenes, the objects and the frame).
// 2D only: bodies move and turn by their velocities, with no collisions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// The engine's loop: the scenes that Application.LoadLevel builds by name, the objects of the
/// loaded one, and one frame at a time.
/// </summary>
public static class Engine
{
    public static readonly Dictionary<string, Action> scenes = new();
    public static readonly List<GameObject> objects = new();
    internal static readonly HashSet<GameObject> kept = new();

    /// <summary>
    /// Start once on each new behaviour, then FixedUpdate and a physics step unless time is
    /// stopped, then Update.
    /// </summary>
    public static void Frame()
    {
        GameObject[] active = objects.Where(o => o.activeSelf).ToArray();
        Behaviour[] behaviours = active.SelectMany(o => o.components.OfType<Behaviour>()).Where(b => b.enabled).ToArray();
        foreach (Behaviour b in behaviours.Where(b => !b.started))
        {
            b.started = true;
            Call(b, "Start");
        }
        if (Time.timeScale != 0)
        {
            foreach (Behaviour b in behaviours)
            {
                Call(b, "FixedUpdate");
            }
            foreach (Rigidbody2D body in active.SelectMany(o => o.components.OfType<Rigidbody2D>()))
            {
                body.Step(0.02f);
            }
        }
        foreach (Behaviour b in behaviours)
        {
            Call(b, "Update");
        }
    }

    // As in Unity, the method is found by name even when private, and in a base class too.
    static void Call(Behaviour b, string name)
    {
        if (!b.gameObject.activeSelf || !objects.Contains(b.gameObject))
        {
            return;
        }
        for (Type t = b.GetType(); t != typeof(Behaviour); t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            if (m != null)
            {
                m.Invoke(b, null);
                return;
            }
        }
    }
}

public static class Application
{
    public static string loadedLevelName;

    /// <summary>
    /// Drops every scene object but those kept by DontDestroyOnLoad, then builds the named scene.
    /// </summary>
    public static void LoadLevel(string name)
    {
        Engine.objects.RemoveAll(o => !Engine.kept.Contains(o));
        loadedLevelName = name;
        Engine.scenes[name]();
    }
}

public class Object
{
    public string name;

    /// <summary>
    /// Clones a GameObject, its tag and its components into the scene.
    /// </summary>
    public static Object Instantiate(Object original)
    {
        GameObject source = (GameObject)original;
        GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
        foreach (Component c in source.components.Where(c => c is not Transform))
        {
            Component clone = (Component)c.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        return copy;
    }

    public static void Destroy(Object obj)
    {
        Engine.objects.Remove(obj as GameObject);
    }

    public static void DontDestroyOnLoad(Object target)
    {
        Engine.kept.Add(target as GameObject ?? ((Component)target).gameObject);
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public bool activeSelf = true;
    public readonly List<Component> components = new();
    public Transform transform { get; }

    /// <summary>
    /// A new object stands in the loaded scene.
    /// </summary>
    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value) => activeSelf = value;

    /// <summary>
    /// By name, or by a "Parent/Child" path; inactive objects are not found.
    /// </summary>
    public static GameObject Find(string name)
    {
        string[] path = name.Split('/');
        return Engine.objects.Find(o => o.activeSelf && o.IsAt(path, path.Length - 1));
    }

    bool IsAt(string[] path, int i) => name == path[i] && (i == 0 || transform.parent != null && transform.parent.gameObject.IsAt(path, i - 1));

    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();

    /// <summary>
    /// Calls the method on each component that has it, with the value converted to its parameter's
    /// type, as a button's click does.
    /// </summary>
    public void SendMessage(string method, object value = null)
    {
        foreach (Component c in components.ToArray())
        {
            MethodInfo m = c.GetType().GetMethod(method);
            ParameterInfo[] parameters = m?.GetParameters();
            m?.Invoke(c, parameters.Length == 0 ? null : new[] { Convert.ChangeType(value, parameters[0].ParameterType) });
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
    internal bool started;
}

public class MonoBehaviour : Behaviour
{
}

public class StateMachineBehaviour : Object
{
    public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}

public struct AnimatorStateInfo
{
}

/// <summary>
/// Plays each clip that the scene gives a trigger on the frame after SetTrigger: the clip is the
/// animation events that it calls, in order. When a clip ends, the state's behaviours are told.
/// </summary>
public class Animator : Behaviour
{
    public readonly Dictionary<string, Action> clips = new();
    public readonly List<StateMachineBehaviour> behaviours = new();
    // The clip that plays once on the first frame, if any.
    public string entry;
    readonly Dictionary<string, bool> bools = new();
    readonly List<string> triggers = new();

    void Start()
    {
        if (entry != null)
        {
            triggers.Add(entry);
        }
    }

    void Update()
    {
        string[] now = triggers.ToArray();
        triggers.Clear();
        foreach (string trigger in now.Where(clips.ContainsKey))
        {
            clips[trigger]();
            foreach (StateMachineBehaviour b in behaviours)
            {
                b.OnStateExit(this, new AnimatorStateInfo(), 0);
            }
        }
    }

    public void SetTrigger(string name) => triggers.Add(name);

    public void SetBool(string name, bool value) => bools[name] = value;

    public bool GetBool(string name) => bools.GetValueOrDefault(name);
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Quaternion rotation;
    public Transform parent;

    // A parent carries its children along but does not turn them.
    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public Vector3 up => rotation * new Vector3(0, 1, 0);
}

public enum ForceMode2D
{
    Force,
    Impulse
}

/// <summary>
/// A body of mass 1 whose position and rotation (degrees) are its Transform's.
/// </summary>
public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float angularVelocity;
    Vector2 force;
    float torque;

    public Vector2 position
    {
        get => transform.position;
        set => transform.position = value;
    }

    public float rotation
    {
        get => transform.rotation.angle;
        set => transform.rotation = new Quaternion(value);
    }

    public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
    {
        if (mode == ForceMode2D.Impulse)
        {
            velocity += f;
        }
        else
        {
            force += f;
        }
    }

    public void AddTorque(float t) => torque += t;

    public Vector2 GetRelativeVector(Vector2 v) => transform.rotation * v;

    public Vector2 GetRelativePoint(Vector2 p) => position + GetRelativeVector(p);

    internal void Step(float dt)
    {
        velocity += force * dt;
        angularVelocity += torque * dt;
        force = Vector2.zero;
        torque = 0;
        position += velocity * dt;
        rotation += angularVelocity * dt;
    }
}

public record struct Vector2(float x, float y)
{
    public static Vector2 zero => new(0, 0);
    public static Vector2 up => new(0, 1);
    public float magnitude => MathF.Sqrt(x * x + y * y);
    public Vector2 normalized => magnitude == 0 ? zero : this / magnitude;

    public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
    public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static Vector2 operator -(Vector2 a) => new(-a.x, -a.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    public override string ToString() => $"({x}, {y})";
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 forward => new(0, 0, 1);
    public Vector3 normalized => this * (1 / MathF.Sqrt(x * x + y * y + z * z));

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x}, {y}, {z})";
}

/// <summary>
/// A turn about z, the one axis that a 2D game turns about, in degrees.
/// </summary>
public record struct Quaternion(float angle)
{
    public static Quaternion Euler(float x, float y, float z) => new(z);
    public static Quaternion AngleAxis(float angle, Vector3 axis) => new(angle);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        float a = q.angle * MathF.PI / 180;
        return new Vector3(v.x * MathF.Cos(a) - v.y * MathF.Sin(a), v.x * MathF.Sin(a) + v.y * MathF.Cos(a), v.z);
    }
}

public record struct Color(float r, float g, float b, float a)
{
    public static Color red => new(1, 0, 0, 1);
    public static Color green => new(0, 1, 0, 1);
    public static Color blue => new(0, 0, 1, 1);
    public static Color white => new(1, 1, 1, 1);

    public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
}

public static class Time
{
    public static float timeScale = 1;
}

/// <summary>
/// There is no keyboard: the cars steer by their touch buttons.
/// </summary>
public static class Input
{
    public static float GetAxis(string axisName) => 0;
}

public static class Debug
{
    public static void DrawLine(Vector3 start, Vector3 end, Color color = default)
    {
    }
}

public class Camera : Component
{
    public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();
}

public class TextMesh : Component
{
    public string text;
    public Color color = Color.white;
}

public class Sprite : Object
{
}

public class AudioClip : Object
{
}

public static class AudioListener
{
    public static float volume = 1;
}

/// <summary>
/// Records each clip that it plays, so that the program can show it.
/// </summary>
public class AudioSource : Component
{
    public readonly List<AudioClip> played = new();

    public void PlayOneShot(AudioClip clip) => played.Add(clip);
}
