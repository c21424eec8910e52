/*
 * Default placement target: it returns the hit point unchanged, gives an up normal and checks
 * flags against the allowed types.
 */
using System;
using UnityEngine;

public class PlacementTargetProvider : MonoBehaviour
{
    [Flags]
    public enum PlacementTypes
    {
        None = 0,
        Pipes = 1 << 0,
        Buildings = 1 << 1,
    }
    public PlacementTypes AllowedPlacementTypes = PlacementTypes.None;
    private void Awake(){

    }

    public virtual Vector3 GetPlacementPosition(Vector3 hitPoint){
        return hitPoint;
    }

    public virtual Vector3 GetPlacementNormal(Vector3 hitPoint){
        return Vector3.up;
    }

    public bool CanNeededBePlacedHere(PlacementTypes needed) {
        // True when any needed flag is allowed. Needed Pipes|Buildings passes where only Pipes is
        // allowed, and None never passes.
        return (AllowedPlacementTypes & needed) != 0;
    }
}
