/*
 * Builds the scene at startup from the state held by the InterSceneDataHolder: main menu, fresh
 * local game, or load/join. Each path instantiates the shared SceneBasicsPrefab after its own
 * prefabs.
 */
using UnityEngine;

public class PlayStateManager : MonoBehaviour
{
    public GameObject SceneBasicsPrefab;
    public GameObject MainMenuPrefab;
    public GameObject[] PlayModePrefabs;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    private void Start()
    {
        // The checks are independent, and a state matching none of them instantiates nothing.
        var dataHolder = GameObject.FindFirstObjectByType<InterSceneDataHolder>();
        if (dataHolder.state == InterSceneDataHolder.GameState.MainMenu)
        {
            SetupMainMenu();
        }
        if (dataHolder.state == InterSceneDataHolder.GameState.Local)
        {
            SetupPlayMode();
        }
        if (dataHolder.state == InterSceneDataHolder.GameState.LocalLoad || dataHolder.state == InterSceneDataHolder.GameState.Join)
        {
            SetupLoadOrJoinMode();
        }
    }

    private void SetupMainMenu()
    {
            Instantiate(MainMenuPrefab);
            Instantiate(SceneBasicsPrefab);
    }

    private void SetupPlayMode()
    {
        foreach (var element in PlayModePrefabs)
        {
            Instantiate(element);
        }
        Instantiate(SceneBasicsPrefab);
    }

    private void SetupLoadOrJoinMode()
    {
        // Prefabs are instantiated under an inactive parent, so their objects do not run Awake or
        // OnEnable until their "Dynamic Objects" child is gone and they are moved out.
        GameObject tempObject = new GameObject();
        tempObject.SetActive(false);
        foreach (var element in PlayModePrefabs)
        {
            var dynamicObjects = Instantiate(element, tempObject.transform).transform.Find("Dynamic Objects");
            if (dynamicObjects != null)
            {
                // DestroyImmediate removes the child at once, before the objects are reparented
                // and become active.
                DestroyImmediate(dynamicObjects.gameObject);
            }
        }

        // Move them all to the temp holder's parent
        for (int i = tempObject.transform.childCount - 1; i >= 0; i--)
        {
            // Walking backwards keeps the indices valid as each child leaves the holder.
            var child = tempObject.transform.GetChild(i);
            child.SetParent(tempObject.transform.parent);
        }
        Destroy(tempObject);

        Instantiate(SceneBasicsPrefab);
    }
}
