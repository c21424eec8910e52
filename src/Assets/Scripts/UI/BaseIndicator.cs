/*
 * Tracks a bool and mirrors it onto two optional objects, either of which may be left null.
 */
using UnityEngine;

// An on/off visual: shows onObject when on, offObject when off.
public class BaseIndicator : MonoBehaviour
{
    public GameObject onObject;
    public GameObject offObject;
    public bool state;

    public void Init(bool state)
    {
        this.OverrideState(state);
    }

    /// <summary>
    /// Skips the work when the state is unchanged, whereas Init and OverrideState always reapply
    /// it, which covers first setup when stored state and object activity may disagree.
    /// </summary>
    public void SetState(bool state)
    {
        if (state != this.state)
        {
            this.OverrideState(state);
        }
    }

    public void OverrideState(bool state)
    {
        this.state = state;
        if (this.onObject != null)
        {
            this.onObject.SetActive(state);
        }
        if (this.offObject != null)
        {
            this.offObject.SetActive(!state);
        }
    }
}
