/*
 * Each behaviour is paired with one world prop through the prop syncer. On registration the syncer
 * stores the handle, fills myNodeBodies and then calls resetVisualisation(true). Update calls
 * updateVisualisation every frame. Subclasses override that method and the tooltip hooks, and the
 * protected helpers add tooltip rows that the update helper later finds again by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

// A prop of the world as it stands in the scene. Registers itself in the world in its Start.
public class PropBehaviour : MonoBehaviour
{
    public readonly PropPrototypeId PropPrototypeId;
    public PropHandle propHandle;
    public List<PlaceableNodeBody> myNodeBodies;
    public List<MonoBehaviour> parts;

    /// <summary>
    /// PropPrototypeId is readonly, so only this constructor sets it; register passes it to
    /// createProp to choose the prop's prototype.
    /// </summary>
    public PropBehaviour(PropPrototypeId propPrototypeId)
    {
        this.PropPrototypeId = propPrototypeId;
    }

    private void Start()
    {
        SystemHolder.instance.syncer.propSyncer.register(this);
    }

    public virtual void Update()
    {
        this.updateVisualisation();
    }

    public virtual void resetVisualisation(bool isNewlyCreated)
    {
    }

    public virtual void updateVisualisation()
    {
    }

    public virtual TooltipElement createTooltip()
    {
        TooltipElement tooltip = new TooltipElement();
        Label title = new Label { name = "title", text = PropPrototypes.instance[this.PropPrototypeId].name };
        title.AddToClassList("tooltiptitle");
        tooltip.Add(title);
        return tooltip;
    }

    public virtual void updateTooltip(TooltipElement tooltip)
    {
    }

    protected void addActiveStatusTooltip(TooltipElement tooltip)
    {
        tooltip.Add(new StatusElement { name = "satisfied", title = "Status:" });
    }

    protected void addFluidOnlyNeedTooltip(TooltipElement tooltip, bool withHeader = false)
    {
        if (withHeader)
        {
            Label header = new Label { text = "Needs:" };
            header.AddToClassList("tooltipsection");
            tooltip.Add(header);
        }
        tooltip.Add(new StatusElement { name = "need" });
    }

    // The fluid its node needs and whether it arrives
    protected unsafe void updateFluidOnlyNeedTooltip(TooltipElement tooltip)
    {
        // Needs propHandle set by register and a prop whose node 0 has a connection point 0. The
        // row named need must already have been added, since Q returns null when no element has
        // that name.
        Node* node = this.propHandle.p->getNode(0).p;
        StatusElement need = tooltip.Q<StatusElement>("need");
        need.title = Utils.displayName(node->getConnectionPoint(0).p->staticItemType) + ":";
        need.status = node->satisfied ? "Arriving" : "Not arriving";
        need.SetCorrectness(node->satisfied);
    }
}
