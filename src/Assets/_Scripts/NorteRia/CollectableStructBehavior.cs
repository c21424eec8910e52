/*
 * Binds the collectable behaviour to the struct prop prototype.
 */
using UnityEngine;

public class CollectableStructBehavior : CollectableItemBehavior
{
    public CollectableStructBehavior()
        : base(PropPrototypeId.CollectableStruct)
    {
    }
}
