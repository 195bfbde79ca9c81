// Stand-in for the Unity engine's physics, not Unity itself: axis-aligned boxes, bodies that fall and
// move by their velocity, and the queries the scripts make. The step itself is in Engine.
using System;
using System.Linq;

namespace UnityEngine;

public enum ForceMode2D { Impulse = 1 }

public enum ForceMode { Acceleration = 5 }

public class Collider2D : Component
{
    public bool isTrigger;
}

// An axis-aligned box centred on its transform.
public sealed class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);

    // The space between the two boxes on each axis; below zero they overlap.
    internal Vector2 Gap(BoxCollider2D other)
    {
        var d = transform.position - other.transform.position;
        return new Vector2(Math.Abs(d.x) - (size.x + other.size.x) / 2, Math.Abs(d.y) - (size.y + other.size.y) / 2);
    }

    internal bool Meets(Vector2 centre, float radius)
    {
        var d = transform.position - (Vector3)centre;
        float x = Math.Max(Math.Abs(d.x) - size.x / 2, 0), y = Math.Max(Math.Abs(d.y) - size.y / 2, 0);
        return x * x + y * y <= radius * radius;
    }

    // Whether the segment from a to b crosses the box.
    internal bool Crosses(Vector2 a, Vector2 b)
    {
        Vector2 c = transform.position;
        float enter = 0, leave = 1;
        return Slab(a.x - c.x, b.x - a.x, size.x / 2, ref enter, ref leave)
            && Slab(a.y - c.y, b.y - a.y, size.y / 2, ref enter, ref leave);
    }

    static bool Slab(float start, float delta, float half, ref float enter, ref float leave)
    {
        if (delta == 0) return Math.Abs(start) <= half;
        float t0 = (-half - start) / delta, t1 = (half - start) / delta;
        enter = Math.Max(enter, Math.Min(t0, t1));
        leave = Math.Min(leave, Math.Max(t0, t1));
        return enter <= leave;
    }
}

public sealed class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1;
    public bool isKinematic;

    // At mass 1 an impulse adds to the velocity as it is.
    public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
}

public sealed class Rigidbody : Component
{
    public float maxAngularVelocity = 7;
    public Vector3 angularVelocity;

    public void AddRelativeTorque(Vector3 torque, ForceMode mode)
    {
        var w = angularVelocity + transform.rotation * torque * Time.deltaTime;
        angularVelocity = w.magnitude > maxAngularVelocity ? w * (maxAngularVelocity / w.magnitude) : w;
    }
}

public sealed class Collision2D
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
}

public struct RaycastHit2D
{
    public Collider2D collider;
    public static implicit operator bool(RaycastHit2D hit) => hit.collider;
}

public struct LayerMask
{
    public int value;
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public static class Physics2D
{
    public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
        Engine.Boxes(layerMask).FirstOrDefault(b => b.Meets(point, radius));

    public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) =>
        new RaycastHit2D { collider = Engine.Boxes(layerMask).FirstOrDefault(b => b.Crosses(start, end)) };
}
