/*
 * Awake publishes the static instance and builds the world before the syncer that wraps it. Each
 * Update applies input to the world, ticks it, then syncs, so scene objects follow that frame's
 * state.
 */
using UnityEngine;

// Part of SceneBasicsPrefab: holds the world and the systems, and runs them each frame.
public class SystemHolder : MonoBehaviour
{
    public static SystemHolder instance;

    public World world;
    public Syncer syncer;
    public InputActionManager inputActionManager;
    public GameObject playerObject;
    public GameObject liveListObject;

    /// <summary>
    /// False only until the first Update ends, so sync gets isInitialSync true exactly once.
    /// </summary>
    private bool hasSynced;

    private void Awake()
    {
        instance = this;
        this.world = new World();
        this.inputActionManager = new InputActionManager();
        this.syncer = new Syncer(this.world);
    }

    private void Update()
    {
        this.inputActionManager.apply(this.world);
        this.world.tick();
        this.syncer.sync(!this.hasSynced);
        this.hasSynced = true;
    }
}
