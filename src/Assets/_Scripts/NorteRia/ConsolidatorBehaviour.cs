/*
 * Drives the visuals and tooltip of an item-making prop. Update runs only on a staggered subset of
 * ticks. It counts satisfied nodes for the working indicator and copies the stored and maximum
 * counts into the output slot. The tooltip uses the item maker's connection count, stored count
 * and next-make tick to estimate when the output fills. The labels it fills are created by name in
 * createTooltip.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class ConsolidatorBehaviour : PropBehaviour, IAmMovable, TooltipProvider
{
    /// <summary>
    /// Mirrors the item maker's stored and maximum counts each throttled Update.
    /// </summary>
    public StackOutputSlotContinuous outputSlot;
    /// <summary>
    /// This is optional. Update and resetVisualisation skip it when it is null.
    /// </summary>
    public BaseIndicator workingIndicator;

    public ConsolidatorBehaviour() : base(PropPrototypeId.Consolidator)
    {

    }

    public PropHandle GetHandle()
    {
        return this.propHandle;
    }

    public override unsafe void Update()
    {
        base.Update();

        // The work is spread across ticks by instance ID. An object whose ID gives remainder 5
        // modulo 12 refreshes only on ticks 5, 17, 29 and so on.
        var frameOffset = 12UL;
        if ((ulong)this.gameObject.GetInstanceID() % frameOffset != SystemHolder.instance.world.data.currentTick % frameOffset)
        {
            return;
        }

        // tryGet returns null when the handle no longer points to a Consolidator prop. In that
        // case nothing is refreshed.
        var p = SystemHolder.instance.world.tryGet(propHandle, PropPrototypeId.Consolidator);
        if (p == null)
        {
            return;
        }


        // The indicator counts nodes whose satisfied flag is set. It does not use the item maker's
        // connectionCount, which the tooltip shows.
        var connectedNodes = 0;
        for (var i = 0; i < p->nodeCount; ++i)
        {
            var node = SystemHolder.instance.world.get(p->getNode(i));
            if (node->satisfied)
            {
                connectedNodes++;
            }
        }

        outputSlot.SetAmount(p->data.itemMaker.storedCount);
        outputSlot.maxAmount = p->data.itemMaker.maxStored;
        // The indicator is on while at least one node is satisfied.
        if (workingIndicator != null)
        {
            workingIndicator.SetState(connectedNodes > 0);
        }
    }

    public override TooltipElement createTooltip()
    {
        var tooltipElement = base.createTooltip();
        // updateTooltip looks up these labels by the names count, stored, full and next, so the
        // names here must match.
        var countLabel = new Label(){name="count"};
        countLabel.AddToClassList("hudtext");
        tooltipElement.Add(countLabel);
        var storedLabel = new Label(){name="stored"};
        storedLabel.AddToClassList("hudtext");
        tooltipElement.Add(storedLabel);
        var fullLabel = new Label(){name="full"};
        fullLabel.AddToClassList("hudtext");
        var nextLabel = new Label(){name= "next"};
        nextLabel.AddToClassList("hudtext");
        tooltipElement.Add(fullLabel);
        tooltipElement.Add(nextLabel);
        return tooltipElement;
    }

    public override unsafe void updateTooltip(TooltipElement tooltip)
    {
        base.updateTooltip(tooltip);

        var world = SystemHolder.instance.world;
        var p = this.propHandle.p;
        var connectedCount = p->data.itemMaker.connectionCount;
        var capacityUsed = p->data.itemMaker.storedCount;
        var capacity = p->data.itemMaker.maxStored;
        // "Making" means there is free capacity and at least one connection. It controls whether
        // the next-item line is shown.
        var isMaking = capacityUsed < capacity && connectedCount > 0;

        tooltip.Q<Label>("count").text = $"Connected: {connectedCount} / {p->nodeCount}";
        tooltip.Q<Label>("stored").text = $"Stored: {p->data.itemMaker.storedCount} / {p->data.itemMaker.maxStored}";

        string fullText = "Time until full: Never";

        if (connectedCount > 0)
        {
            var capacityUntilFull = capacity - capacityUsed;
            // The gap to the next make, in ticks. It is cast to int, so a next-make tick that is
            // already in the past gives a negative number.
            var ticksUntilNextMake = (int)(p->data.itemMaker.nextMakeTick - world.data.currentTick);
            // The base interval is 1800 divided by the connection count, scaled by 0.8. For two
            // connections this is 1800 / 2 = 900, then 900 * 0.8 = 720 ticks.
            var ticksPerMake = (int)(1800 / connectedCount * 0.8f);
            // Upgrade slot 0 shortens the interval by another factor of 0.8. For example, 720
            // ticks becomes 576.
            if (p->getUpgraded(0))
            {
                ticksPerMake = (int)(ticksPerMake * 0.8f);
            }
            // The next item arrives after ticksUntilNextMake, and each remaining item takes a full
            // interval. With capacity 5, 2 stored, 100 ticks to go and 576 per make: 576 * 2 + 100
            // = 1252 ticks.
            var total = ticksPerMake * (capacityUntilFull - 1) + ticksUntilNextMake;
            // A full store shows "Output Full" instead of a time. Dividing by 60 turns ticks into
            // the seconds the formatter expects, so 1252 ticks becomes 20 seconds.
            fullText = (p->data.itemMaker.storedCount == p->data.itemMaker.maxStored) ? "Output Full" : "Time until full: " + Utils.formatSecondsAsTime((ulong)total / 60);
        }

        tooltip.Q<Label>("full").text = fullText;

        // The next-item label is hidden rather than removed, so it can return on a later update.
        tooltip.Q<Label>("next").style.display = isMaking ? DisplayStyle.Flex : DisplayStyle.None;
        if (!isMaking)
        {
            return;
        }
        tooltip.Q<Label>("next").text = "Time until next: " + Utils.formatSecondsAsTime((p->data.itemMaker.nextMakeTick - world.data.currentTick) / 60);
    }

    public override void resetVisualisation(bool isNewlyCreated)
    {
        base.resetVisualisation(isNewlyCreated);
        // The working indicator starts in the off state. The throttled Update then sets it from
        // the satisfied node count.
        if (this.workingIndicator != null)
        {
            this.workingIndicator.Init(false);
        }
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
