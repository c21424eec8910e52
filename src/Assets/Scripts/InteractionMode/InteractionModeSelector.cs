using System;
using UnityEngine;

// Holds the player's modes: the first is active from the start, Tab goes to the next.
public class InteractionModeSelector : MonoBehaviour
{
    public InteractionMode[] modes;

    private InteractionMode currentMode;

    private void Start()
    {
        this.SkipToMode(this.modes[0]);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            this.SkipToMode(this.modes[(Array.IndexOf(this.modes, this.currentMode) + 1) % this.modes.Length]);
        }
    }

    public void SkipToMode(InteractionMode mode)
    {
        if (this.currentMode != null)
        {
            this.currentMode.DeactivateMode();
        }
        this.currentMode = mode;
        mode.ActivateMode();
    }
}
