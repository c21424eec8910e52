/*
 * Game start for each state: Local registers the level's dynamic props, MainMenu loads only the
 * menu UI, LocalLoad keeps the level without its Dynamic Objects, and each frame ticks the world
 * and drops behaviours whose prop is gone. Props are looked up in the scene, in the world's slabs
 * and in the prop syncer.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;
using static Game;

public unsafe class StartTests
{
    [Fact]
    public void LocalStartRegistersTheLevelsDynamicProps()
    {
        start();
        PropBehaviour[] props = new PropBehaviour[] { Object.FindFirstObjectByType<CollectableGreenSlateBehavior>(), Object.FindFirstObjectByType<JunkObjectBehavior>(), Object.FindFirstObjectByType<DoorSingleItemBehaviour>(), Object.FindFirstObjectByType<BioVatBehaviour>() };
        // Exactly the four level props occupy allocated slabs; counting allocated headers skips
        // slabs that exist but are free.
        Assert.Equal(4, Enumerable.Range(0, world.props.slabs.size).Count(i => world.props.slabs.get(i)->slabHeader.allocated));
        foreach (PropBehaviour prop in props)
        {
            Assert.Same(prop, SystemHolder.instance.syncer.propSyncer.tryGet(prop.propHandle));
            Assert.True(world.tryGet(prop.propHandle, prop.PropPrototypeId) != null);
        }
        // The slate's prop data holds its level position (0, 1.5, 2) and an amount of 2.
        Assert.Equal(new Vector3(0, 1.5f, 2), p(props[0])->position);
        Assert.Equal(2, p(props[0])->data.collectable.amount);
        Assert.Equal("Take Green Slate", hud);
    }

    [Fact]
    public void MainMenuStartHasNoPlay()
    {
        start(InterSceneDataHolder.GameState.MainMenu);
        Assert.Equal("MainMenu(Clone)", Object.FindFirstObjectByType<UIDocument>().name);
        Assert.NotNull(SystemHolder.instance);
        Assert.Null(Object.FindFirstObjectByType<PropBehaviour>());
        // No props at all: the slab list has size 0, not just free slabs.
        Assert.Equal(0, world.props.slabs.size);
    }

    [Fact]
    public void LoadStartKeepsTheLevelWithoutItsDynamicObjects()
    {
        start(InterSceneDataHolder.GameState.LocalLoad);
        Transform level = Object.FindFirstObjectByType<PlacementModeTrigger>().transform.parent;
        // The trigger's parent, the level, stays at the scene root while its Dynamic Objects child
        // is absent.
        Assert.Null(level.parent);
        Assert.Null(level.Find("Dynamic Objects"));
        Assert.Null(Object.FindFirstObjectByType<PropBehaviour>(FindObjectsInactive.Include));
        Assert.Equal(0, world.props.slabs.size);
    }

    [Fact]
    public void RegisteredPropCarriesItsEditorValues()
    {
        start();
        JunkObjectBehavior junk = place<JunkObjectBehavior>();
        junk.editorOnly_givenItem = InventoryItemPrototypeId.Obtainium;
        junk.editorOnly_neededItem = InventoryItemPrototypeId.GreenSlate;
        // Editor fields are copied into the prop's JunkData at registration, and meshIndex 1 puts
        // meshes[1] into the MeshFilter.
        junk.editorOnly_meshIndex = 1;
        junk.meshes = new[] { new Mesh(), new Mesh() };
        MeshFilter filter = junk.gameObject.AddComponent<MeshFilter>();
        frames();
        JunkData data = world.tryGet(junk.propHandle, PropPrototypeId.JunkObject)->data.junk;
        Assert.Equal((InventoryItemPrototypeId.Obtainium, InventoryItemPrototypeId.GreenSlate, 1), (data.givenItem, data.neededItem, data.meshIndex));
        Assert.Same(junk.meshes[1], filter.mesh);
    }

    [Fact]
    public void EachFrameTicksTheWorldAndDropsBehavioursWhosePropIsGone()
    {
        start();
        ulong tick = world.data.currentTick;
        BioVatBehaviour bioVat = Object.FindFirstObjectByType<BioVatBehaviour>();
        // The prop is destroyed in the world, not the object: over two frames the tick grows by 2
        // and the behaviour is destroyed and removed from the syncer.
        world.destroyProp(bioVat.propHandle);
        frames(2);
        Assert.Equal(tick + 2, world.data.currentTick);
        Assert.Null(Object.FindFirstObjectByType<BioVatBehaviour>());
        Assert.Null(SystemHolder.instance.syncer.propSyncer.tryGet(bioVat.propHandle));
    }
}
