// Stand-in for Unity's UnityEngine.Transform (written for this project; not Unity's code).
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
    internal readonly List<Transform> children = new();

    internal Transform(GameObject owner)
    {
        this.gameObject = owner;
    }

    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Vector3 localScale { get; set; } = Vector3.one;
    /// <summary>
    /// The setter is private here; Unity's parent property can be set and then acts like SetParent
    /// with the world pose kept.
    /// </summary>
    public Transform parent { get; private set; }
    public int childCount => this.children.Count;

    public Vector3 position
    {
        get => this.parent == null ? this.localPosition : this.parent.TransformPoint(this.localPosition);
        set => this.localPosition = this.parent == null ? value : Transform.Divide(Transform.Inverse(this.parent.rotation) * (value - this.parent.position), this.parent.LossyScale);
    }

    public Quaternion rotation
    {
        get => this.parent == null ? this.localRotation : this.parent.rotation * this.localRotation;
        set => this.localRotation = this.parent == null ? value : Transform.Inverse(this.parent.rotation) * value;
    }

    public Vector3 eulerAngles
    {
        get => this.rotation.eulerAngles;
        set => this.rotation = Quaternion.Euler(value);
    }

    public Vector3 forward => this.rotation * Vector3.forward;
    internal Vector3 LossyScale => this.parent == null ? this.localScale : Vector3.Scale(this.parent.LossyScale, this.localScale);
    public Transform GetChild(int index) => this.children[index];
    /// <summary>
    /// Only direct children are matched, by exact name; Unity's Transform.Find also takes a
    /// slash-separated path to reach deeper descendants.
    /// </summary>
    public Transform Find(string name) => this.children.Find(child => child.gameObject.name == name);
    public Vector3 TransformPoint(Vector3 position) => this.position + this.rotation * Vector3.Scale(this.LossyScale, position);
    public void LookAt(Vector3 worldPosition) => this.rotation = Quaternion.LookRotation(worldPosition - this.position);
    public void SetParent(Transform parent) => this.SetParent(parent, true);

    public void SetParent(Transform parent, bool worldPositionStays)
    {
        if (parent == this.parent)
            return;
        Vector3 position = this.position, scale = this.LossyScale;
        Quaternion rotation = this.rotation;
        this.Detach();
        this.Attach(parent);
        if (worldPositionStays)
            this.SetWorldPose(position, rotation, scale);
        Scene.Refresh(this.gameObject);
    }

    internal void SetWorldPose(Vector3 position, Quaternion rotation, Vector3 scale)
    {
        this.position = position;
        this.rotation = rotation;
        this.localScale = this.parent == null ? scale : Transform.Divide(scale, this.parent.LossyScale);
    }

    internal void Attach(Transform parent)
    {
        this.parent = parent;
        if (parent != null)
            parent.children.Add(this);
        else
            Scene.roots.Add(this.gameObject);
        this.gameObject.sceneRoot = parent == null;
    }

    internal void Detach()
    {
        if (this.parent != null)
            this.parent.children.Remove(this);
        else
            Scene.roots.Remove(this.gameObject);
        this.parent = null;
        this.gameObject.sceneRoot = false;
    }

    private static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
    private static Quaternion Inverse(Quaternion q) => new Quaternion { x = -q.x, y = -q.y, z = -q.z, w = q.w };
}
