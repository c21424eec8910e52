/// <summary>
/// An interaction mode that needs only Base research; it keeps the shared look-and-use behaviour of
/// InteractionMode unchanged and adds its UI id and English name.
/// </summary>
public class ObjectPlacerInteraction : InteractionMode
{
    public bool cameFromSuperTool;
    public PropPrototypeId currentlyPlacing;

    public override ResearchId requiredResearch
    {
        get
        {
            return ResearchId.Base;
        }
    }

    public override string GetUIID()
    {
        return "objectplacer-mode";
    }

    public override string GetEnglishName()
    {
        return "Object placer mode";
    }
}
