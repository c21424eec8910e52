/*
 * Base placeable component holding a display name, a placed flag and the placement type it sits
 * on.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaceableObject : MonoBehaviour
{
    public string placeableName = "default object";
    public bool isPlaced = false;

    public PlacementTargetProvider.PlacementTypes placedOn;

    private List<PlaceableObject> currentlyCollidingWith;
}
