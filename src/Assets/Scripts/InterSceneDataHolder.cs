using UnityEngine;

// Carries the chosen way to play from the menu scene into the play scene.
public class InterSceneDataHolder : MonoBehaviour
{
    public enum GameState
    {
        MainMenu,
        Local,
        LocalLoad,
        Join,
    }

    public GameState state;
}
