/*
 * Keeps a map from world prop handles to scene behaviours. register creates the world prop at the
 * object's position and angles, copies inspector values into the prop by behaviour type, records
 * the pair and binds child node bodies to the prop's nodes. sync, run each frame through Syncer,
 * destroys every behaviour whose prop the world no longer returns and drops it from the map.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Joins the scene's prop behaviours to their props in the world.
public unsafe class PropSyncer
{
    private readonly World world;
    private readonly Dictionary<PropHandle, PropBehaviour> liveObjects = new Dictionary<PropHandle, PropBehaviour>();

    public PropSyncer(World world)
    {
        this.world = world;
    }

    /// <summary>
    /// Gives null for a handle that register never stored or that sync has already removed.
    /// </summary>
    public PropBehaviour tryGet(PropHandle handle)
    {
        this.liveObjects.TryGetValue(handle, out PropBehaviour behaviour);
        return behaviour;
    }

    public void register(PropBehaviour behaviour)
    {
        PropHandle handle = this.world.createProp(behaviour.PropPrototypeId, behaviour.transform.position, behaviour.transform.eulerAngles);
        behaviour.propHandle = handle;
        copyEditorValues(behaviour, handle.p);
        this.liveObjects[handle] = behaviour;

        // Take caps the bodies at the prop's node count, and bodies pair with nodes by index in
        // GetComponentsInChildren order. For example, 3 bodies and nodeCount 2 bind bodies 0 and 1
        // only.
        behaviour.myNodeBodies = behaviour.GetComponentsInChildren<PlaceableNodeBody>().Take(handle.p->nodeCount).ToList();
        for (int i = 0; i < behaviour.myNodeBodies.Count; i++)
        {
            behaviour.myNodeBodies[i].node = handle.p->getNode(i);
            behaviour.myNodeBodies[i].myConnectionPointBodies = behaviour.myNodeBodies[i].GetComponentsInChildren<ConnectionPointBody>().ToList();
        }
        behaviour.resetVisualisation(true);
    }

    private static void copyEditorValues(PropBehaviour behaviour, Prop* prop)
    {
        switch (behaviour)
        {
            // A behaviour that matches none of these cases leaves the prop's data as createProp
            // made it.
            case CollectableItemBehavior collectable:
                prop->data.collectable = new CollectableData { givenItem = collectable.editorOnly_givenItem, amount = collectable.editorOnly_amount };
                break;
            case JunkObjectBehavior junk:
                prop->data.junk = new JunkData { givenItem = junk.editorOnly_givenItem, neededItem = junk.editorOnly_neededItem, meshIndex = junk.editorOnly_meshIndex };
                break;
            case BrokenPipeBehaviour brokenPipe:
                prop->data.junk.meshIndex = brokenPipe.meshIndex;
                break;
            case DoorBehaviour door:
                prop->data.door = new DoorData { accessLevel = door._editorOnlyRequiredResearch, sectorIndex = door._editorOnlySectorIndex };
                break;
            case EndGoalSinkBehaviour sink:
                prop->getNode(0).p->getConnectionPoint(0).p->staticItemType = sink.editorOnly_startingInput;
                break;
            case MultiSourceBehaviour multiSource:
                prop->setUpgraded(0, multiSource.editorOnly_firstSourceActive);
                break;
        }
    }

    // A behaviour whose prop is gone from the world goes too
    public void sync()
    {
        // Handles are collected into a list first, because removing from the dictionary while
        // enumerating it would throw.
        List<PropHandle> gone = this.liveObjects.Where(entry => this.world.tryGet(entry.Key, entry.Value.PropPrototypeId) == null).Select(entry => entry.Key).ToList();
        foreach (PropHandle handle in gone)
        {
            Object.Destroy(this.liveObjects[handle].gameObject);
            this.liveObjects.Remove(handle);
        }
    }
}
