// Stand-in for the Unity engine's player loop, not Unity itself: what the host (example/) calls to play
// a scene built in code, one frame a call, with a plain 2D physics step of axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public static readonly List<GameObject> scene = new();
    internal static readonly List<Object> doomed = new();
    internal static bool inFrame;
    static readonly HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new();
    const float contactDistance = 0.01f;

    public static void Reset()
    {
        scene.Clear();
        doomed.Clear();
        contacts.Clear();
        Time.timeScale = 1;
        Input.Hold();
        Input.Hold();
    }

    // Takes an object out of the scene, to serve as a template for Instantiate.
    public static GameObject Prefab(GameObject obj)
    {
        scene.Remove(obj);
        return obj;
    }

    public static void Frame(float seconds)
    {
        inFrame = true;
        Time.frameSeconds = seconds;
        // Only Start, Update, OnDrawGizmos and the 2D contact messages are ever sent here, unlike
        // Unity, which also calls Awake, OnEnable, FixedUpdate and LateUpdate.
        foreach (var c in Live().Where(c => !c.started))
        {
            c.started = true;
            Send(c, "Start");
        }
        // Physics steps once per frame by the scaled frame time, before Update, unlike Unity,
        // which steps it in fixed steps of Time.fixedDeltaTime.
        Physics();
        foreach (var c in Live()) Send(c, "Update");
        inFrame = false;
        foreach (var o in doomed.ToList()) Remove(o);
        doomed.Clear();
    }

    // The editor's part: Update of [ExecuteInEditMode] scripts, then every OnDrawGizmos.
    public static void EditMode()
    {
        foreach (var c in Live())
        {
            if (c.GetType().IsDefined(typeof(ExecuteInEditMode), false)) Send(c, "Update");
            Send(c, "OnDrawGizmos");
        }
    }

    static List<Component> Live() => scene.SelectMany(g => g.components).ToList();

    // Calls a message by name, private or not; an exception is printed and play goes on.
    static void Send(Component c, string message, params object[] args)
    {
        var m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (m == null || m.GetParameters().Length != args.Length) return;
        try { m.Invoke(c, args); }
        catch (TargetInvocationException e) { Console.WriteLine($"{e.InnerException.GetType().Name}: {e.InnerException.Message}"); }
    }

    internal static void Remove(Object obj)
    {
        obj.destroyed = true;
        if (!(obj is GameObject g)) return;
        scene.Remove(g);
        foreach (var c in g.components) c.destroyed = true;
        foreach (var child in g.transform.children.ToList()) Remove(child.gameObject);
        g.transform.parent = null;
    }

    // Copies the object with its children and components; fields that referred into the
    // original's tree are pointed at the copy's counterparts.
    internal static GameObject Copy(GameObject original)
    {
        var map = new Dictionary<Object, Object>();
        var copy = Clone(original, null, map);
        foreach (var c in map.Values.OfType<Component>())
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out var counterpart)) f.SetValue(c, counterpart);
        return copy;
    }

    static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
    {
        var g = new GameObject(original.name) { tag = original.tag, layer = original.layer };
        map[original] = g;
        map[original.transform] = g.transform;
        g.transform.parent = parent;
        g.transform.localPosition = original.transform.localPosition;
        g.transform.localRotation = original.transform.localRotation;
        foreach (var c in original.components.Skip(1)) map[c] = g.Add(c.Clone());
        foreach (var child in original.transform.children) Clone(child.gameObject, g.transform, map);
        return g;
    }

    internal static IEnumerable<BoxCollider2D> Boxes(int mask) =>
        scene.Where(g => (mask & 1 << g.layer) != 0).SelectMany(g => g.components.OfType<BoxCollider2D>());

    static bool Dynamic(Rigidbody2D rb) => rb && !rb.isKinematic;

    static void Physics()
    {
        float dt = Time.deltaTime;
        var boxes = Boxes(~0).ToList();
        contacts.RemoveWhere(p => !p.Item1 || !p.Item2);
        foreach (var b in boxes)
        {
            var rb = b.GetComponent<Rigidbody2D>();
            if (!Dynamic(rb)) continue;
            rb.velocity.y -= 9.81f * rb.gravityScale * dt;
            b.transform.position += (Vector3)(rb.velocity * dt);
            if (b.isTrigger) continue;
            foreach (var s in boxes)
                if (!s.isTrigger && s != b && !Dynamic(s.GetComponent<Rigidbody2D>())) PushOut(b, s, rb);
        }
        for (int i = 0; i < boxes.Count; i++)
            for (int j = i + 1; j < boxes.Count; j++)
            {
                var a = boxes[i];
                var c = boxes[j];
                if (!a.GetComponent<Rigidbody2D>() && !c.GetComponent<Rigidbody2D>()) continue;
                var gap = a.Gap(c);
                bool touch = gap.x <= contactDistance && gap.y <= contactDistance;
                bool was = contacts.Contains((a, c));
                if (!touch && !was) continue;
                if (touch) contacts.Add((a, c));
                else contacts.Remove((a, c));
                bool trigger = a.isTrigger || c.isTrigger;
                string message = "On" + (trigger ? "Trigger" : "Collision") + (!was ? "Enter" : touch ? "Stay" : "Exit") + "2D";
                Message(a, c, message, trigger);
                Message(c, a, message, trigger);
            }
    }

    // Pushes a dynamic box out of a solid one along the shallower axis, stopping it on that axis.
    static void PushOut(BoxCollider2D b, BoxCollider2D s, Rigidbody2D rb)
    {
        var gap = b.Gap(s);
        if (gap.x >= 0 || gap.y >= 0) return;
        var d = b.transform.position - s.transform.position;
        if (gap.x > gap.y)
        {
            b.transform.position += new Vector3(d.x < 0 ? gap.x : -gap.x, 0, 0);
            rb.velocity.x = 0;
        }
        else
        {
            b.transform.position += new Vector3(0, d.y < 0 ? gap.y : -gap.y, 0);
            rb.velocity.y = 0;
        }
    }

    static void Message(BoxCollider2D to, BoxCollider2D other, string message, bool trigger)
    {
        object arg = trigger ? other : new Collision2D { gameObject = other.gameObject };
        foreach (var c in to.gameObject.components.ToList()) Send(c, message, arg);
    }
}
