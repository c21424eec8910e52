/*
 * Multi-part collectable bound to the CollectableCarbine prop prototype.
 */
using UnityEngine;

public class CollectableCarbineBehaviour : MultiPartCollectable
{
    public CollectableCarbineBehaviour() : base(PropPrototypeId.CollectableCarbine)
    {
        
    }
}
