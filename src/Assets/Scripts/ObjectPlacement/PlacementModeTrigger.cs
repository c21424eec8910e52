/*
 * In-world trigger that starts placing one prop prototype. Each frame, Update derives a state from
 * the research unlock and from the Obtainium count compared with the prototype's craft cost.
 * SetState then shows the matching locked, can't-afford or available object. Interacting hands the
 * prototype to the ObjectPlacerInteraction and jumps the mode selector straight to that mode.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class PlacementModeTrigger : MonoBehaviour, IInteractable, TooltipProvider
{
    public PropPrototypeId whatToPlace;
    public GameObject availableObject;
    public GameObject lockedObject;
    public GameObject cantAffordGameObject;

    public ResearchId enablingResearch = ResearchId.Base;

    // State is:
    // 0 - locked
    // 1 - cant afford
    // 2 - available
    public int lastState;

    private void OnEnable()
    {
        // -1 matches none of the three states, so all indicator objects start hidden until the
        // first Update sets a real state.
        SetState(-1, true);
    }

    public void GetPrimaryVerb(out string text, out bool actionEnabled, out string errorMessage)
    {
        text = "Start Placing";
        WorldData worldData = SystemHolder.instance.world.data;
        // The action depends on research alone; affordability is not checked here.
        actionEnabled = worldData.researchData.getUnlocked(enablingResearch);
        errorMessage = "";
    }

    public void Interact(InteractionMode interactionMode)
    {
        ObjectPlacerInteraction objectPlacerInteraction = GameObject.FindObjectOfType<ObjectPlacerInteraction>();
        objectPlacerInteraction.cameFromSuperTool = true;
        objectPlacerInteraction.currentlyPlacing = whatToPlace;
        GameObject.FindObjectOfType<InteractionModeSelector>().SkipToMode(objectPlacerInteraction);
    }

    public bool IsInteractable(InteractionMode interactionMode)
    {
        WorldData worldData = SystemHolder.instance.world.data;
        return worldData.researchData.getUnlocked(enablingResearch);
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    private void Update()
    {
        World world = SystemHolder.instance.world;
        InventoryItemPrototypeId costItem = InventoryItemPrototypeId.Obtainium;
        int cost = PropPrototypes.instance[whatToPlace].craftCost;

        int newState;
        // Being locked outranks cost. For example, with 3 Obtainium and a craftCost of 5, a
        // researched trigger goes to state 1 and an unresearched one to state 0.
        if (!world.data.researchData.getUnlocked(enablingResearch))
        {
            newState = 0;
        }
        else if (world.data.inventory.getCount(costItem) < cost)
        {
            newState = 1;
        }
        else
        {
            newState = 2;
        }
        SetState(newState);
    }

    private void SetState(int newState, bool force = false)
    {
        // Indicator activity is refreshed on every call, not only when the state changes.
        if (newState != lastState || force)
        {
            lastState = newState;
        }

        // Each indicator is optional, and a null one is skipped.
        if(availableObject != null)
        {
            availableObject.SetActive(newState == 2);
        }
        if (cantAffordGameObject != null)
        {
            cantAffordGameObject.SetActive(newState == 1);
        }
        if (lockedObject != null)
        {
            lockedObject.SetActive(newState == 0);
        }
    }

    public TooltipElement createTooltip()
    {
        TooltipElement result = new TooltipElement();
        PropPrototypes.AddPropTooltipWithCostAndTech(result, whatToPlace, enablingResearch, PropPrototypes.instance[whatToPlace].craftCost);
        return result;
    }

    public void updateTooltip(TooltipElement tooltip)
    {
    }
}
