/*
 * Collectable item behaviour bound to the CollectableHackSpike prop prototype.
 */
using UnityEngine;

public class CollectableHackSpikeBehavior : CollectableItemBehavior
{
    public CollectableHackSpikeBehavior() : base(PropPrototypeId.CollectableHackSpike)
    {
        
    }
}
