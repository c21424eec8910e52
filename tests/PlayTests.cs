/*
 * Player interactions through key E and the HUD: taking collectables, hacking doors,
 * disintegrating junk, opening lockers and collecting weapon parts. Each test places a prop before
 * the camera or uses the level's, presses E over frames, and checks the inventory, the prop's data
 * through its handle, and whether the prop and its behaviour are gone.
 */
using UnityEngine;
using Xunit;
using static Game;

public unsafe class PlayTests
{
    private static Inventory inventory => world.data.inventory;

    [Fact]
    public void TakingACollectableAddsItsItemsAndRemovesIt()
    {
        start();
        // The level's green slate is the prop in view after start, so E takes it.
        CollectableGreenSlateBehavior collectable = Object.FindFirstObjectByType<CollectableGreenSlateBehavior>();
        // One frame with E and one more, after which the prop is gone from the world and its
        // behaviour from the scene.
        frames(1, KeyCode.E);
        frames();
        Assert.Equal(2, inventory.getCount(InventoryItemPrototypeId.GreenSlate));
        Assert.True(world.tryGet(collectable.propHandle, PropPrototypeId.CollectableGreenSlate) == null);
        Assert.Null(Object.FindFirstObjectByType<CollectableGreenSlateBehavior>());
        // With the slate gone, the HUD text becomes Disintegrate.
        Assert.Equal("Disintegrate", hud);
    }

    [Fact]
    public void GenericCollectableShowsItsItem()
    {
        start();
        CollectableGenericItemBehavior collectable = place<CollectableGenericItemBehavior>();
        GameObject plain = child(collectable, "Plain");
        GameObject powerCell = child(collectable, "PowerCell");
        // PowerCell starts inactive; for the given item the behaviour turns it on and turns Plain
        // off.
        powerCell.SetActive(false);
        collectable.editorOnly_givenItem = InventoryItemPrototypeId.PowerCell;
        frames();
        Assert.False(plain.activeSelf);
        Assert.True(powerCell.activeSelf);
        Assert.Equal("Take Power Cell", hud);
        frames(1, KeyCode.Tab);
        // In the mode Tab selects, the item's name follows the prompt.
        Assert.Equal("Take Power Cell | Power Cell", hud);
    }

    [Fact]
    public void HackingADoorTakesItsItemAndOpensIt()
    {
        start();
        DoorSingleItemBehaviour door = place<DoorSingleItemBehaviour>();
        door.doorAnimIndicator = child(door, "Indicator").AddComponent<BaseIndicator>();
        frames();
        Assert.Equal("Requires 1x Hack Spike", hud);
        // E without a Hack Spike changes nothing: slot 0 stays not upgraded.
        frames(1, KeyCode.E);
        Assert.False(p(door)->getUpgraded(0));
        inventory.add(InventoryItemPrototypeId.HackSpike, 1);
        // With one Hack Spike held the prompt becomes Hack; E then uses up the spike, upgrades
        // slot 0 and sets the animation indicator.
        frames();
        Assert.Equal("Hack", hud);
        frames(1, KeyCode.E);
        frames();
        Assert.True(p(door)->getUpgraded(0));
        Assert.Equal(0, inventory.getCount(InventoryItemPrototypeId.HackSpike));
        Assert.True(door.doorAnimIndicator.state);
    }

    [Fact]
    public void DoorWithoutAccessCannotBeHackedAndShowsItsSector()
    {
        start();
        DoorHatchBehaviour door = place<DoorHatchBehaviour>();
        // The required SectorAccess is not held, so E over two frames gives Insufficent access;
        // sector index 1 selects the second material for the Frame child.
        door._editorOnlyRequiredResearch = ResearchId.SectorAccess;
        door._editorOnlySectorIndex = 1;
        door.sectorMaterials = new[] { new Material(), new Material() };
        door.doorAnimIndicator = child(door, "Indicator").AddComponent<BaseIndicator>();
        door.doorAccessPossibleIndicator = child(door, "Access").AddComponent<BaseIndicator>();
        DoorSectorMaterialChanger painted = child(door, "Frame").AddComponent<DoorSectorMaterialChanger>();
        frames(2, KeyCode.E);
        Assert.Equal("Insufficent access", hud);
        Assert.False(p(door)->getUpgraded(0));
        Assert.False(door.doorAccessPossibleIndicator.state);
        Assert.Same(door.sectorMaterials[1], painted.material);
    }

