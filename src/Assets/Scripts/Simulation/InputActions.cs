/*
 * Defers world changes caused by player interactions. Each action struct names its target prop by
 * handle plus prototype id; the manager queues actions, and apply runs them in order against the
 * world, then empties the queue. Each action resolves its prop again when applied and does nothing
 * if the prop was destroyed, its slot reused, or it is of another kind.
 */
using System.Collections.Generic;

// What the player's interactions change: queued, then applied to the world at the next frame.
public interface IInputActionData
{
    void apply(World world);
}

public class InputActionManager
{
    private readonly List<IInputActionData> queued = new List<IInputActionData>();

    public void add(IInputActionData data)
    {
        this.queued.Add(data);
    }

    public void apply(World world)
    {
        // Applied in queue order, so a later action sees earlier effects; two collects of one prop
        // give its items once, because the second finds the prop gone.
        foreach (IInputActionData data in this.queued)
        {
            data.apply(world);
        }
        this.queued.Clear();
    }
}

public unsafe struct PropNetworkIdentifier
{
    public PropHandle handle;
    public PropPrototypeId prototypeId;

    /// <summary>
    /// Captures the behaviour's current handle, generation included, together with its prototype
    /// id.
    /// </summary>
    public PropNetworkIdentifier(PropBehaviour behaviour)
    {
        this.handle = behaviour.propHandle;
        this.prototypeId = behaviour.PropPrototypeId;
    }

    public Prop* tryGet(World world)
    {
        // Null when the handle is stale or the kind differs, per World.tryGet.
        return world.tryGet(this.handle, this.prototypeId);
    }
}

public unsafe struct CollectCollectableData : IInputActionData
{
    public PropNetworkIdentifier prop;

    public void apply(World world)
    {
        Prop* p = this.prop.tryGet(world);
        if (p == null)
        {
            return;
        }
        // Gives the collectable's whole amount of its item, then removes the prop.
        world.data.inventory.add(p->data.collectable.givenItem, p->data.collectable.amount);
        world.destroyProp(this.prop.handle);
    }
}

public unsafe struct DisintegrateData : IInputActionData
{
    public PropNetworkIdentifier prop;

    public void apply(World world)
    {
        Prop* p = this.prop.tryGet(world);
        if (p == null)
        {
            return;
        }
        // The cost is asked of the scene object that stands for this handle, with no mode passed.
        IDisintegrate disintegrate = (IDisintegrate)SystemHolder.instance.syncer.propSyncer.tryGet(this.prop.handle);
        InventoryItemPrototypeId cost = disintegrate.GetCost(null);
        // A None cost takes nothing; otherwise one item is taken, and if the player lacks it the
        // prop stays.
        if (cost != InventoryItemPrototypeId.None && !world.data.inventory.tryTake(cost, 1))
        {
            return;
        }
        // Only junk props give an item back, and only after the cost has been paid.
        if (p->prototypeId == PropPrototypeId.JunkObject && p->data.junk.givenItem != InventoryItemPrototypeId.None)
        {
            world.data.inventory.add(p->data.junk.givenItem, 1);
        }
        world.destroyProp(this.prop.handle);
    }
}

public unsafe struct SetPropUpgradeSlotData : IInputActionData
{
    public PropNetworkIdentifier prop;
    public int index;
    public bool upgraded;

    public void apply(World world)
    {
        Prop* p = this.prop.tryGet(world);
        // Nothing happens if the slot is already in the requested state, so a repeat request is
        // not charged twice.
        if (p == null || p->getUpgraded(this.index) == this.upgraded)
        {
            return;
        }
        InventoryItemPrototypeId item = PropPrototypes.instance[p->prototypeId].upgradeSlots[this.index].itemType;
        // Only upgrading costs the slot's item; a slot whose item type is None upgrades for free,
        // and downgrading returns nothing.
        if (this.upgraded && item != InventoryItemPrototypeId.None && !world.data.inventory.tryTake(item, 1))
        {
            return;
        }
        p->setUpgraded(this.index, this.upgraded);
    }
}

public unsafe struct CollectPartData : IInputActionData
{
    public PropNetworkIdentifier prop;
    public int partIndex;

    public void apply(World world)
    {
        Prop* p = this.prop.tryGet(world);
        if (p != null)
        {
            // Sets one bit per part, e.g. partIndex 3 sets bit value 8; collecting the same part
            // again changes nothing.
            p->data.multiPart.collected |= 1u << this.partIndex;
        }
    }
}
