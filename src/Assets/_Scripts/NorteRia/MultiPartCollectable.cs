/*
 * Handles props made of separately collectable parts. Each part reports whether it can be
 * collected through its error message, where an empty string means allowed. Collecting queues one
 * action for each index the part reports. updateVisualisation hides parts whose index the prop
 * data marks as collected.
 */
using System.Linq;
using UnityEngine;

public class MultiPartCollectable : PropBehaviour
{
    public MultiPartCollectable(PropPrototypeId id) : base(id) { }

    public override void resetVisualisation(bool isNewlyCreated)
    {
        base.resetVisualisation(isNewlyCreated);
        // Only children in parts that are CollectablePart are initialised; any other parts are
        // skipped.
        foreach (var p in parts.OfType<CollectablePart>())
        {
            p.Init();
        }
    }

    public string CanCollectPart(CollectablePart part)
    {
        return part.ErrorMessage();
    }

    public void CollectPart(CollectablePart part)
    {
        // An empty error message means the part can be collected. Any other message means nothing
        // is queued.
        if (CanCollectPart(part) == "")
        {
            // One part can stand for several indexes, so one CollectPartData action is queued per
            // index.
            var indexes = part.GetCollectedIndexes();
            Debug.Log("Collecting parts " + string.Join(",", indexes));
            foreach (var i in indexes)
            {
                SystemHolder.instance.inputActionManager.add(new CollectPartData { prop = new PropNetworkIdentifier(this), partIndex = i });
            }
        }
    }

    public override void updateVisualisation()
    {
        base.updateVisualisation();

        unsafe
        {
            foreach (var p in this.parts.OfType<CollectablePart>())
            {
                // The part is hidden only while it is still active, so each collected part is
                // deactivated once.
                if (p.gameObject.activeSelf && this.propHandle.p->data.multiPart.getCollected(p.partIndex))
                {
                    p.gameObject.SetActive(false);
                }
            }
        }
    }
}
