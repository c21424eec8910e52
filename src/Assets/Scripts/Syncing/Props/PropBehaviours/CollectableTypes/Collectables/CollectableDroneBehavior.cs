/*
 * Multi-part collectable bound to the CollectableDrone prop prototype.
 */
using UnityEngine;

public class CollectableDroneBehavior : MultiPartCollectable
{
    public CollectableDroneBehavior() : base(PropPrototypeId.CollectableDrone)
    {
        
    }
}
