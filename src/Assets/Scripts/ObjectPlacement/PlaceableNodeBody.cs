/*
 * Placeable object linked to a node handle; getNode returns that handle's raw pointer.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaceableNodeBody : PlaceableObject
{
    public List<ConnectionPointBody> myConnectionPointBodies;
    public NodeHandle node;

    public unsafe Node* getNode()
    {
        return this.node.p;
    }
}
