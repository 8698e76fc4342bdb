// Stand-in for the Unity engine, which is not available here: the UnityEngine members that the scripts,
// the example and the tests use, doing their work in plain C#. The host fills Input and sends the messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public virtual string name { get; set; }

    // As in Unity, a destroyed object compares equal to null.
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);

    public static bool operator !=(Object a, Object b) => !(a == b);

    public override bool Equals(object other) => this == other as Object;

    public override int GetHashCode() => base.GetHashCode();

    private static bool Dead(Object obj) => ReferenceEquals(obj, null) || obj.destroyed;

    // A destroyed GameObject leaves the scene with its children, and they and their components compare equal to null.
    public static void Destroy(Object obj)
    {
        // Unity destroys at the end of the frame, but this stub destroys at once. A destroyed
        // component also stays in its object's list, so GetComponent still returns it even though
        // it compares equal to null.
        obj.destroyed = true;
        if (obj is GameObject gameObject)
        {
            GameObject.scene.Remove(gameObject);
            gameObject.components.ForEach(component => component.destroyed = true);
            gameObject.transform.children.ToList().ForEach(child => Destroy(child.gameObject));
        }
    }

    public static T FindFirstObjectByType<T>() where T : Object
    {
        return GameObject.scene.Where(o => o.activeSelf).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }
}

public class GameObject : Object
{
    // The live objects of the scene, in creation order; the host walks it for its frame loop.
    public static readonly List<GameObject> scene = new List<GameObject>();

    internal readonly List<Component> components = new List<Component>();
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; }

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        scene.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        // Like Unity's serializer, gives the inspector's events and lists an empty value.
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            Type type = field.FieldType;
            if (field.GetValue(component) == null && (type == typeof(UnityEvent) || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                field.SetValue(component, Activator.CreateInstance(type));
            }
        }
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
    /// </summary>
    public static GameObject FindWithTag(string tag) => scene.FirstOrDefault(o => o.activeSelf && o.tag == tag);

    // Calls the named method, public or private, on every component of this object.
    public void SendMessage(string methodName, object value = null)
    {
        foreach (Component component in components.ToArray())
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // Unlike Unity, which by default logs an error when no component has the method, this
            // stub drops the message silently.
            method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public override string name
    {
        get => gameObject.name;
        set => gameObject.name = value;
    }

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
}

public class MonoBehaviour : Behaviour
{
}

public class Collider2D : Behaviour
{
}

public class Collision2D
{
}

public class Transform : Component
{
    private Vector3 worldPosition;
    private Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();

    // World position; moving a transform moves its children with it.
    public Vector3 position
    {
        get => worldPosition;
        set
        {
            Vector3 delta = value - worldPosition;
            worldPosition = value;
            children.ForEach(child => child.position += delta);
        }
    }

    // Setting the parent keeps the world position.
    public Transform parent
    {
        get => parentTransform;
        set
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
    }
}

[Flags]
public enum RigidbodyConstraints2D
{
    None = 0,
    FreezePositionX = 1,
    FreezePositionY = 2,
    FreezePosition = 3,
    FreezeRotation = 4,
    FreezeAll = 7
}

public class Rigidbody2D : Component
{
    public RigidbodyConstraints2D constraints;

    public Vector2 position => transform.position;

    // Moves the body at once; an axis frozen by the constraints stays where it is.
    public void MovePosition(Vector2 target)
    {
        Vector3 current = transform.position;
        float x = constraints.HasFlag(RigidbodyConstraints2D.FreezePositionX) ? current.x : target.x;
        float y = constraints.HasFlag(RigidbodyConstraints2D.FreezePositionY) ? current.y : target.y;
        // Unity applies MovePosition during the next physics step, but this stub moves the
        // transform at once.
        transform.position = new Vector3(x, y, current.z);
    }
}

public struct Vector2(float x, float y)
{
    public float x = x, y = y;

    public float magnitude => MathF.Sqrt(x * x + y * y);

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Color
{
    public float r, g, b, a;

    public static Color magenta => new Color { r = 1f, b = 1f, a = 1f };
    public static Color cyan => new Color { g = 1f, b = 1f, a = 1f };
}

public class Animator : Behaviour
{
    private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

    public void SetFloat(string name, float value) => parameters[name] = value;
    public void SetBool(string name, bool value) => parameters[name] = value;
    /// <summary>
    /// A parameter that was never set throws KeyNotFoundException here, while Unity warns and
    /// returns a default.
    /// </summary>
    public float GetFloat(string name) => (float)parameters[name];
    public bool GetBool(string name) => (bool)parameters[name];
}

public class AudioSource : Behaviour
{
    public bool isPlaying { get; private set; }

    /// <summary>
    /// With no clip, isPlaying stays true for good, whereas in Unity it turns false when playback
    /// ends.
    /// </summary>
    public void Play() => isPlaying = true;
}

public enum KeyCode
{
    Space = 32,
    E = 101
}

// The input of the current frame, which the host sets before it sends Update.
public static class Input
{
    public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    public static readonly HashSet<string> buttonsDown = new HashSet<string>();
    public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

    /// <summary>
    /// A name that is not set gives 0 or false here, while Unity throws for an axis or button not
    /// defined in its input settings.
    /// </summary>
    public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
    public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

    public static void ResetInputAxes()
    {
        axes.Clear();
        buttonsDown.Clear();
        keysHeld.Clear();
        keysDown.Clear();
    }
}

public static class Time
{
    public static float fixedDeltaTime = 0.02f;
}

public static class Cursor
{
    public static bool visible = true;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);

    // Returns min when max is below min.
    public static int Clamp(int value, int min, int max) => Math.Max(min, Math.Min(value, max));
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
}

public class CreateAssetMenuAttribute : Attribute
{
    public string fileName;
    public string menuName;
}