    [Fact]
    public void DisintegratingJunkTakesWhatItNeedsAndGivesItsItem()
    {
        start();
        JunkObjectBehavior junk = place<JunkObjectBehavior>();
        junk.editorOnly_givenItem = InventoryItemPrototypeId.Obtainium;
        junk.editorOnly_neededItem = InventoryItemPrototypeId.GreenSlate;
        // The junk behaviour puts one of meshes into its MeshFilter, so both are supplied.
        junk.meshes = new[] { new Mesh() };
        junk.gameObject.AddComponent<MeshFilter>();
        // Without Green Slate, E leaves the junk in place; with one, E takes the slate, gives one
        // Obtainium and removes the prop.
        frames(2, KeyCode.E);
        Assert.Equal("Requires 1x Green Slate", hud);
        Assert.NotNull(Object.FindFirstObjectByType<JunkObjectBehavior>());
        inventory.add(InventoryItemPrototypeId.GreenSlate, 1);
        frames(2, KeyCode.E);
        Assert.Equal(0, inventory.getCount(InventoryItemPrototypeId.GreenSlate));
        Assert.Equal(1, inventory.getCount(InventoryItemPrototypeId.Obtainium));
        Assert.True(world.tryGet(junk.propHandle, PropPrototypeId.JunkObject) == null);
    }

    [Fact]
    public void OpenablesTakeADisintegratorCharge()
    {
        start();
        LockerBehavior locker = place<LockerBehavior>();
        locker.openSocket = child(locker, "Socket").AddComponent<ItemSocket>();
        // The socket's Charge object follows the charge count: hidden at 0, shown once a
        // Disintegrator Charge is held.
        locker.openSocket.filledObject = child(locker.openSocket, "Charge");
        frames();
        Assert.Equal("Requires 1x Disintegrator Charge", hud);
        Assert.False(locker.openSocket.filledObject.activeSelf);
        inventory.add(InventoryItemPrototypeId.DisintegratorCharge, 1);
        frames();
        Assert.True(locker.openSocket.filledObject.activeSelf);
        // E then takes the charge and the locker's behaviour is gone from the scene.
        frames(2, KeyCode.E);
        Assert.Equal(0, inventory.getCount(InventoryItemPrototypeId.DisintegratorCharge));
        Assert.Null(Object.FindFirstObjectByType<LockerBehavior>());
    }

    private static CollectableCarbineBehaviour carbine(out CollectablePart stock, out CollectablePart barrel)
    {
        // The carbine gets no collider of its own, only its parts do; stock at z 1 carries sight,
        // barrel is at z 3, and stock keeps its default index while sight and barrel get 1 and 2.
        CollectableCarbineBehaviour carbine = place<CollectableCarbineBehaviour>(0, 0, false);
        stock = child(carbine, "Stock", 1).AddComponent<CollectablePart>();
        CollectablePart sight = child(stock, "Sight").AddComponent<CollectablePart>();
        barrel = child(carbine, "Barrel", 3).AddComponent<CollectablePart>();
        sight.partIndex = 1;
        barrel.partIndex = 2;
        carbine.parts.AddRange(new[] { stock, sight, barrel });
        foreach (CollectablePart part in carbine.parts)
        {
            part.gameObject.AddComponent<SphereCollider>();
        }
        return carbine;
    }

    [Fact]
    public void CollectingAPartTakesThePartsOnItAndHidesThem()
    {
        start();
        CollectableCarbineBehaviour gun = carbine(out CollectablePart stock, out _);
        frames();
        Assert.Equal("Collect Stock", hud);
        frames(2, KeyCode.E);
        // Collecting the stock takes the sight on it too: collected is 3, bits 0 and 1 set for
        // parts 0 and 1, and the stock object is hidden.
        Assert.Equal(3u, p(gun)->data.multiPart.collected);
        Assert.False(stock.gameObject.activeSelf);
    }

    [Fact]
    public void APartThatCannotBeCollectedSaysWhy()
    {
        start();
        CollectableCarbineBehaviour gun = carbine(out CollectablePart stock, out CollectablePart barrel);
        barrel.requiredPart = stock;
        // Moved to z 0.8, the barrel comes before the stock at z 1; as it requires the stock, E
        // only shows Collect Stock first and collects nothing.
        barrel.transform.localPosition = new Vector3(0, 0, 0.8f);
        frames(2, KeyCode.E);
        Assert.Equal("Collect Stock first", hud);
        Assert.Equal(0u, p(gun)->data.multiPart.collected);
    }
}
