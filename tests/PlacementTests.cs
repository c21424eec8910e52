/*
 * Placement: a trigger in the level hands control to the object placer when its cost can be paid,
 * a line provider clamps positions to its segment, a pipe midpoint lists the colliders it touches,
 * and a spawner regenerates its clones. The last three build their objects without start, and the
 * collider and spawner tests clear the scene first with PlayerLoop.ResetScene.
 */
using UnityEngine;
using Xunit;
using static Game;

public class PlacementTests
{
    [Fact]
    public void TriggerPutsTheObjectPlacerInChargeWhenAffordable()
    {
        start();
        PlacementModeTrigger trigger = Object.FindFirstObjectByType<PlacementModeTrigger>();
        // A second trigger that needs SectorAccess, which the fresh game lacks, so it stays in
        // state 0 and shows its locked object.
        PlacementModeTrigger locked = new GameObject().AddComponent<PlacementModeTrigger>();
        locked.enablingResearch = ResearchId.SectorAccess;
        locked.lockedObject = new GameObject();
        // Aims the camera at the level's trigger from eye height 1.5.
        turn(trigger.transform.position - new Vector3(0, 1.5f, 0));
        frames(1, KeyCode.Tab);
        Assert.Equal("Start Placing | Bio Vat | Cost: 1 Obtainium | Requires: Base", hud);
        Assert.Equal((0, 1), (locked.lastState, trigger.lastState));
        Assert.True(locked.lockedObject.activeSelf);
        // With the cost raised to 2, adding one Obtainium leaves the state at 1; once the cost is
        // 1 again, E moves it to 2 and the placer takes over with Bio Vat, marked as coming from
        // the super tool.
        PropPrototypes.instance[PropPrototypeId.BioVat].craftCost = 2;
        world.data.inventory.add(InventoryItemPrototypeId.Obtainium, 1);
        frames(1);
        Assert.Equal(1, trigger.lastState);
        PropPrototypes.instance[PropPrototypeId.BioVat].craftCost = 1;
        frames(1, KeyCode.E);
        ObjectPlacerInteraction placer = Object.FindFirstObjectByType<ObjectPlacerInteraction>();
        Assert.Equal(2, trigger.lastState);
        Assert.True(placer.cameFromSuperTool);
        Assert.Equal(PropPrototypeId.BioVat, placer.currentlyPlacing);
        Assert.False(Object.FindFirstObjectByType<PipeVision>(FindObjectsInactive.Include).enabled);
    }

    [Fact]
    public void PlacementOnALineStaysOnTheSegment()
    {
        PlacementOnLineProvider line = new GameObject().AddComponent<PlacementOnLineProvider>();
        line.start = new GameObject().transform;
        line.end = new GameObject().transform;
        line.end.position = new Vector3(10, 0, 0);
        line.AllowedPlacementTypes = PlacementTargetProvider.PlacementTypes.Pipes;
        // (4, 3, 1) projects onto the segment along x at (4, 0, 0); (15, 0, 0) lies past end and
        // is clamped to it.
        Assert.Equal(new Vector3(4, 0, 0), line.GetPlacementPosition(new Vector3(4, 3, 1)));
        Assert.Equal(line.end.position, line.GetPlacementPosition(new Vector3(15, 0, 0)));
        Assert.True(line.CanNeededBePlacedHere(PlacementTargetProvider.PlacementTypes.Pipes));
        Assert.False(line.CanNeededBePlacedHere(PlacementTargetProvider.PlacementTypes.Buildings));
        Assert.Equal(Vector3.up, line.GetPlacementNormal(new Vector3(4, 3, 1)));
    }

    [Fact]
    public void PipeMidpointFindsWhatItTouches()
    {
        PlayerLoop.ResetScene();
        PlaceablePipeMidpoint midpoint = new GameObject().AddComponent<PlaceablePipeMidpoint>();
        // The midpoint's own collider sits 1 ahead of it; near, 0.8 from that centre, is touching,
        // the one at z -1, 2 away, is not, and the own collider comes first in the result.
        midpoint.gameObject.AddComponent<SphereCollider>().center = new Vector3(0, 0, 1);
        SphereCollider near = new GameObject().AddComponent<SphereCollider>();
        near.transform.position = new Vector3(0, 0, 1.8f);
        new GameObject().AddComponent<SphereCollider>().transform.position = new Vector3(0, 0, -1);
        Assert.Equal(new Collider[] { midpoint.GetComponent<SphereCollider>(), near }, midpoint.GetColliding());
    }

    [Fact]
    public void SpawnerRegeneratesItsInstances()
    {
        PlayerLoop.ResetScene();
        PrefabSpawner spawner = new GameObject().AddComponent<PrefabSpawner>();
        spawner.prefabs = new[] { GameObject.CreatePrefab("Crate"), GameObject.CreatePrefab("Barrel") };
        spawner.quantityOfEach = 3;
        spawner.Generate();
        // Generating twice still leaves 3 clones of each of the 2 prefabs, 6 children, so the
        // first batch is gone; the last child is the third Barrel clone.
        spawner.Generate();
        Assert.Equal(6, spawner.transform.childCount);
        Assert.Equal("Barrel(Clone)", spawner.transform.GetChild(5).name);
    }
}
