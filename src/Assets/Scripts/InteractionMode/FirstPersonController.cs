/*
 * Keeps a stored position the player can be moved back to, plus a noclip flag.
 */
using UnityEngine;

public class FirstPersonController : MonoBehaviour
{
    public Vector3 fakePosition;
    public bool noclip;

    public void returnToFakePosition()
    {
        this.transform.position = this.fakePosition;
    }
}
