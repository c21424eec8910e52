/*
 * Init finds the owning MultiPartCollectable up the hierarchy and must run before ErrorMessage or
 * Interact, which both read owner. ErrorMessage checks the owner's prop data for requiredPart.
 * GetPrimaryVerb turns that message into an enabled or disabled action, and Interact hands this
 * part to the owner.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// A part of a MultiPartCollectable. Collecting it takes the parts under it too; a requiredPart must go first.
public class CollectablePart : MonoBehaviour, IInteractable
{
    public int partIndex;
    public CollectablePart requiredPart;

    private MultiPartCollectable owner;

    public void Init()
    {
        this.owner = this.GetComponentInParent<MultiPartCollectable>();
    }

    public unsafe string ErrorMessage()
    {
        if (this.requiredPart != null && !this.owner.propHandle.p->data.multiPart.getCollected(this.requiredPart.partIndex))
        {
            return "Collect " + this.requiredPart.name + " first";
        }
        return "";
    }

    /// <summary>
    /// Includes this part's own index, because GetComponentsInChildren also returns the component
    /// on the object itself.
    /// </summary>
    public IEnumerable<int> GetCollectedIndexes()
    {
        return this.GetComponentsInChildren<CollectablePart>().Select(part => part.partIndex);
    }

    public void GetPrimaryVerb(out string text, out bool actionEnabled, out string errorMessage)
    {
        text = "Collect " + this.name;
        errorMessage = this.ErrorMessage();
        // An empty message is the only signal that the action is allowed.
        actionEnabled = errorMessage == "";
    }

    public void Interact(InteractionMode interactionMode)
    {
        this.owner.CollectPart(this);
    }

    public bool IsInteractable(InteractionMode interactionMode)
    {
        return true;
    }

    public GameObject GetGameObject()
    {
        return this.gameObject;
    }
}
