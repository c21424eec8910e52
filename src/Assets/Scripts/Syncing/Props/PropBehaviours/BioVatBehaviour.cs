/*
 * Movable bio vat prop whose tooltip adds an active status and a fluid-only need, and which shows
 * in pipe view.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class BioVatBehaviour : PropBehaviour, IAmMovable, TooltipProvider
{
    public BioVatBehaviour() : base(PropPrototypeId.BioVat)
    {        
    }

    public PropHandle GetHandle()
    {
        return propHandle;
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public override TooltipElement createTooltip()
    {
        TooltipElement element = base.createTooltip();
        addActiveStatusTooltip(element);
        addFluidOnlyNeedTooltip(element, true);
        return element;
    }

    public override unsafe void updateTooltip(TooltipElement tooltip)
    {
        base.updateTooltip(tooltip);
        updateFluidOnlyNeedTooltip(tooltip);

        // Node 0 is read as the need node. Its satisfied flag drives both the status text and the
        // correctness styling of the "satisfied" element.
        Node* needNode = propHandle.p->getNode(0).p;
        tooltip.Q<StatusElement>("satisfied").status = needNode->satisfied ? "Active" : "Inactive";
        tooltip.Q<StatusElement>("satisfied").SetCorrectness(needNode->satisfied);
    }

    public bool ProvidesInPipeView()
    {
        return true;
    }
}
