// Stand-in for Unity's UnityEngine.UIElements (written for this project; not Unity's code).
using System.Collections.Generic;

namespace UnityEngine.UIElements;

public enum DisplayStyle { Flex, None }

/// <summary>
/// Unity's IStyle is an interface whose members are StyleEnum and StyleLength values; here it is a
/// class with plain fields, so display and marginLeft take raw values.
/// </summary>
public class IStyle
{
    public DisplayStyle display = DisplayStyle.Flex;
    public float marginLeft;
}

public class VisualElement
{
    private readonly List<VisualElement> children = new();
    private readonly List<string> classes = new();
    public string name { get; set; }
    public VisualElement parent { get; private set; }
    public IStyle style { get; } = new IStyle();

    public void Add(VisualElement child)
    {
        child.parent?.Remove(child);
        child.parent = this;
        this.children.Add(child);
    }

    public void Remove(VisualElement child)
    {
        if (this.children.Remove(child))
            child.parent = null;
    }

    public IEnumerable<VisualElement> Children() => this.children;

    public T Q<T>(string name = null) where T : VisualElement
    {
        if (this is T match && (name == null || this.name == name))
            return match;
        foreach (VisualElement child in this.children)
        {
            T found = child.Q<T>(name);
            if (found != null)
                return found;
        }
        return null;
    }

    public void AddToClassList(string className)
    {
        if (!this.classes.Contains(className))
            this.classes.Add(className);
    }

    public void RemoveFromClassList(string className) => this.classes.Remove(className);
    public bool ClassListContains(string className) => this.classes.Contains(className);
}

public class Label : VisualElement
{
    public string text { get; set; }
}

public class UIDocument : MonoBehaviour
{
    public VisualElement rootVisualElement { get; } = new VisualElement();
}
