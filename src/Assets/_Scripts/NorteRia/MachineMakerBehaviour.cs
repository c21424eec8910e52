/*
 * Drives the visuals and tooltip of a machine that builds up stored goal juice. Update refreshes
 * the visuals on a staggered subset of ticks while the prop still resolves as a MachineMaker. The
 * tooltip shows "Ready to Make" when the stored amount equals the needed constant; otherwise it
 * shows a countdown from PropLogic.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class MachineMakerBehaviour : PropBehaviour, TooltipProvider
{
    private InventoryItemPrototype lastRecipeSeen;

    /// <summary>
    /// These are serialized for the scene or prefab.
    /// </summary>
    [SerializeField] public RecipeSelector[] recipeButtons;

    public MachineMakerBehaviour()
        : base(PropPrototypeId.MachineMaker)
    {
    }

    public override unsafe void Update()
    {
        // Each instance refreshes on one tick out of every 12, chosen by instance ID modulo 12.
        var frameOffset = 12UL;
        if ((ulong)this.gameObject.GetInstanceID() % frameOffset != SystemHolder.instance.world.data.currentTick % frameOffset)
        {
            return;
        }

        var p = SystemHolder.instance.world.tryGet(this.propHandle, PropPrototypeId.MachineMaker);
        if (p == null)
        {
            return;
        }

        this.updateVisualisation();
    }

    public PropHandle GetHandle()
    {
        return this.propHandle;
    }

    public override TooltipElement createTooltip()
    {
        var tooltipElement = base.createTooltip();

        // updateTooltip looks up this element by the name "charge".
        var batteryStat = new StatusElement
        {
            name = "charge",
            title = "Status:",
        };
        tooltipElement.Add(batteryStat);

        return tooltipElement;
    }

    public override unsafe void updateTooltip(TooltipElement tooltip)
    {
        base.updateTooltip(tooltip);

        var p = SystemHolder.instance.world.tryGet(this.propHandle, PropPrototypeId.MachineMaker);
        if (p == null)
        {
            return;
        }

        // Readiness needs an exact match with the needed amount. Any other stored value shows the
        // countdown.
        if (p->data.machineMaker.storedGoalJuice == Constants.machineMakerGoalJuiceNeeded)
        {
            tooltip.Q<StatusElement>("charge").status = "Ready to Make";
            // The "correct" class is added or removed so the styling follows the ready state.
            tooltip.Q<StatusElement>("charge").AddToClassList("correct");
        }
        else
        {
            tooltip.Q<StatusElement>("charge").status = "Ready in " + Utils.formatSecondsAsTime(PropLogic.getSecondsUntilNextMachine(SystemHolder.instance.world, p));
            tooltip.Q<StatusElement>("charge").RemoveFromClassList("correct");
        }
    }
}
