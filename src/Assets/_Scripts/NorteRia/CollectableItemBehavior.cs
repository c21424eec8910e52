/*
 * Makes a world prop that the player can pick up. The verb text and the tooltip both read the item
 * to grant from the prop's live collectable data. Interacting does not touch the inventory: it
 * queues a collect action that names this prop. Subclasses only pick the prop prototype id.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class CollectableItemBehavior : PropBehaviour, IInteractable, TooltipProvider
{
	/// <summary>
	/// FormerlySerializedAs keeps scene and prefab values that were saved under the older field
	/// name when the field is renamed.
	/// </summary>
	[FormerlySerializedAs("givenItem")]
	public InventoryItemPrototypeId editorOnly_givenItem = InventoryItemPrototypeId.GreenSlate;
	[FormerlySerializedAs("amount")]
	public int editorOnly_amount = 1;

	public CollectableItemBehavior(PropPrototypeId propPrototypeId) : base(propPrototypeId)
	{
	}

	public unsafe void GetPrimaryVerb(out string text, out bool actionEnabled, out string errorMessage)
	{
		// The item comes from the simulated prop data, not from the serialized editor field, so
		// the label follows the current world state.
		var itemType = this.propHandle.p->data.collectable.givenItem;
		text = "Take " + InventoryItemPrototypes.instance[itemType].name;
		actionEnabled = true;
		errorMessage = "";
	}

	public void Interact(InteractionMode interactionMode)
	{
		// The pickup goes through the input action manager, so inventory changes happen when that
		// action is processed.
		SystemHolder.instance.inputActionManager.add(new CollectCollectableData{prop = new PropNetworkIdentifier(this)});
	}

	public bool IsInteractable(InteractionMode interactionMode)
	{
		return true;
	}

    public GameObject GetGameObject()
    {
        return gameObject;
    }

	/// <summary>
	/// The tooltip is built from the same collectable item id that GetPrimaryVerb uses.
	/// </summary>
	public override unsafe TooltipElement createTooltip()
	{
		TooltipElement tooltipElement = new();
		var p = propHandle.p;

		InventoryItemPrototypes.instance.addItemTooltip(tooltipElement, p->data.collectable.givenItem, false, false, true);

		return tooltipElement;
	}

}
