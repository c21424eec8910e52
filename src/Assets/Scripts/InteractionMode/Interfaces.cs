/*
 * Contracts the interaction modes look for on a hit collider: IInteractable offers a use verb,
 * IDisintegrate offers removal at an item cost, and tooltip and movable contracts sit alongside.
 * Three of them expose their GameObject.
 */
using UnityEngine;

public interface IInteractable
{
    void GetPrimaryVerb(out string text, out bool actionEnabled, out string errorMessage);
    void Interact(InteractionMode interactionMode);
    bool IsInteractable(InteractionMode interactionMode);
    GameObject GetGameObject();
}

public interface IDisintegrate
{
    void Disintegrate(InteractionMode interactionMode);
    bool CanBeDisintegrated(InteractionMode interactionMode);
    InventoryItemPrototypeId GetCost(InteractionMode interactionMode);
    GameObject GetGameObject();
}

public interface TooltipProvider
{
    TooltipElement createTooltip();
    void updateTooltip(TooltipElement tooltip);
}

public interface IAmMovable
{
    PropHandle GetHandle();
    GameObject GetGameObject();
    bool ProvidesInPipeView();
}
