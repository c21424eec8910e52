/*
 * Binds the collectable behaviour to the plasma-cell prop prototype.
 */
using UnityEngine;

public class CollectablePlasmaCellBehavior : CollectableItemBehavior
{
    public CollectablePlasmaCellBehavior()
        : base(PropPrototypeId.CollectablePlasmaCell)
    {
    }
}
