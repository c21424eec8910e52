/*
 * Defines the unmanaged records the world keeps in native memory: a Prop with its slab header,
 * transform, upgrade bits, nodes of connection points, and per-kind data overlaid in one union.
 * Handles are raw pointers; PropHandle adds the generation copied from the slab header, so a freed
 * and reused slot can be told apart. Each connection point points back to its prop and to the
 * point it is joined with.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public struct SlabHeader
{
    public bool allocated;
    public uint generation;
}

public unsafe struct PropHandle : IEquatable<PropHandle>
{
    public Prop* p;
    public uint generation;

    public bool Equals(PropHandle other)
    {
        // Two handles are equal only if they name the same slot at the same generation.
        return this.p == other.p && this.generation == other.generation;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine((IntPtr)this.p, this.generation);
    }
}

public unsafe struct NodeHandle
{
    public Node* p;
}

public unsafe struct ConnectionPointHandle
{
    public ConnectionPoint* p;
}

public unsafe struct ConnectionPair : IEquatable<ConnectionPair>
{
    /// <summary>
    /// A pair is ordered: (a, b) and (b, a) are different entries, which is why destroyProp removes
    /// both orders.
    /// </summary>
    public ConnectionPointHandle a;
    public ConnectionPointHandle b;

    public bool Equals(ConnectionPair other)
    {
        return this.a.p == other.a.p && this.b.p == other.b.p;
    }

    public override bool Equals(object obj)
    {
        return obj is ConnectionPair other && this.Equals(other);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine((IntPtr)this.a.p, (IntPtr)this.b.p);
    }
}

public unsafe struct ConnectionPoint
{
    public Prop* prop;
    /// <summary>
    /// Null while unconnected; World.connect sets both ends to each other.
    /// </summary>
    public ConnectionPoint* connectedTo;
    public PipeType pipeType;
    public FluidPrototypeId staticItemType;

    public Vector3 getPosition(World world)
    {
        // Every point reports its owning prop's position.
        return this.prop->position;
    }
}

public unsafe struct Node
{
    public bool satisfied;
    public int connectionPointCount;
    public ConnectionPoint* connectionPoints;

    public ConnectionPointHandle getConnectionPoint(int index)
    {
        // The index must be below connectionPointCount; the point is found by pointer arithmetic.
        return new ConnectionPointHandle { p = this.connectionPoints + index };
    }
}

public unsafe struct Prop
{
    /// <summary>
    /// Must stay the first field: Pool reads and writes the start of each item as a SlabHeader.
    /// </summary>
    public SlabHeader slabHeader;
    public PropPrototypeId prototypeId;
    public Vector3 position;
    public Vector3 eulerRotation;
    public int nodeCount;
    public Node* nodes;
    /// <summary>
    /// Bit i holds upgrade slot i, so at most 32 slots fit.
    /// </summary>
    public uint upgrades;
    public PropData data;

    public NodeHandle getNode(int index)
    {
        return new NodeHandle { p = this.nodes + index };
    }

    public bool getUpgraded(int index)
    {
        // E.g. upgrades 0b101 means slots 0 and 2 are upgraded.
        return (this.upgrades & (1u << index)) != 0;
    }

    public void setUpgraded(int index, bool upgraded)
    {
        // Sets or clears only that slot's bit, leaving the others untouched.
        this.upgrades = upgraded ? this.upgrades | (1u << index) : this.upgrades & ~(1u << index);
    }
}

// What a prop holds besides its nodes, by kind: one kind a prop.
[StructLayout(LayoutKind.Explicit)]
public struct PropData
{
    /// <summary>
    /// Every kind starts at offset 0, so writing one overwrites the others; read only the kind
    /// matching prototypeId, e.g. itemMaker for a Consolidator.
    /// </summary>
    [FieldOffset(0)] public JunkData junk;
    [FieldOffset(0)] public CollectableData collectable;
    [FieldOffset(0)] public PlatformData platform;
    [FieldOffset(0)] public DoorData door;
    [FieldOffset(0)] public ItemMakerData itemMaker;
    [FieldOffset(0)] public MachineMakerData machineMaker;
    [FieldOffset(0)] public MultiPartData multiPart;
}

public struct JunkData
{
    public InventoryItemPrototypeId givenItem;
    public InventoryItemPrototypeId neededItem;
    public int meshIndex;
}

public struct CollectableData
{
    public InventoryItemPrototypeId givenItem;
    public int amount;
}

public struct PlatformData
{
    public PropHandle next;
    public PropHandle previous;
}

public struct DoorData
{
    public ResearchId accessLevel;
    public int sectorIndex;
}

public struct ItemMakerData
{
    public int connectionCount;
    public int storedCount;
    public int maxStored;
    /// <summary>
    /// Zero means no make is scheduled; World.tickItemMaker uses it that way.
    /// </summary>
    public ulong nextMakeTick;
}

public struct MachineMakerData
{
    public float storedGoalJuice;
}

public struct MultiPartData
{
    /// <summary>
    /// Bit i is set once part i has been collected.
    /// </summary>
    public uint collected;

    public bool getCollected(int index)
    {
        return (this.collected & (1u << index)) != 0;
    }
}
