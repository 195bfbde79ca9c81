// Stand-in for the Unity engine, not Unity itself: objects, components and the scene, written from
// how the scripts in src/ call them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public string name;
    public HideFlags hideFlags;
    internal bool destroyed;

    // A destroyed object is equal to null and false, as in Unity.
    public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
    public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => ReferenceEquals(this, o);
    public override int GetHashCode() => base.GetHashCode();

    public static void Destroy(Object obj)
    {
        // Outside a frame the object is removed at once, unlike Unity, which always delays
        // destruction until after the current Update loop.
        if (Engine.inFrame) Engine.doomed.Add(obj);
        else Engine.Remove(obj);
    }

    public static GameObject Instantiate(GameObject original) => Engine.Copy(original);

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = Engine.Copy(original);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }
}

public sealed class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        Add(new Transform());
        Engine.scene.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.name == name);
    /// <summary>
    /// Any tag string is accepted and an unmatched one gives null, unlike Unity, which throws for a
    /// tag not defined in its tag manager.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.FirstOrDefault(g => g.tag == tag);

    internal Component Add(Component c)
    {
        c.gameObject = this;
        components.Add(c);
        return c;
    }
}

public class Component : Object
{
    internal bool started;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal Component Clone()
    {
        var copy = (Component)MemberwiseClone();
        copy.started = false;
        return copy;
    }
}

public class MonoBehaviour : Component { }

public sealed class Transform : Component
{
    Transform up;
    internal readonly List<Transform> children = new();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;

    // World position and rotation follow the parent.
    public Vector3 position
    {
        get => up ? up.position + up.rotation * localPosition : localPosition;
        set => localPosition = up ? up.rotation.Inverse() * (value - up.position) : value;
    }

    // Set rotations are normalized; (0,0,0,0) is taken as no rotation.
    public Quaternion rotation
    {
        get => up ? up.rotation * localRotation : localRotation;
        set => localRotation = up ? up.rotation.Inverse() * value.normalized : value.normalized;
    }

    // Changing the parent keeps the world position and rotation.
    public Transform parent
    {
        get => up;
        set
        {
            var p = position;
            var r = rotation;
            up?.children.Remove(this);
            up = value;
            up?.children.Add(this);
            position = p;
            rotation = r;
        }
    }

    public void Translate(Vector3 translation) => position += rotation * translation;
    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
}
