/*
 * Base behaviour for hackable doors. The door counts as open once upgrade slot 0 is set. The
 * primary verb is disabled until the door's access-level research is unlocked, and until the
 * inventory holds the item assigned to upgrade slot 0 of the prototype, if there is one. Interact
 * queues an action that sets that slot. Each frame, the animation indicator follows the slot state
 * and the access indicator follows the research state.
 */
using UnityEngine;

public abstract class DoorBehaviour : PropBehaviour, IInteractable
{
    /// <summary>
    /// Follows upgrade slot 0, meaning whether the door has been opened.
    /// </summary>
    [SerializeField] public BaseIndicator doorAnimIndicator;
    /// <summary>
    /// This is optional. It shows whether the access research is unlocked, and every use checks it
    /// for null.
    /// </summary>
    [SerializeField] public BaseIndicator doorAccessPossibleIndicator;
    /// <summary>
    /// Indexed by the door's sectorIndex. An index beyond the array leaves the child materials
    /// unchanged.
    /// </summary>
    [SerializeField] public Material[] sectorMaterials;

    [SerializeField] public int _editorOnlySectorIndex;

    [SerializeField] public ResearchId _editorOnlyRequiredResearch = ResearchId.Base;

    protected DoorBehaviour(PropPrototypeId propPrototypeId) : base(propPrototypeId)
    {
    }

    /// <summary>
    /// The checks run in order and the first failure wins. Missing research reports "Insufficent
    /// access" before any item check. With no required item, the verb stays enabled.
    /// </summary>
    public unsafe void GetPrimaryVerb(out string text, out bool actionEnabled, out string errorMessage)
    {
        actionEnabled = true;
        text = "Hack";
        errorMessage = "";

        var world = SystemHolder.instance.world;
        if (!world.data.researchData.getUnlocked(this.propHandle.p->data.door.accessLevel))
        {
            actionEnabled = false;
            errorMessage = "Insufficent access";
            return;
        }
        // The required item is the item type of the prototype's first upgrade slot. None means no
        // item is needed.
        var upgradeItemId = PropPrototypes.instance[this.propHandle.p->prototypeId].upgradeSlots[0].itemType;
        var reqText = "";
        if (upgradeItemId != InventoryItemPrototypeId.None)
        {
            reqText = InventoryItemPrototypes.instance[upgradeItemId].name;
        }

        if (upgradeItemId != InventoryItemPrototypeId.None && world.data.inventory.getCount(upgradeItemId) == 0)
        {
            actionEnabled = false;
            errorMessage = "Requires 1x " + reqText;
            return;
        }
    }

    public unsafe void Interact(InteractionMode interactionMode)
    {
        // Interact only repeats the research gate before queuing the action.
        if (!SystemHolder.instance.world.data.researchData.getUnlocked(this.propHandle.p->data.door.accessLevel))
        {
            return;
        }

        // Index 0 is the same slot that IsInteractable, resetVisualisation and Update read as the
        // open state.
        SystemHolder.instance.inputActionManager.add(new SetPropUpgradeSlotData
        {
            prop = new PropNetworkIdentifier(this),
            index = 0,
            upgraded = true,
        });
    }

    public unsafe bool IsInteractable(InteractionMode interactionMode)
    {
        // A door stops being interactable once slot 0 is upgraded.
        return !this.propHandle.p->getUpgraded(0);
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public override unsafe void resetVisualisation(bool isNewlyCreated)
    {
        base.resetVisualisation(isNewlyCreated);
        // Both calls use the current slot state, so a door that is already open starts with its
        // indicator matching.
        doorAnimIndicator.Init(this.propHandle.p->getUpgraded(0));
        doorAnimIndicator.OverrideState(this.propHandle.p->getUpgraded(0));
        if (doorAccessPossibleIndicator != null)
        {
            doorAccessPossibleIndicator.Init(SystemHolder.instance.world.data.researchData.getUnlocked(this.propHandle.p->data.door.accessLevel));
            doorAccessPossibleIndicator.OverrideState(SystemHolder.instance.world.data.researchData.getUnlocked(this.propHandle.p->data.door.accessLevel));
        }

        // The material is applied to every DoorSectorMaterialChanger in the children, but only
        // when sectorIndex is below the array length.
        if (this.sectorMaterials.Length > this.propHandle.p->data.door.sectorIndex)
        {
            var sectorMaterialChangers = this.GetComponentsInChildren<DoorSectorMaterialChanger>();
            foreach (var sm in sectorMaterialChangers)
            {
                sm.SetMaterial(sectorMaterials[this.propHandle.p->data.door.sectorIndex]);
            }
        }
    }

    /// <summary>
    /// The indicators are polled every frame from the prop and research state.
    /// </summary>
    public override unsafe void Update()
    {
        doorAnimIndicator.SetState(this.propHandle.p->getUpgraded(0));
        if (doorAccessPossibleIndicator != null)
        {
            doorAccessPossibleIndicator.SetState(SystemHolder.instance.world.data.researchData.getUnlocked(this.propHandle.p->data.door.accessLevel));
        }
    }
}
