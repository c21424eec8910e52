/*
 * Makes a junk prop that the player can disintegrate, optionally at the cost of an item. The cost
 * and the mesh choice are read from the prop's junk data. Disintegration is queued as an action
 * rather than applied here.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class JunkObjectBehavior : PropBehaviour, IDisintegrate
{
    [FormerlySerializedAs("givenItem")]
    public InventoryItemPrototypeId editorOnly_givenItem;
    [FormerlySerializedAs("neededItem")]
    public InventoryItemPrototypeId editorOnly_neededItem = InventoryItemPrototypeId.None;
    /// <summary>
    /// resetVisualisation indexes this array with the meshIndex stored in the prop data.
    /// </summary>
    public Mesh[] meshes;
    [FormerlySerializedAs("meshIndex")]
    public int editorOnly_meshIndex = 0;

    public JunkObjectBehavior() : base(PropPrototypeId.JunkObject)
    {
    }

    public void Disintegrate(InteractionMode interactionMode)
    {
        // This only queues the request. CanBeDisintegrated is a separate check.
        SystemHolder.instance.inputActionManager.add(new DisintegrateData{prop = new PropNetworkIdentifier(this)});
    }

    public unsafe bool CanBeDisintegrated(InteractionMode interactionMode)
    {
        var requiredItem = this.propHandle.p->data.junk.neededItem;
        // An item of None means it is free. Otherwise at least one of the needed item must be in
        // the inventory.
        return requiredItem == InventoryItemPrototypeId.None || SystemHolder.instance.world.data.inventory.getCount(requiredItem) > 0;
    }

    public unsafe InventoryItemPrototypeId GetCost(InteractionMode interactionMode)
    {
        // Returns None when no item is needed.
        return this.propHandle.p->data.junk.neededItem;
    }

    public GameObject GetGameObject()
    {
        return this.gameObject;
    }

    public override unsafe void resetVisualisation(bool isNewlyCreated)
    {
        base.resetVisualisation(isNewlyCreated);
        var meshIndex = this.propHandle.p->data.junk.meshIndex;
        // The mesh is chosen from the prop data's meshIndex, not from the editor field.
        this.GetComponent<MeshFilter>().mesh = this.meshes[meshIndex];
    }
}
