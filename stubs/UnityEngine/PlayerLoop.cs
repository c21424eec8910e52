// Stand-in for Unity's player loop and scene (written for this project; not Unity's code).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

namespace UnityEngine;

// Stand-in only: the host runs frames with it.
public static class PlayerLoop
{
    public static void RunFrame()
    {
        for (List<Behaviour> due; (due = PlayerLoop.Live(x => !x.started)).Count > 0;)
        {
            foreach (Behaviour b in due.Where(x => !x.started && PlayerLoop.IsLive(x)))
            {
                b.started = true;
                Scene.Send(b, "Start");
            }
        }
        // Only Start and Update are sent; Unity's loop also sends FixedUpdate and LateUpdate,
        // which this loop does not send.
        foreach (Behaviour b in PlayerLoop.Live(x => x.started).Where(PlayerLoop.IsLive))
            Scene.Send(b, "Update");
        foreach (Camera camera in PlayerLoop.Live(x => x is Camera).Cast<Camera>())
        {
            RenderPipelineManager.BeginCamera(camera);
            camera.GetUniversalAdditionalCameraData().scriptableRenderer.Render(camera);
        }
        Input.keysDown.Clear();
    }

    public static void ResetScene()
    {
        foreach (GameObject root in Scene.roots.ToArray())
            Object.Destroy(root);
        Input.keysDown.Clear();
    }

    private static bool IsLive(Behaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
    private static List<Behaviour> Live(Func<Behaviour, bool> filter) => Scene.Walk().SelectMany(go => go.components.OfType<Behaviour>()).Where(b => PlayerLoop.IsLive(b) && filter(b)).ToList();
}

internal static class Scene
{
    internal const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal static readonly List<GameObject> roots = new();
    private static readonly Dictionary<(Type, string), MethodInfo> messages = new();

    internal static List<GameObject> Walk(List<GameObject> found = null, List<Transform> level = null)
    {
        found ??= new();
        foreach (Transform t in level ?? Scene.roots.ConvertAll(root => root.transform))
        {
            found.Add(t.gameObject);
            Scene.Walk(found, t.children);
        }
        return found;
    }

    // The activation pass: depth-first, Awake (once) then OnEnable, or OnDisable for what stopped being live.
    internal static void Refresh(GameObject go)
    {
        foreach (Component c in go.components.ToArray())
            Scene.Sync(c);
        foreach (Transform child in go.transform.children.ToArray())
            Scene.Refresh(child.gameObject);
    }

    internal static void Sync(Component c)
    {
        if (!c.awoken && !c.destroyed && c.gameObject.activeInHierarchy)
        {
            c.awoken = true;
            Scene.Send(c, "Awake");
        }
        if (c is Behaviour b && b.live != (b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy))
        {
            b.live = !b.live;
            Scene.Send(b, b.live ? "OnEnable" : "OnDisable");
        }
    }

    // The first parameterless declaration up from the most derived type.
    internal static void Send(Component c, string message)
    {
        if (!Scene.messages.TryGetValue((c.GetType(), message), out MethodInfo method))
        {
            for (Type t = c.GetType(); t != null && method == null; t = t.BaseType)
                method = t.GetMethod(message, Scene.Declared, null, Type.EmptyTypes, null);
            Scene.messages[(c.GetType(), message)] = method;
        }
        // An exception thrown by a message is rethrown to the caller with its original stack,
        // which stops the rest of the frame; Unity instead logs an exception from a script message
        // and goes on with the other scripts.
        try
        {
            method?.Invoke(c, null);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }

    // As Unity's serializer leaves them: null serialized arrays and List<> become empty.
    internal static void FillCollections(Component c)
    {
        for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(Scene.Declared))
            {
                Type ft = f.FieldType;
                bool list = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && (ft.IsArray || list) && f.GetValue(c) == null)
                    f.SetValue(c, list ? Activator.CreateInstance(ft) : Array.CreateInstance(ft.GetElementType(), 0));
            }
        }
    }

    internal static void MarkDestroyed(GameObject go)
    {
        go.destroyed = true;
        go.components.ForEach(c => c.destroyed = true);
        go.transform.children.ForEach(child => Scene.MarkDestroyed(child.gameObject));
    }
}
