/*
 * Derives numbers from prop data for item makers, goal sinks and machine makers: the production
 * interval, each sink's effort, the total juice per second from satisfied sinks, and the seconds
 * until a machine maker fills. World.tick uses the interval and the juice rate; the seconds feed
 * time displays.
 */
using System;

public static unsafe class PropLogic
{
    // The rule of ConsolidatorBehaviour.updateTooltip
    public static int getTicksPerMake(Prop* itemMaker)
    {
        // Integer division runs first, then the 0.8 factor is truncated: 4 connections give 1800/4
        // = 450, then 360 ticks, and 288 once slot 0 is upgraded. connectionCount must be nonzero;
        // tickItemMaker calls this only after setting it to a nonzero count.
        int ticksPerMake = (int)(1800 / itemMaker->data.itemMaker.connectionCount * 0.8f);
        if (itemMaker->getUpgraded(0))
        {
            ticksPerMake = (int)(ticksPerMake * 0.8f);
        }
        return ticksPerMake;
    }

    // The rule of EndGoalSinkBehaviour.updateTooltip, in effort a second
    public static float getGoalSinkEffort(Prop* sink)
    {
        // Reads the first point of the first node; its fluid sets the value, e.g. Matter's 1000
        // gives effort 1, and both upgrades make it 4.
        ConnectionPoint* connectionPoint = sink->getNode(0).p->getConnectionPoint(0).p;
        float effort = Constants.goalSinkNodeValues[connectionPoint->staticItemType] / 1000;
        if (sink->getUpgraded(0))
        {
            effort *= 2;
        }
        if (sink->getUpgraded(1))
        {
            effort *= 2;
        }
        return effort;
    }

    public static float getGoalJuicePerSecond(World world)
    {
        float juice = 0;
        for (int i = 0; i < world.props.slabs.size; i++)
        {
            Prop* prop = world.props.slabs.get(i);
            // Only allocated sinks whose first node is satisfied count; World.tick refreshes
            // satisfaction each tick.
            if (prop->slabHeader.allocated && prop->prototypeId == PropPrototypeId.EndGoalSink && prop->getNode(0).p->satisfied)
            {
                juice += getGoalSinkEffort(prop);
            }
        }
        return juice;
    }

    public static ulong getSecondsUntilNextMachine(World world, Prop* machineMaker)
    {
        float juicePerSecond = getGoalJuicePerSecond(world);
        // With no juice the wait is unbounded, shown as "Never" by formatSecondsAsTime.
        if (juicePerSecond <= 0)
        {
            return ulong.MaxValue;
        }
        // Rounded up: with 20 stored and 1.5 a second, (60 - 20) / 1.5 = 26.67, giving 27.
        return (ulong)Math.Ceiling((Constants.machineMakerGoalJuiceNeeded - machineMaker->data.machineMaker.storedGoalJuice) / juicePerSecond);
    }
}
