/*
 * Movable cauldron prop whose tooltip adds an active status and a fluid-only need, and which
 * appears in pipe view.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class CauldronBehaviour : PropBehaviour, IAmMovable, TooltipProvider
{
    public CauldronBehaviour() : base(PropPrototypeId.Cauldron)
    {        
    }

    public PropHandle GetHandle()
    {
        return propHandle;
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

        // The first node is treated as the need node. Its satisfied flag sets both the
        // "Active"/"Inactive" text and the correctness styling.
        Node* needNode = propHandle.p->getNode(0).p;
        tooltip.Q<StatusElement>("satisfied").status = needNode->satisfied ? "Active" : "Inactive";
        tooltip.Q<StatusElement>("satisfied").SetCorrectness(needNode->satisfied);
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public bool ProvidesInPipeView()
    {
        return true;
    }
}
