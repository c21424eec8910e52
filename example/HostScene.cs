// Stand-in for Unity's scene loading: builds the play scene's objects as Unity would load them from the
// scene and its prefabs. Not the game's code; the host example and the tests start the game through it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;

/// <summary>
/// Builds the scene in call order: load creates the data holder and the manager with its prefabs,
/// and the private helpers assemble those prefabs from child objects; hudText reads back what the
/// built HUD shows.
/// </summary>
public static class HostScene
{
    // The scene: the InterSceneDataHolder with the state, and PlayStateManager with its prefabs.
    public static void load(InterSceneDataHolder.GameState state)
    {
        PlayerLoop.ResetScene();
        // The chosen state is in place before any frame runs, since load itself runs none.
        new GameObject("InterSceneDataHolder").AddComponent<InterSceneDataHolder>().state = state;
        PlayStateManager manager = new GameObject("PlayStateManager").AddComponent<PlayStateManager>();
        manager.SceneBasicsPrefab = sceneBasicsPrefab();
        manager.MainMenuPrefab = GameObject.CreatePrefab("MainMenu");
        manager.MainMenuPrefab.AddComponent<UIDocument>();
        // One level is the only play-mode prefab; the main menu prefab carries just a UIDocument.
        manager.PlayModePrefabs = new[] { levelPrefab() };
    }

    private static GameObject sceneBasicsPrefab()
    {
        GameObject basics = GameObject.CreatePrefab("SceneBasics");
        // Positions passed to child are world positions: the player stands at the origin and the
        // camera at eye height 1.5 above it.
        GameObject player = child(basics, "Player", Vector3.zero);
        GameObject camera = child(player, "Camera", new Vector3(0, 1.5f, 0));
        // The camera must sit under the object that holds the modes, because
        // InteractionMode.Update finds it with GetComponentInChildren.
        camera.AddComponent<Camera>();
        camera.AddComponent<PipeVision>().enabled = false;
        player.AddComponent<FirstPersonController>();
        InteractionModeSelector selector = player.AddComponent<InteractionModeSelector>();
        // Order matters: InteractionModeSelector activates modes[0], the object placer, at Start,
        // and Tab then steps to pipe vision and wraps back to it.
        selector.modes = new InteractionMode[] { player.AddComponent<ObjectPlacerInteraction>(), player.AddComponent<PipeVisionInteractionMode>() };
        GameObject hud = child(basics, "HUD", Vector3.zero);
        // InteractionMode.ActivateMode and hudText both find this HUD through its
        // PlayerHudController and work on its root visual element.
        hud.AddComponent<UIDocument>();
        hud.AddComponent<ScreenUIHolder>();
        hud.AddComponent<PlayerHudController>();
        SystemHolder systems = basics.AddComponent<SystemHolder>();
        systems.playerObject = player;
        systems.liveListObject = child(basics, "Live List", Vector3.zero);
        return basics;
    }

    // A level: its static part, and its "Dynamic Objects": props before the camera, nearest first.
    private static GameObject levelPrefab()
    {
        GameObject level = GameObject.CreatePrefab("Level");
        // The trigger sits off the props' line at x -3 and gets a collider so it can be hit.
        GameObject trigger = child(level, "Placement Trigger", new Vector3(-3, 1.5f, 2));
        trigger.AddComponent<SphereCollider>();
        trigger.AddComponent<PlacementModeTrigger>().whatToPlace = PropPrototypeId.BioVat;
        GameObject dynamicObjects = child(level, "Dynamic Objects", Vector3.zero);
        // The three props sit on the camera's height at z 2, 3 and 4, all inside the default
        // interactDistance of 5.
        prop<CollectableGreenSlateBehavior>(dynamicObjects, 2).editorOnly_amount = 2;
        JunkObjectBehavior junk = prop<JunkObjectBehavior>(dynamicObjects, 3);
        junk.editorOnly_givenItem = InventoryItemPrototypeId.Obtainium;
        junk.meshes = new[] { new Mesh() };
        junk.gameObject.AddComponent<MeshFilter>();
        // The indicator is a sibling of the door, not its child, and is wired to it only through
        // doorAnimIndicator.
        GameObject doorIndicator = child(dynamicObjects, "Door Indicator", new Vector3(1, 1.5f, 4));
        DoorSingleItemBehaviour door = prop<DoorSingleItemBehaviour>(dynamicObjects, 4);
        door.doorAnimIndicator = doorIndicator.AddComponent<BaseIndicator>();
        GameObject bioVat = child(dynamicObjects, "BioVat", new Vector3(3, 1.5f, 3));
        // The node body is placed at the BioVat's own world position, so it sits inside it.
        child(bioVat, "Node", new Vector3(3, 1.5f, 3)).AddComponent<PlaceableNodeBody>();
        bioVat.AddComponent<SphereCollider>();
        bioVat.AddComponent<BioVatBehaviour>();
        return level;
    }

    /// <summary>
    /// Each prop is named after its behaviour type, e.g. "JunkObjectBehavior", placed at eye height
    /// along z, and given a sphere collider so raycasts can hit it; the component is returned for
    /// further setup.
    /// </summary>
    private static T prop<T>(GameObject dynamicObjects, float distance) where T : PropBehaviour
    {
        GameObject gameObject = child(dynamicObjects, typeof(T).Name, new Vector3(0, 1.5f, distance));
        gameObject.AddComponent<SphereCollider>();
        return gameObject.AddComponent<T>();
    }

    /// <summary>
    /// The parent is set first and the position is then assigned in world space, so the given
    /// coordinates are absolute, not offsets from the parent.
    /// </summary>
    private static GameObject child(GameObject parent, string name, Vector3 position)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent.transform);
        gameObject.transform.position = position;
        return gameObject;
    }

    // The text the HUD shows: its labels, in order
    public static string hudText()
    {
        PlayerHudController hud = UnityEngine.Object.FindFirstObjectByType<PlayerHudController>();
        // Returns an empty string when no PlayerHudController exists; otherwise the labels joined
        // by " | ", e.g. labels A and B give "A | B".
        return hud == null ? "" : string.Join(" | ", labels(hud.rootVisualElement));
    }

    /// <summary>
    /// Walks the tree depth first, an element's own text before its children's; an element with
    /// display None hides its whole subtree, and labels with null or empty text are skipped.
    /// </summary>
    private static IEnumerable<string> labels(VisualElement element)
    {
        if (element.style.display == DisplayStyle.None)
        {
            return Enumerable.Empty<string>();
        }
        IEnumerable<string> own = element is Label label && !string.IsNullOrEmpty(label.text) ? new[] { label.text } : Enumerable.Empty<string>();
        return own.Concat(element.Children().SelectMany(labels));
    }
}
