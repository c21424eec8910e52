// Stand-in for Unity's UnityEngine.Physics (written for this project; not Unity's code).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public static class Physics
{
    public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance, int layerMask)
    {
        int count = 0;
        foreach (RaycastHit hit in Physics.Hits(ray, maxDistance).Where(h => ((1 << h.collider.gameObject.layer) & layerMask) != 0).Take(results.Length))
            results[count++] = hit;
        return count;
    }

    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = Physics.Hits(ray, maxDistance).OrderBy(h => h.distance).FirstOrDefault();
        return hitInfo.collider != null;
    }

    public static Collider[] OverlapSphere(Vector3 position, float radius)
    {
        return Physics.Spheres().Where(s => Vector3.Distance(s.transform.TransformPoint(s.center), position) <= s.radius + radius).ToArray();
    }

    /// <summary>
    /// Only SphereColliders are found here, unlike Unity, where raycasts and overlaps test every
    /// collider shape.
    /// </summary>
    private static IEnumerable<SphereCollider> Spheres() => Scene.Walk().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<SphereCollider>());

    // A ray that starts inside a sphere does not hit it.
    private static IEnumerable<RaycastHit> Hits(Ray ray, float maxDistance)
    {
        foreach (SphereCollider s in Physics.Spheres())
        {
            Vector3 oc = ray.origin - s.transform.TransformPoint(s.center);
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - s.radius * s.radius, t = -b - MathF.Sqrt(b * b - c);
            if (c > 0 && t >= 0 && t <= maxDistance)
                yield return new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = s };
        }
    }
}
