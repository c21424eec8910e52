// Stand-in for Unity's UnityEngine.Physics, over the SphereColliders of the scene (written for this project; not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine;

public static class Physics
{
    public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance, int layerMask)
    {
        int count = 0;
        foreach (SphereCollider s in Physics.Spheres())
        {
            if (count < results.Length && ((1 << s.gameObject.layer) & layerMask) != 0 && Physics.Hit(ray, s, maxDistance, out RaycastHit hit))
                results[count++] = hit;
        }
        return count;
    }

    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = default;
        foreach (SphereCollider s in Physics.Spheres())
        {
            if (Physics.Hit(ray, s, maxDistance, out RaycastHit hit) && (hitInfo.collider == null || hit.distance < hitInfo.distance))
                hitInfo = hit;
        }
        return hitInfo.collider != null;
    }

    public static Collider[] OverlapSphere(Vector3 position, float radius)
    {
        return Physics.Spheres().FindAll(s => Vector3.Distance(s.transform.TransformPoint(s.center), position) <= s.radius + radius).ToArray();
    }

    private static List<SphereCollider> Spheres()
    {
        var found = new List<SphereCollider>();
        foreach (GameObject go in Scene.Walk())
        {
            if (go.activeInHierarchy)
                found.AddRange(go.components.FindAll(c => c is SphereCollider).ConvertAll(c => (SphereCollider)c));
        }
        return found;
    }

    // A ray that starts inside the sphere does not hit it.
    private static bool Hit(Ray ray, SphereCollider s, float maxDistance, out RaycastHit hit)
    {
        Vector3 oc = ray.origin - s.transform.TransformPoint(s.center);
        float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - s.radius * s.radius, t = -b - MathF.Sqrt(b * b - c);
        hit = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = s };
        return c > 0 && b * b - c >= 0 && t >= 0 && t <= maxDistance;
    }
}
