/*
 * Presents a movable pipe-network sink whose tooltip shows its fluid need, whether it is active
 * and how much effort it contributes. The effort comes from a table indexed by the static item
 * type of node 0's first connection point. It is scaled by 1/1000 and doubled for each upgraded
 * slot among slots 0 and 1.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UIElements;

public class EndGoalSinkBehaviour : PropBehaviour, IAmMovable, TooltipProvider
{
    /// <summary>
    /// FormerlySerializedAs keeps values that were saved under the old field name.
    /// </summary>
    [FormerlySerializedAs("startingInput")]
    public FluidPrototypeId editorOnly_startingInput = FluidPrototypeId.Matter;

    public EndGoalSinkBehaviour() : base(PropPrototypeId.EndGoalSink)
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

        var contributingLabel = new Label() { text = "Produces:" };
		contributingLabel.AddToClassList("hudtext");
		contributingLabel.AddToClassList("tooltipsection");
		tt.Add(contributingLabel);

		// updateTooltip finds this label by the name "outputcount"; the text here is only the
		// initial value.
		var outputsLabel = new Label() { name = "outputcount", text = "Contributing 0 effort" };
		outputsLabel.AddToClassList("hudtext");
		outputsLabel.style.marginLeft = 5;
		tt.Add(outputsLabel);
        return tt;
	}

    public override unsafe void updateTooltip(TooltipElement tooltip)
    {
		base.updateTooltip(tooltip);
		updateFluidOnlyNeedTooltip(tooltip);

		var p = this.propHandle.p;
		var node = p->getNode(0).p;
        // Only the first connection point of node 0 decides the effort value.
        var connectionPoint = node->getConnectionPoint(0).p;
        tooltip.Q<StatusElement>("satisfied").status = node->satisfied ? "Active" : "Inactive";
        tooltip.Q<StatusElement>("satisfied").SetCorrectness(node->satisfied);
        // The table value is divided by 1000. A table value of 4000 gives 4.
        float effort = Constants.goalSinkNodeValues[connectionPoint->staticItemType] / 1000;
        // Each of the two upgrade slots doubles the effort on its own. With both set, 4 becomes
        // 16.
        if (p->getUpgraded(0))
        {
            effort *= 2;
        }
        if (p->getUpgraded(1))
        {
            effort *= 2;
        }

		// The same figure is shown either way; only the wording changes, depending on whether node
		// 0 is satisfied.
		tooltip.Q<Label>("outputcount").text = node->satisfied ? $"Contributing {effort} effort" : $"Would contribute {effort} effort";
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
