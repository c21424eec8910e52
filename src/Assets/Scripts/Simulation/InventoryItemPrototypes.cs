/*
 * Builds one prototype per item id when the singleton is first used, named from the enum and with
 * a recipe cost of 1, and serves them by id. addItemTooltip appends labels named title, cost and
 * owned in that order, each only if its flag is set; the owned count comes from the live world
 * inventory.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UIElements;

public struct Recipe
{
    public int cost;
}

public class InventoryItemPrototype
{
    public string name;
    public Recipe recipe;
}

public class InventoryItemPrototypes
{
    public static readonly InventoryItemPrototypes instance = new InventoryItemPrototypes();

    private readonly Dictionary<InventoryItemPrototypeId, InventoryItemPrototype> prototypes = new Dictionary<InventoryItemPrototypeId, InventoryItemPrototype>();

    public InventoryItemPrototype this[InventoryItemPrototypeId id]
    {
        get
        {
            // Every enum value is filled in by the constructor, so any defined id is found.
            return this.prototypes[id];
        }
    }

    private InventoryItemPrototypes()
    {
        foreach (InventoryItemPrototypeId id in Enum.GetValues<InventoryItemPrototypeId>())
        {
            this.prototypes[id] = new InventoryItemPrototype { name = Utils.displayName(id), recipe = new Recipe { cost = 1 } };
        }
    }

    public void addItemTooltip(TooltipElement tooltip, InventoryItemPrototypeId id, bool showCost, bool showOwned, bool showName)
    {
        if (showName)
        {
            tooltip.Add(new Label { name = "title", text = this[id].name });
        }
        if (showCost)
        {
            // The cost is always priced in Obtainium, e.g. "Cost: 1 Obtainium".
            tooltip.Add(new Label { name = "cost", text = $"Cost: {this[id].recipe.cost} {this[InventoryItemPrototypeId.Obtainium].name}" });
        }
        if (showOwned)
        {
            tooltip.Add(new Label { name = "owned", text = "Owned: " + SystemHolder.instance.world.data.inventory.getCount(id) });
        }
    }
}
