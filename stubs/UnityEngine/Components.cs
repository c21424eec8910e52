// Stand-in for Unity's UnityEngine.Component, Behaviour and their kin (written for this project; not Unity's code).
namespace UnityEngine;

public class Component : Object
{
    internal bool awoken;
    public GameObject gameObject { get; internal set; }
    public Transform transform => this.gameObject.transform;

    public override string name
    {
        get => this.gameObject.name;
        set => this.gameObject.name = value;
    }

    public T GetComponent<T>() => this.gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() => this.gameObject.GetComponentInChildren<T>();
    public T[] GetComponentsInChildren<T>() => this.gameObject.GetComponentsInChildren<T>();
    public T GetComponentInParent<T>() => this.gameObject.GetComponentInParent<T>();
}

public class Behaviour : Component
{
    private bool isEnabled = true;
    internal bool started, live;

    public bool enabled
    {
        get => this.isEnabled;
        set
        {
            this.isEnabled = value;
            if (this.awoken)
                Scene.Sync(this);
        }
    }
}

public class MonoBehaviour : Behaviour
{
}

public class Collider : Component
{
}

public class SphereCollider : Collider
{
    public Vector3 center { get; set; }
    public float radius { get; set; } = 0.5f;
}

public class Camera : Behaviour
{
}

public class MeshFilter : Component
{
    public Mesh mesh { get; set; }
}

public class Mesh : Object
{
    /// <summary>
    /// vertices returns the stored array itself, so edits to it change this mesh, unlike Unity,
    /// whose Mesh.vertices gives a copy.
    /// </summary>
    public Vector3[] vertices { get; set; }
    public Color[] colors { get; set; }
}

public class Material : Object
{
}
