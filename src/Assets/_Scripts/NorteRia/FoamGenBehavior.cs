/*
 * Presents a pipe-network machine whose tooltip shows its fluid need and whether node 0 is
 * satisfied. The status element is created in createTooltip and refreshed by name in
 * updateTooltip.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class FoamGenBehavior : PropBehaviour, TooltipProvider
{
    public FoamGenBehavior() : base(PropPrototypeId.FoamGen)
    {

    }

    public override TooltipElement createTooltip()
    {
        var tt = base.createTooltip();
        addActiveStatusTooltip(tt);
        addFluidOnlyNeedTooltip(tt);
        return tt;
    }

    public override unsafe void updateTooltip(TooltipElement tooltip)
    {
        base.updateTooltip(tooltip);
        updateFluidOnlyNeedTooltip(tooltip);

        // The status reflects node 0 only.
        var node = this.propHandle.p->getNode(0).p;

        var statusEl = tooltip.Q<StatusElement>("satisfied");
        statusEl.status = node->satisfied ? "Active" : "Inactive";
        statusEl.SetCorrectness(node->satisfied);

    }

    public GameObject GetGameObject()
    {
        return this.gameObject;
    }

    public bool ProvidesInPipeView()
    {
        return true;
    }
}
