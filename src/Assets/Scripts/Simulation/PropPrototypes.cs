/*
 * Builds the static description of every prop kind once. Each kind first gets a display name and
 * defaults (cost 1, no upgrade slots, unit bounds, no nodes); listed kinds are then given node
 * layouts, upgrade slots and a storage limit. World.createProp reads nodes and maxStored from
 * here, SetPropUpgradeSlotData reads the slot item types, and the tooltip helper writes title,
 * cost and tech labels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

public struct UpgradeSlot
{
    public InventoryItemPrototypeId itemType;
}

public class PropPrototype
{
    public string name;
    public int craftCost = 1;
    /// <summary>
    /// A slot left at the default item type None upgrades for free.
    /// </summary>
    public UpgradeSlot[] upgradeSlots = new UpgradeSlot[0];
    public Vector3 bounds = Vector3.one;
    // No art here: props are drawn as boxes of their bounds
    public Mesh wireframeComplexMesh;
    public Mesh wireframeTriangleMesh;
    // The connection points of each node
    public int[] nodes = new int[0];
    public int maxStored;
}

public class PropPrototypes
{
    public static readonly PropPrototypes instance = new PropPrototypes();

    private readonly Dictionary<PropPrototypeId, PropPrototype> prototypes = new Dictionary<PropPrototypeId, PropPrototype>();

    public PropPrototype this[PropPrototypeId id]
    {
        get
        {
            return this.prototypes[id];
        }
    }

    private PropPrototypes()
    {
        foreach (PropPrototypeId id in Enum.GetValues<PropPrototypeId>())
        {
            this.prototypes[id] = new PropPrototype { name = Utils.displayName(id) };
        }
        foreach (PropPrototypeId id in new[] { PropPrototypeId.BioVat, PropPrototypeId.Cauldron, PropPrototypeId.Congealer, PropPrototypeId.Loom, PropPrototypeId.NanitePress, PropPrototypeId.FoamGen, PropPrototypeId.EndGoalSink })
        {
            // One node with one point: it is satisfied once that point is connected.
            this[id].nodes = new[] { 1 };
        }
        foreach (PropPrototypeId id in new[] { PropPrototypeId.IntermediatePipeSphere, PropPrototypeId.PipePassThrough, PropPrototypeId.PipePuzzle })
        {
            // One node with two points: both must be connected for it to be satisfied.
            this[id].nodes = new[] { 2 };
        }
        foreach (PropPrototypeId id in new[] { PropPrototypeId.DoorHatch, PropPrototypeId.DoorMaint, PropPrototypeId.DoorSingleGlass })
        {
            // One slot with item type None, so these doors upgrade for free.
            this[id].upgradeSlots = new UpgradeSlot[1];
        }
        // Each upgrade of these two door kinds takes one HackSpike or one OverrideModule.
        this[PropPrototypeId.DoorSingleItem].upgradeSlots = new[] { new UpgradeSlot { itemType = InventoryItemPrototypeId.HackSpike } };
        this[PropPrototypeId.DoorGarageItem].upgradeSlots = new[] { new UpgradeSlot { itemType = InventoryItemPrototypeId.OverrideModule } };
        // Two free slots; PropLogic doubles the sink's effort for each one upgraded.
        this[PropPrototypeId.EndGoalSink].upgradeSlots = new UpgradeSlot[2];
        this[PropPrototypeId.MatterSource].nodes = new[] { 3 };
        this[PropPrototypeId.MatterSource].upgradeSlots = new UpgradeSlot[3];
        // Each connected node adds to the consolidator's connection count, e.g. 2 connected give
        // 1800/2 = 900, then 720 ticks per item.
        this[PropPrototypeId.Consolidator].nodes = new[] { 1, 1, 1, 1 };
        this[PropPrototypeId.Consolidator].upgradeSlots = new UpgradeSlot[1];
        // World.createProp copies this limit into the consolidator's data.
        this[PropPrototypeId.Consolidator].maxStored = 10;
    }

    public static void AddPropTooltipWithCostAndTech(TooltipElement tooltip, PropPrototypeId id, ResearchId research, int craftCost)
    {
        tooltip.Add(new Label { name = "title", text = instance[id].name });
        // Uses the craftCost passed in, not the prototype's, e.g. "Cost: 1 Obtainium"; the tech
        // label reads e.g. "Requires: Sector Access".
        tooltip.Add(new Label { name = "cost", text = $"Cost: {craftCost} {InventoryItemPrototypes.instance[InventoryItemPrototypeId.Obtainium].name}" });
        tooltip.Add(new Label { name = "tech", text = "Requires: " + Utils.displayName(research) });
    }
}
