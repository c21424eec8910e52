/*
 * Refreshable loot behaviour bound to the CanisterRack prop prototype.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class CanisterRackBehavior : RefreshableLootBehavior
{
    public CanisterRackBehavior() : base(PropPrototypeId.CanisterRack)
    {
        
    }
}
