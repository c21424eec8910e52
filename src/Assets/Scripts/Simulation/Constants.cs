/*
 * Game-wide tuning values and small helpers: pipe radius by pipe type, goal value by fluid, the
 * goal juice a machine maker needs, time formatting, display names built from enum ids, and an
 * assertion that throws.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public static class Constants
{
    public static readonly Dictionary<PipeType, float> pipeTypeRadii = new Dictionary<PipeType, float> { { PipeType.Normal, 0.25f } };
    public static readonly Dictionary<FluidPrototypeId, float> goalSinkNodeValues = new Dictionary<FluidPrototypeId, float> { { FluidPrototypeId.Matter, 1000f } };
    public const float machineMakerGoalJuiceNeeded = 60f;
}

public static class Utils
{
    public static string formatSecondsAsTime(ulong seconds)
    {
        // ulong.MaxValue, which getSecondsUntilNextMachine returns when nothing produces, reads
        // "Never"; otherwise minutes and zero-padded seconds, e.g. 125 gives "2:05".
        return seconds == ulong.MaxValue ? "Never" : $"{seconds / 60}:{seconds % 60:00}";
    }

    // "GreenSlate" -> "Green Slate"
    public static string displayName(Enum id)
    {
        // A space goes only where a lowercase letter meets an uppercase one, so consecutive
        // capitals or digits get none.
        return Regex.Replace(id.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
    }
}

public static class SUtil
{
    public static void ReleaseAssert(bool condition, string message)
    {
        if (!condition)
        {
            // Throws whenever the condition is false, in every build.
            throw new Exception("Assertion failed: " + message);
        }
    }
}
