using UnityEngine;

// Marks the UIDocument of the screen's UI.
public class ScreenUIHolder : MonoBehaviour
{
}
