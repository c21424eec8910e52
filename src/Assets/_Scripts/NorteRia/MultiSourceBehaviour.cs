/*
 * Presents a pipe-network source with several connection points, each shown only while its
 * matching upgrade slot is set. The tooltip shows the fluid need and whether node 0 is satisfied.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class MultiSourceBehaviour : PropBehaviour, TooltipProvider
{
	/// <summary>
	/// This is an editor-side serialized flag.
	/// </summary>
	public bool editorOnly_firstSourceActive;
	
    public MultiSourceBehaviour(PropPrototypeId id) : base(id)
    {

    }

    public override void updateVisualisation()
    {
        base.updateVisualisation();
        unsafe
        {
            // The connection point bodies of node 0 are matched to upgrade slots by position, so
            // connection point body i follows upgrade slot i.
            var cpIndicatorBodies = myNodeBodies[0].myConnectionPointBodies;
            for (var i = 0; i < cpIndicatorBodies.Count; ++i)
            {
                var upgraded = this.propHandle.p->getUpgraded(i);
                // The parent object is toggled, not the body itself, so the whole indicator for
                // that connection point appears or disappears.
                cpIndicatorBodies[i].transform.parent.gameObject.SetActive(upgraded);
            }
        }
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
