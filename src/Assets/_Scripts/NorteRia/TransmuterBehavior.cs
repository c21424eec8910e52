using UnityEngine;

/// <summary>
/// Makes a movable slot crafter that is built with the Fabricator prototype id and shows in the
/// pipe view.
/// </summary>
public class TransmuterBehavior : SlotCrafterBehavior, IAmMovable
{
    public TransmuterBehavior()
        : base(PropPrototypeId.Fabricator)
    {

    }

    public PropHandle GetHandle()
    {
        return this.propHandle;
    }

    public GameObject GetGameObject()
    {
        return this.gameObject;
    }

    public bool ProvidesInPipeView()
    {
        return true;
    }
}
