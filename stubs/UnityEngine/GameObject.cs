// Stand-in for Unity's UnityEngine.GameObject (written for this project; not Unity's code).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal bool sceneRoot;

    public GameObject() : this("New Game Object")
    {
    }

    public GameObject(string name) : this(name, true)
    {
    }

    internal GameObject(string name, bool inScene)
    {
        this.name = name;
        this.transform = new Transform(this);
        this.components.Add(this.transform);
        if (inScene)
            this.transform.Attach(null);
    }

    /// <summary>
    /// Unity's GameObject has no such method; in this stub it builds an object with inScene false,
    /// so its transform skips the Attach call that objects made through the public constructors
    /// get.
    /// </summary>
    public static GameObject CreatePrefab(string name) => new GameObject(name, false);
    public Transform transform { get; }
    public bool activeSelf { get; internal set; } = true;
    public bool activeInHierarchy => !this.destroyed && this.activeSelf && (this.transform.parent == null ? this.sceneRoot : this.transform.parent.gameObject.activeInHierarchy);
    public int layer { get; set; }

    public void SetActive(bool value)
    {
        if (this.activeSelf != value)
        {
            this.activeSelf = value;
            Scene.Refresh(this);
        }
    }

    public T AddComponent<T>() where T : Component => (T)this.AddComponent(typeof(T));

    public Component AddComponent(Type componentType)
    {
        var c = (Component)Activator.CreateInstance(componentType, true);
        c.gameObject = this;
        Scene.FillCollections(c);
        this.components.Add(c);
        Scene.Sync(c);
        return c;
    }

    public T GetComponent<T>() => this.components.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T>() => this.GetComponentsInChildren<T>().FirstOrDefault();

    // Self, then descendants depth-first, skipping those whose activeSelf is false.
    public T[] GetComponentsInChildren<T>()
    {
        return this.components.OfType<T>().Concat(this.transform.children.Where(t => t.gameObject.activeSelf).SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
    }

    public T GetComponentInParent<T>()
    {
        T found = this.GetComponent<T>();
        return found != null || this.transform.parent == null ? found : this.transform.parent.gameObject.GetComponentInParent<T>();
    }
}
