// Stand-in for the Unity engine: colliders as axis-aligned boxes, queries, movement and triggers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Collider : Component
{
    public bool isTrigger;

    internal virtual Vector3 Center => Vector3.zero;
    internal virtual Vector3 Half => new Vector3(0.5f, 0.5f, 0.5f);

    /// <summary>The box, scaled by localScale, as it would be with the object at the given place.</summary>
    internal (Vector3 low, Vector3 high) Box(Vector3 at)
    {
        Vector3 s = transform.localScale;
        Vector3 middle = at + new Vector3(s.x * Center.x, s.y * Center.y, s.z * Center.z);
        Vector3 half = new Vector3(s.x * Half.x, s.y * Half.y, s.z * Half.z);
        return (middle - half, middle + half);
    }

    internal (Vector3 low, Vector3 high) Box() => Box(transform.position);

    internal static bool Overlap((Vector3 low, Vector3 high) a, (Vector3 low, Vector3 high) b)
    {
        for (int i = 0; i < 3; i++)
        {
            if (a.low[i] >= b.high[i] || a.high[i] <= b.low[i]) { return false; }
        }
        return true;
    }
}

public class BoxCollider : Collider
{
    public Vector3 center, size = Vector3.one;

    internal override Vector3 Center => center;
    internal override Vector3 Half => size / 2;
}

public class SphereCollider : Collider
{
    public Vector3 center;
    public float radius = 0.5f;

    internal override Vector3 Center => center;
    /// <summary>
    /// A sphere is handled as a cube as wide as its diameter, unlike Unity, which tests the real
    /// sphere.
    /// </summary>
    internal override Vector3 Half => Vector3.one * radius;
}

/// <summary>The engine's default capsule: 1 across and 2 high.</summary>
public class CharacterController : Collider
{
    internal override Vector3 Half => new Vector3(0.5f, 1, 0.5f);

    /// <summary>Stops on each axis where it would enter a solid collider of another object.</summary>
    public void Move(Vector3 motion)
    {
        List<(Vector3, Vector3)> solid = Physics.Colliders(-1).Where(c => !c.isTrigger && c.gameObject != gameObject).Select(c => c.Box()).ToList();
        // Motion is tried one axis at a time, and that axis is dropped if it would newly enter a
        // solid box; Unity sweeps a capsule and slides along what it hits.
        for (int i = 0; i < 3; i++)
        {
            Vector3 at = transform.position, to = at;
            to[i] += motion[i];
            if (!solid.Any(box => Overlap(Box(to), box) && !Overlap(Box(at), box)))
            {
                transform.position = to;
            }
        }
    }
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    public bool useGravity = true;
    public float mass = 1;

    public void AddRelativeForce(Vector3 force) => velocity += transform.rotation * force / mass * Time.fixedDeltaTime;

    public void AddExplosionForce(float force, Vector3 position, float radius)
    {
        Vector3 away = transform.position - position;
        if (away.magnitude <= radius) { velocity += away.normalized * force * (1 - away.magnitude / radius) / mass * Time.fixedDeltaTime; }
    }

    internal void Step()
    {
        if (useGravity) { velocity.y -= 9.81f * Time.deltaTime; }
        transform.position += velocity * Time.deltaTime;
    }
}

public struct RaycastHit
{
    public Transform transform;
}

public static class Physics
{
    private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

    /// <summary>Triggers are seen too.</summary>
    public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => Colliders(layerMask).Where(c =>
    {
        (Vector3 low, Vector3 high) = c.Box();
        Vector3 nearest = new Vector3(Mathf.Clamp(position.x, low.x, high.x), Mathf.Clamp(position.y, low.y, high.y), Mathf.Clamp(position.z, low.z, high.z));
        return Vector3.Distance(nearest, position) <= radius;
    }).ToArray();

    public static bool CheckSphere(Vector3 position, float radius, int layerMask) => OverlapSphere(position, radius, layerMask).Length > 0;

    /// <summary>The nearest hit within maxDistance.</summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
    {
        hit = default;
        float nearest = maxDistance;
        foreach (Collider c in Colliders(layerMask))
        {
            (Vector3 low, Vector3 high) = c.Box();
            // Starting enter at 0 lets a ray whose origin is inside a box hit it at distance 0,
            // unlike Unity, which ignores such colliders.
            float enter = 0, leave = nearest;
            for (int i = 0; i < 3 && enter <= leave; i++)
            {
                if (direction[i] == 0)
                {
                    if (origin[i] < low[i] || origin[i] > high[i]) { enter = float.MaxValue; }
                    continue;
                }
                float a = (low[i] - origin[i]) / direction[i], b = (high[i] - origin[i]) / direction[i];
                enter = MathF.Max(enter, MathF.Min(a, b));
                leave = MathF.Min(leave, MathF.Max(a, b));
            }
            if (enter <= leave)
            {
                nearest = enter;
                hit.transform = c.transform;
            }
        }
        return hit.transform is not null;
    }

    internal static List<Collider> Colliders(int layerMask) => Engine.all.Where(g => g.activeInHierarchy && (layerMask >> g.layer & 1) != 0).SelectMany(g => g.components.OfType<Collider>()).ToList();

    /// <summary>OnTriggerEnter, on both objects, for each trigger that starts to overlap another collider.</summary>
    internal static void Triggers()
    {
        var now = new HashSet<(Collider, Collider)>();
        List<Collider> all = Colliders(-1);
        foreach (Collider trigger in all.Where(c => c.isTrigger))
        {
            foreach (Collider other in all.Where(o => o.gameObject != trigger.gameObject && !now.Contains((o, trigger)) && Collider.Overlap(trigger.Box(), o.Box())))
            {
                now.Add((trigger, other));
                if (touching.Contains((trigger, other)) || touching.Contains((other, trigger))) { continue; }
                // No Rigidbody is needed here, unlike Unity, which sends trigger messages only
                // when one of the pair has one.
                foreach (Component c in trigger.gameObject.components.ToList()) { Engine.Send(c, "OnTriggerEnter", other); }
                foreach (Component c in other.gameObject.components.ToList()) { Engine.Send(c, "OnTriggerEnter", trigger); }
            }
        }
        touching = now;
    }
}
