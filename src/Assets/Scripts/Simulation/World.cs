/*
 * Holds the simulation in native memory. Props live in a fixed-capacity pool whose slots are
 * reused and versioned by generation; each prop owns separately allocated arrays of nodes and
 * connection points, and connections are kept both as mutual pointers and as directed pairs in a
 * set. createProp sizes nodes from the prototype, connect links two points, destroyProp unlinks
 * and frees, and tick advances time: it recomputes node satisfaction, runs consolidator
 * production, then adds goal juice to machine makers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

// Fixed native memory, never moved, so that pointers into it stay valid. Each item starts with a SlabHeader.
public unsafe class Slabs<T> where T : unmanaged
{
    /// <summary>
    /// Count of slots ever handed out; slots below it may be freed again, so readers check
    /// slabHeader.allocated.
    /// </summary>
    public int size;
    private readonly T* items;
    private readonly int capacity;

    public Slabs(int capacity)
    {
        this.capacity = capacity;
        // Zeroed, so each unused slot starts unallocated at generation 0.
        this.items = (T*)NativeMemory.AllocZeroed((nuint)(capacity * sizeof(T)));
    }

    public T* get(int index)
    {
        return this.items + index;
    }

    public T* grow()
    {
        // Throws once capacity is reached; Pool reuses freed slots before asking for new ones.
        SUtil.ReleaseAssert(this.size < this.capacity, "Out of slabs");
        return this.get(this.size++);
    }
}

public unsafe class Pool<T> where T : unmanaged
{
    public readonly Slabs<T> slabs;
    /// <summary>
    /// Last freed is reused first.
    /// </summary>
    private readonly Stack<IntPtr> freed = new Stack<IntPtr>();

    public Pool(int capacity)
    {
        this.slabs = new Slabs<T>(capacity);
    }

    public T* alloc()
    {
        T* item = this.freed.Count > 0 ? (T*)this.freed.Pop() : this.slabs.grow();
        // The generation is kept across reuse while everything else is zeroed: a slot freed at
        // generation 0 is bumped to 1, so old handles holding 0 fail tryGet.
        SlabHeader header = *(SlabHeader*)item;
        *item = default;
        *(SlabHeader*)item = new SlabHeader { allocated = true, generation = header.generation };
        return item;
    }

    public void free(T* item)
    {
        SlabHeader* header = (SlabHeader*)item;
        header->allocated = false;
        // Bumping the generation invalidates every handle taken before the free.
        header->generation++;
        this.freed.Push((IntPtr)item);
    }
}

public class WorldData
{
    public ulong currentTick;
    public readonly Inventory inventory = new Inventory();
    public readonly ResearchData researchData = new ResearchData();
}

public class Inventory
{
    private readonly Dictionary<InventoryItemPrototypeId, int> counts = new Dictionary<InventoryItemPrototypeId, int>();

    public int getCount(InventoryItemPrototypeId id)
    {
        // An item never added counts as 0.
        return this.counts.GetValueOrDefault(id);
    }

    public void add(InventoryItemPrototypeId id, int amount)
    {
        this.counts[id] = this.getCount(id) + amount;
    }

    public bool tryTake(InventoryItemPrototypeId id, int amount)
    {
        // Fails without changing anything; taking exactly what is owned is allowed, e.g. 1 of 1
        // leaves 0.
        if (this.getCount(id) < amount)
        {
            return false;
        }
        this.counts[id] -= amount;
        return true;
    }
}

public class ResearchData
{
    public bool getUnlocked(ResearchId id)
    {
        // Only Base counts as unlocked.
        return id == ResearchId.Base;
    }
}

public unsafe class World
{
    public readonly WorldData data = new WorldData();
    public readonly HashSet<ConnectionPair> directedConnections = new HashSet<ConnectionPair>();
    /// <summary>
    /// At most 1024 props can exist at once.
    /// </summary>
    public readonly Pool<Prop> props = new Pool<Prop>(1024);

    public PropHandle createProp(PropPrototypeId prototypeId, Vector3 position, Vector3 eulerRotation)
    {
        PropPrototype prototype = PropPrototypes.instance[prototypeId];
        Prop* prop = this.props.alloc();
        prop->prototypeId = prototypeId;
        prop->position = position;
        prop->eulerRotation = eulerRotation;
        prop->nodeCount = prototype.nodes.Length;
        // The nodes array is sized from the prototype and is zero-length for kinds without nodes.
        prop->nodes = (Node*)NativeMemory.AllocZeroed((nuint)(prop->nodeCount * sizeof(Node)));
        for (int i = 0; i < prop->nodeCount; i++)
        {
            Node* node = prop->nodes + i;
            node->connectionPointCount = prototype.nodes[i];
            node->connectionPoints = (ConnectionPoint*)NativeMemory.AllocZeroed((nuint)(node->connectionPointCount * sizeof(ConnectionPoint)));
            for (int j = 0; j < node->connectionPointCount; j++)
            {
                // Each point points back to its prop, which getPosition and other readers rely on.
                node->connectionPoints[j].prop = prop;
            }
        }
        if (prototypeId == PropPrototypeId.Consolidator)
        {
            // Only consolidators get a storage limit; other kinds keep zeroed data.
            prop->data.itemMaker.maxStored = prototype.maxStored;
        }
        // The handle carries the slot's current generation, which tryGet later compares.
        return new PropHandle { p = prop, generation = prop->slabHeader.generation };
    }

    public void destroyProp(PropHandle handle)
    {
        Prop* prop = handle.p;
        for (int i = 0; i < prop->nodeCount; i++)
        {
            Node* node = prop->nodes + i;
            for (int j = 0; j < node->connectionPointCount; j++)
            {
                ConnectionPoint* point = node->connectionPoints + j;
                ConnectionPoint* other = point->connectedTo;
                if (other != null)
                {
                    // Both orders are removed, because connect stores only one direction.
                    this.directedConnections.Remove(new ConnectionPair { a = new ConnectionPointHandle { p = point }, b = new ConnectionPointHandle { p = other } });
                    this.directedConnections.Remove(new ConnectionPair { a = new ConnectionPointHandle { p = other }, b = new ConnectionPointHandle { p = point } });
                    // The surviving partner is unlinked so it no longer points into memory freed
                    // just below.
                    other->connectedTo = null;
                }
            }
            NativeMemory.Free(node->connectionPoints);
        }
        NativeMemory.Free(prop->nodes);
        prop->nodes = null;
        prop->nodeCount = 0;
        // Freeing through the pool bumps the generation, so existing handles to this prop stop
        // resolving.
        this.props.free(prop);
    }

    public void connect(ConnectionPointHandle a, ConnectionPointHandle b)
    {
        // The link is mutual, but the set gets only the (a, b) order.
        a.p->connectedTo = b.p;
        b.p->connectedTo = a.p;
        this.directedConnections.Add(new ConnectionPair { a = a, b = b });
    }

    public Prop* tryGet(PropHandle handle, PropPrototypeId prototypeId)
    {
        Prop* prop = handle.p;
        // Resolves only if the slot is live, the generation matches and the kind matches.
        if (prop == null || !prop->slabHeader.allocated || prop->slabHeader.generation != handle.generation || prop->prototypeId != prototypeId)
        {
            return null;
        }
        return prop;
    }

    public Node* get(NodeHandle handle)
    {
        return handle.p;
    }

    public ConnectionPoint* get(ConnectionPointHandle handle)
    {
        return handle.p;
    }

    public ConnectionPoint* tryGet(ConnectionPoint* connectedTo)
    {
        return connectedTo;
    }

    public void tick()
    {
        // Incremented first, so the first tick is 1 and any scheduled make tick is above zero,
        // leaving zero free to mean unscheduled.
        ulong tick = ++this.data.currentTick;
        for (int i = 0; i < this.props.slabs.size; i++)
        {
            Prop* prop = this.props.slabs.get(i);
            if (!prop->slabHeader.allocated)
            {
                continue;
            }
            int satisfiedNodes = 0;
            for (int n = 0; n < prop->nodeCount; n++)
            {
                Node* node = prop->nodes + n;
                // A node without points is never satisfied; otherwise all of its points must be
                // connected.
                node->satisfied = node->connectionPointCount > 0;
                for (int j = 0; j < node->connectionPointCount; j++)
                {
                    node->satisfied &= node->connectionPoints[j].connectedTo != null;
                }
                satisfiedNodes += node->satisfied ? 1 : 0;
            }
            if (prop->prototypeId == PropPrototypeId.Consolidator)
            {
                this.tickItemMaker(prop, satisfiedNodes, tick);
            }
        }

        // Computed after the satisfaction pass, so it uses this tick's sink states; dividing by 60
        // turns per second into per tick.
        float goalJuicePerTick = PropLogic.getGoalJuicePerSecond(this) / 60;
        for (int i = 0; i < this.props.slabs.size; i++)
        {
            Prop* prop = this.props.slabs.get(i);
            if (prop->slabHeader.allocated && prop->prototypeId == PropPrototypeId.MachineMaker)
            {
                // Capped at 60: one unupgraded Matter sink adds 1/60 each tick, filling an empty
                // maker in 3600 ticks.
                prop->data.machineMaker.storedGoalJuice = Math.Min(Constants.machineMakerGoalJuiceNeeded, prop->data.machineMaker.storedGoalJuice + goalJuicePerTick);
            }
        }
    }

    private void tickItemMaker(Prop* prop, int satisfiedNodes, ulong tick)
    {
        ItemMakerData* maker = &prop->data.itemMaker;
        maker->connectionCount = satisfiedNodes;
        // No connections or full storage cancels any scheduled make.
        if (satisfiedNodes == 0 || maker->storedCount >= maker->maxStored)
        {
            maker->nextMakeTick = 0;
        }
        else if (maker->nextMakeTick == 0)
        {
            // Schedules the next make from the current interval; the interval is not recomputed
            // while waiting, even if connections change.
            maker->nextMakeTick = tick + (ulong)PropLogic.getTicksPerMake(prop);
        }
        else if (tick >= maker->nextMakeTick)
        {
            maker->storedCount++;
            // After making one, the next make is scheduled only if room remains; otherwise
            // scheduling stops until an item is removed.
            maker->nextMakeTick = maker->storedCount < maker->maxStored ? tick + (ulong)PropLogic.getTicksPerMake(prop) : 0;
        }
    }
}
