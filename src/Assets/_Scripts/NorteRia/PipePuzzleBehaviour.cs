using UnityEngine;

/// <summary>
/// Mirrors node 0's satisfied flag onto every indicator under a given transform. resetVisualisation
/// collects the indicators and initialises them. updateVisualisation reuses that cached array, so a
/// reset must come before the first update.
/// </summary>
public class PipePuzzleBehaviour : PropBehaviour
{
    public Transform indicatorTransform;
    BaseIndicator[] indicators;

    public PipePuzzleBehaviour() : base(PropPrototypeId.PipePuzzle)
    {

    }

    public override void resetVisualisation(bool isNewlyCreated)
    {
        base.resetVisualisation(isNewlyCreated);
        // The indicators are gathered again on every reset, so indicators added under the
        // transform are picked up then.
        this.indicators = this.indicatorTransform.GetComponentsInChildren<BaseIndicator>();
        foreach (var ind in this.indicators)
        {
            unsafe
            {
                ind.Init(this.myNodeBodies[0].getNode()->satisfied);
            }
        }
    }

    public override void updateVisualisation()
    {
        base.updateVisualisation();

        foreach (var ind in this.indicators)
        {
            unsafe
            {
                // Every indicator shows the same state, taken from node 0.
                ind.SetState(this.myNodeBodies[0].getNode()->satisfied);
            }
        }
    }
}
