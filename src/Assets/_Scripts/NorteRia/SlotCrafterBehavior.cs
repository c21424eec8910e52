/// <summary>
/// Adds nothing to PropBehaviour beyond passing its prototype id to the base constructor.
/// </summary>
public class SlotCrafterBehavior : PropBehaviour
{
    public SlotCrafterBehavior(PropPrototypeId propPrototypeId) : base(propPrototypeId)
    {
    }
}
