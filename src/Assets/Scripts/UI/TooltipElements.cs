/*
 * TooltipElement is an empty container that PropBehaviour fills. StatusElement pairs a title label
 * with a status label, exposes their text as properties and marks itself with a correct or
 * incorrect style class.
 */
using UnityEngine.UIElements;

public class TooltipElement : VisualElement
{
}

// A titled status line, marked correct or not.
public class StatusElement : VisualElement
{
    private readonly Label titleLabel = new Label();
    private readonly Label statusLabel = new Label();

    public StatusElement()
    {
        this.Add(this.titleLabel);
        this.Add(this.statusLabel);
    }

    public string title
    {
        get { return this.titleLabel.text; }
        set { this.titleLabel.text = value; }
    }

    public string status
    {
        get { return this.statusLabel.text; }
        set { this.statusLabel.text = value; }
    }

    public void SetCorrectness(bool correct)
    {
        // Removing the opposite class first means that after any call exactly one of the two
        // remains; for example, true then false leaves only incorrect.
        this.RemoveFromClassList(correct ? "incorrect" : "correct");
        this.AddToClassList(correct ? "correct" : "incorrect");
    }
}
