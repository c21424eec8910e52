/// <summary>
/// Adds nothing to PropBehaviour; it only passes its prototype id to the base constructor.
/// </summary>
public class RefreshableLootBehavior : PropBehaviour
{
    public RefreshableLootBehavior(PropPrototypeId propPrototypeId) : base(propPrototypeId)
    {
    }
}
