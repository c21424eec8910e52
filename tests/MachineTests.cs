/*
 * Machines placed before the player, with Tab pressed once, after which the HUD gives the
 * looked-at machine's tooltip. Each test connects a machine to a matter source and checks the
 * tooltip, the machine's output or its readiness after a number of frames.
 */
using UnityEngine;
using Xunit;
using static Game;

public unsafe class MachineTests
{
    /// <summary>
    /// The source stands off to the side at x, so the machine at x 0 stays the one looked at; the
    /// extra frame registers it before connect reads its handle.
    /// </summary>
    private static MatterSourceBehaviour source(float x)
    {
        MatterSourceBehaviour source = node(place<MatterSourceBehaviour>(1, x));
        frames();
        return source;
    }

    [Fact]
    public void LookedAtMachineShowsItsTooltipActiveOnceConnected()
    {
        start();
        BioVatBehaviour bioVat = node(place<BioVatBehaviour>());
        frames(1, KeyCode.Tab);
        Assert.Equal("Bio Vat | Status: | Inactive | Needs: | Matter: | Not arriving", hud);
        connect(bioVat, source(5));
        frames();
        Assert.Equal("Bio Vat | Status: | Active | Needs: | Matter: | Arriving", hud);
        // Looking straight up leaves no prop in view, so the HUD text is empty.
        turn(Vector3.up);
        frames();
        Assert.Equal("", hud);
    }

    [Fact]
    public void GoalSinkEffortDoublesWithEachUpgrade()
    {
        start();
        EndGoalSinkBehaviour sink = node(place<EndGoalSinkBehaviour>());
        frames(1, KeyCode.Tab);
        Assert.EndsWith("Produces: | Would contribute 1 effort", hud);
        for (int i = 0; i < 2; i++)
        {
            // Two upgrade slots set through input actions take the effort from 1 to 4, doubling
            // once for each.
            SystemHolder.instance.inputActionManager.add(new SetPropUpgradeSlotData { prop = new PropNetworkIdentifier(sink), index = i, upgraded = true });
        }
        connect(sink, source(5));
        frames(2);
        Assert.EndsWith("Produces: | Contributing 4 effort", hud);
    }

    [Fact]
    public void ConsolidatorMakesItemsUntilFull()
    {
        start();
        ConsolidatorBehaviour consolidator = place<ConsolidatorBehaviour>();
        consolidator.outputSlot = child(consolidator, "Slot").AddComponent<StackOutputSlotContinuous>();
        consolidator.workingIndicator = child(consolidator, "Working").AddComponent<BaseIndicator>();
        frames(1, KeyCode.Tab);
        Assert.Equal("Consolidator | Connected: 0 / 4 | Stored: 0 / 10 | Time until full: Never", hud);
        connect(consolidator, source(5));
        // After 1453 frames one item is stored, 23 seconds remain to the next and 3:35 until all
        // ten are in.
        frames(1453);
        Assert.Equal("Consolidator | Connected: 1 / 4 | Stored: 1 / 10 | Time until full: 3:35 | Time until next: 0:23", hud);
        Assert.Equal((1, 10), (consolidator.outputSlot.amount, consolidator.outputSlot.maxAmount));
        Assert.True(consolidator.workingIndicator.state);
        // Setting the stored count straight to the maximum of 10 skips the wait and switches the
        // tooltip to Output Full.
        p(consolidator)->data.itemMaker.storedCount = 10;
        frames();
        Assert.Equal("Consolidator | Connected: 1 / 4 | Stored: 10 / 10 | Output Full", hud);
    }

    [Fact]
    public void MachineMakerIsReadyOnceSinksFillIt()
    {
        start();
        place<MachineMakerBehaviour>();
        frames(1, KeyCode.Tab);
        Assert.Equal("Machine Maker | Status: | Ready in Never", hud);
        // The sink at x 5 and its source at x 7 stay out of view, so the Machine Maker at x 0 is
        // still the looked-at prop.
        EndGoalSinkBehaviour sink = node(place<EndGoalSinkBehaviour>(1, 5));
        connect(sink, source(7));
        frames();
        Assert.Equal("Machine Maker | Status: | Ready in 1:00", hud);
        // 3600 frames take the countdown shown as 1:00 to Ready to Make.
        frames(3600);
        Assert.Equal("Machine Maker | Status: | Ready to Make", hud);
    }
}
