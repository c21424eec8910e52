// Stand-in for Unity's UnityEngine.Object (written for this project; not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public enum FindObjectsInactive { Exclude, Include }

public class Object
{
    private static int lastId;
    private static readonly MethodInfo cloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
    internal int id = ++Object.lastId;
    internal bool destroyed;
    public virtual string name { get; set; }
    public int GetInstanceID() => this.id;
    public static T Instantiate<T>(T original) where T : Object => Object.Copy(original, null, true);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => Object.Copy(original, parent, false);
    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => Object.Copy(original, parent, worldPositionStays);

    /// <summary>
    /// Acts at once, marking and detaching the object during this call, unlike Unity, which delays
    /// destruction to the end of the frame; a Transform is silently skipped.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj is GameObject go && !go.destroyed)
        {
            Scene.MarkDestroyed(go);
            Scene.Refresh(go);
            go.transform.Detach();
        }
        else if (obj is Component c && !(c is Transform) && !c.destroyed)
        {
            c.destroyed = true;
            Scene.Sync(c);
            c.gameObject?.components.Remove(c);
        }
    }

    public static void DestroyImmediate(Object obj) => Object.Destroy(obj);
    public static T FindFirstObjectByType<T>() where T : Object => Object.FindFirstObjectByType<T>(FindObjectsInactive.Exclude);

    public static T FindFirstObjectByType<T>(FindObjectsInactive findObjectsInactive) where T : Object
    {
        bool all = findObjectsInactive == FindObjectsInactive.Include;
        return Scene.Walk().Where(go => all || go.activeInHierarchy).Select(go => go.GetComponent<T>()).FirstOrDefault(found => found != null);
    }

    public static T FindObjectOfType<T>() where T : Object => Object.FindFirstObjectByType<T>();

    private static T Copy<T>(T original, Transform parent, bool worldPositionStays) where T : Object
    {
        GameObject source = original as GameObject ?? (original as Component)?.gameObject;
        // Only GameObjects and Components can be copied here, unlike Unity, which also
        // instantiates other objects such as materials.
        if (source == null)
            throw new ArgumentException("Instantiate takes a GameObject or a Component");
        var map = new Dictionary<Object, Object>();
        GameObject copy = Object.CopyTree(source, map);
        copy.name = source.name + "(Clone)";
        foreach (Component c in map.Values.OfType<Component>().Where(k => !(k is Transform)))
            Object.Remap(c, map);
        copy.transform.Attach(parent);
        if (parent == null || worldPositionStays)
            copy.transform.SetWorldPose(source.transform.position, source.transform.rotation, source.transform.LossyScale);
        Scene.Refresh(copy);
        return (T)map[original];
    }

    private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
    {
        var copy = new GameObject(source.name, false) { activeSelf = source.activeSelf, layer = source.layer };
        Transform t = copy.transform, s = source.transform;
        t.localPosition = s.localPosition;
        t.localRotation = s.localRotation;
        t.localScale = s.localScale;
        map[source] = copy;
        map[s] = t;
        foreach (Component c in source.components)
        {
            if (c is Transform)
                continue;
            // MemberwiseClone copies every field, including private unserialized ones, and shares
            // plain object references, unlike Unity, which clones only serialized data.
            var k = (Component)Object.cloneMethod.Invoke(c, null);
            k.id = ++Object.lastId;
            k.gameObject = copy;
            k.awoken = false;
            if (k is Behaviour b)
                b.started = b.live = false;
            copy.components.Add(k);
            map[c] = k;
        }
        foreach (Transform child in s.children)
            Object.CopyTree(child.gameObject, map).transform.Attach(t);
        return copy;
    }

    // In a copy, references into the original hierarchy point at their copies; arrays and List<> are new ones.
    private static void Remap(Component c, Dictionary<Object, Object> map)
    {
        for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(Scene.Declared))
            {
                object v = f.GetValue(c);
                if (v is Array { Rank: 1 } || v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                {
                    var n = (IList)(v is Array a ? a.Clone() : Activator.CreateInstance(v.GetType(), v));
                    for (int i = 0; i < n.Count; i++)
                        n[i] = Object.Map(n[i], map);
                    f.SetValue(c, n);
                }
                else if (v is Object)
                {
                    f.SetValue(c, Object.Map(v, map));
                }
            }
        }
    }

    private static object Map(object value, Dictionary<Object, Object> map) => value is Object o && map.TryGetValue(o, out Object copy) ? copy : value;
}
