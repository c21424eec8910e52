/*
 * Gives every player tool a shared look-and-use loop. ActivateMode finds the HUD and its
 * "interaction" label, adding the label if missing; each Update then casts a ray from the player's
 * child camera, writes what the hit collider offers into that label, and acts on it when E goes
 * down. DeactivateMode blanks and drops the label, which also stops Update's work, so a mode only
 * runs between activation and deactivation.
 */
using UnityEngine;
using UnityEngine.UIElements;

// A tool of the player's. While active it looks along the player's camera: the HUD shows what the thing
// looked at offers, and the use key does it.
public abstract class InteractionMode : MonoBehaviour
{
    public PlayerHudController gameHud;
    public float interactDistance = 5f;

    private Label interactionLabel;

    public abstract ResearchId requiredResearch { get; }

    public abstract string GetUIID();

    public abstract string GetEnglishName();

    public virtual void ActivateMode()
    {
        this.gameHud = FindFirstObjectByType<PlayerHudController>();
        // Looking the label up by name lets every mode share one label: only the first mode
        // activated adds it.
        this.interactionLabel = this.gameHud.rootVisualElement.Q<Label>("interaction");
        if (this.interactionLabel == null)
        {
            this.interactionLabel = new Label { name = "interaction" };
            this.gameHud.rootVisualElement.Add(this.interactionLabel);
        }
    }

    public virtual void DeactivateMode()
    {
        // Cleared so a deactivated mode leaves no stale text; the null label makes this mode's
        // Update return early.
        this.interactionLabel.text = "";
        this.interactionLabel = null;
    }

    private void Update()
    {
        if (this.interactionLabel == null)
        {
            return;
        }
        // Cleared every frame, so text shows only while something is under the ray.
        this.interactionLabel.text = "";
        Transform view = this.GetComponentInChildren<Camera>().transform;
        if (!Physics.Raycast(new Ray(view.position, view.forward), out RaycastHit hit, this.interactDistance))
        {
            return;
        }
        // When a collider offers both, the interactable wins and disintegration is not offered.
        IInteractable interactable = hit.collider.GetComponent<IInteractable>();
        IDisintegrate disintegrate = hit.collider.GetComponent<IDisintegrate>();
        if (interactable != null)
        {
            interactable.GetPrimaryVerb(out string verb, out bool actionEnabled, out string errorMessage);
            this.interactionLabel.text = actionEnabled ? verb : errorMessage;
            // Use happens only on the frame E goes down, and only if the verb is enabled and
            // IsInteractable agrees.
            if (Input.GetKeyDown(KeyCode.E) && actionEnabled && interactable.IsInteractable(this))
            {
                interactable.Interact(this);
            }
        }
        else if (disintegrate != null)
        {
            bool canBeDisintegrated = disintegrate.CanBeDisintegrated(this);
            // The cost shown is the item's display name, e.g. an Obtainium cost reads "Requires 1x
            // Obtainium".
            this.interactionLabel.text = canBeDisintegrated ? "Disintegrate" : "Requires 1x " + InventoryItemPrototypes.instance[disintegrate.GetCost(this)].name;
            if (Input.GetKeyDown(KeyCode.E) && canBeDisintegrated)
            {
                disintegrate.Disintegrate(this);
            }
        }
    }
}
