using UnityEngine;
using UnityEngine.UIElements;

public class CongealerBehaviour : PropBehaviour, IAmMovable, TooltipProvider
{
    public CongealerBehaviour() : base(PropPrototypeId.Congealer)
    {

    }

    public PropHandle GetHandle()
    {
        return this.propHandle;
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

        var node = this.propHandle.p->getNode(0).p;

        var satusEl = tooltip.Q<StatusElement>("satisfied");
        satusEl.status = node->satisfied ? "Active" : "Inactive";
        satusEl.SetCorrectness(node->satisfied);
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
