/*
 * Snaps a hit point to the nearest point on the segment from start to end.
 */
using UnityEngine;

public class PlacementOnLineProvider : PlacementTargetProvider
{
    public Transform start;
    public Transform end;

    public override Vector3 GetPlacementPosition(Vector3 hitPoint){
        Vector3 directionAndMagnitude = end.position - start.position;
        // Projection parameter. With start (0,0,0), end (10,0,0) and hit (4,3,0), this gives
        // 40/100 = 0.4, which yields (4,0,0). Clamping keeps results between the two ends.
        float percentPosition = Vector3.Dot(hitPoint - start.position, directionAndMagnitude) / Vector3.Dot(directionAndMagnitude, directionAndMagnitude);
        percentPosition = Mathf.Clamp01(percentPosition);
        return start.position + directionAndMagnitude * percentPosition;
    }

}
