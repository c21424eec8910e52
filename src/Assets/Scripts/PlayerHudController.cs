/*
 * HUD controller over the screen UI document. It toggles the pipevision style class and, while
 * tooltips are on, shows the tooltip of whatever the player camera looks at within the set
 * distance. The tooltip element is rebuilt only when the targeted provider changes; otherwise it
 * is refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class PlayerHudController : MonoBehaviour
{
    public VisualElement rootVisualElement;
    void Awake()
    {
        rootVisualElement = GameObject.FindObjectOfType<ScreenUIHolder>().GetComponent<UIDocument>().rootVisualElement;
    }

    private bool showTooltips;
    private float tooltipDistance;
    private TooltipProvider tooltipProvider;
    private TooltipElement tooltip;

    public void SetPipeGUIStyle(bool pipeStyle)
    {
        if (pipeStyle)
        {
            this.rootVisualElement.AddToClassList("pipevision");
        }
        else
        {
            this.rootVisualElement.RemoveFromClassList("pipevision");
        }
    }

    public void SetTooltipValues(bool showTooltips, float distance)
    {
        this.showTooltips = showTooltips;
        this.tooltipDistance = distance;
    }

    // The tooltip of what the player's camera looks at
    private void Update()
    {
        TooltipProvider provider = null;
        if (this.showTooltips)
        {
            Transform view = SystemHolder.instance.playerObject.GetComponentInChildren<Camera>().transform;
            // Only the first collider hit is checked, so a TooltipProvider behind it is not found.
            if (Physics.Raycast(new Ray(view.position, view.forward), out RaycastHit hit, this.tooltipDistance))
            {
                provider = hit.collider.GetComponent<TooltipProvider>();
            }
        }
        // On a change, the old element is removed before the new one is created, so at most one
        // tooltip is attached. A null provider just clears it.
        if (provider != this.tooltipProvider)
        {
            if (this.tooltip != null)
            {
                this.rootVisualElement.Remove(this.tooltip);
            }
            this.tooltipProvider = provider;
            this.tooltip = provider?.createTooltip();
            if (this.tooltip != null)
            {
                this.rootVisualElement.Add(this.tooltip);
            }
        }
        this.tooltipProvider?.updateTooltip(this.tooltip);
    }
}
