/*
 * Interaction mode that puts the player into pipe vision. Activation enables the scene's
 * PipeVision component, applies the HUD pipe style and shows tooltips within interactDistance.
 * Deactivation undoes each of these.
 */
using UnityEngine;

public class PipeVisionInteractionMode : InteractionMode
{
    public override ResearchId requiredResearch
    {
        get
        {
            return ResearchId.Base;
        }
    }

    public override string GetUIID()
    {
        return "pipevision-mode";
    }

    public override string GetEnglishName()
    {
        return "Pipe-Vision mode";
    }

    public override void ActivateMode()
    {
        base.ActivateMode();

        Object.FindFirstObjectByType<PipeVision>(FindObjectsInactive.Include).enabled = true;
        gameHud.SetPipeGUIStyle(true);
        gameHud.SetTooltipValues(true, this.interactDistance);
        FirstPersonController firstPersonController = this.GetComponent<FirstPersonController>();
        // The position is stored before noclip is switched on, so that DeactivateMode can call
        // returnToFakePosition to bring the player back to where pipe vision began.
        firstPersonController.fakePosition = this.transform.position;
        firstPersonController.noclip = true;
    }

    public override void DeactivateMode()
    {
        base.DeactivateMode();

        Object.FindFirstObjectByType<PipeVision>(FindObjectsInactive.Include).enabled = false;
        gameHud.SetPipeGUIStyle(false);
        this.GetComponent<FirstPersonController>().returnToFakePosition();
        this.GetComponent<FirstPersonController>().noclip = false;
    }
}
