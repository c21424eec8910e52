/*
 * Pipe and connection visuals: pooled pipe objects for nearby connections, the pipe-vision render
 * of connections and props, intermediate spheres, puzzle and source indicators, platform strips
 * and broken-pipe meshes. Props are placed and registered by running a frame, connected through
 * the world, and after more frames the test reads the transforms, active flags and meshes the
 * behaviours produced. Prefab fields the behaviours need are set by hand, one of them through
 * reflection because it is private.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;
using Object = UnityEngine.Object;
using static Game;

public unsafe class PipeTests
{
    /// <summary>
    /// Places a prop and runs one frame so it has a handle before connect or destroyProp uses it.
    /// </summary>
    private static T registered<T>(float z, float x = 0) where T : PropBehaviour
    {
        T prop = place<T>(z, x);
        frames();
        return prop;
    }

    // An intermediate sphere with its mesh, as its prefab has it
    private static IntermediatePipeSphereBehaviour sphereWithMesh(float z, float x, out GameObject mesh)
    {
        IntermediatePipeSphereBehaviour sphere = place<IntermediatePipeSphereBehaviour>(z, x);
        mesh = child(sphere, "Mesh");
        // sphereMesh is private, so reflection sets it; if the field were renamed, GetField would
        // return null and SetValue would throw.
        typeof(IntermediatePipeSphereBehaviour).GetField("sphereMesh", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sphere, mesh);
        frames();
        return sphere;
    }

    [Fact]
    public void ConnectionsNearThePlayerGetPipesFromThePool()
    {
        start();
        BioVatBehaviour a = registered<BioVatBehaviour>(5, 3), b = registered<BioVatBehaviour>(5, 6), c = registered<BioVatBehaviour>(5, -3);
        connect(a, b);
        // This pair sits at z 200 and 210, far from the player, so its connection gets no pipe and
        // the live list keeps one child.
        connect(registered<BioVatBehaviour>(200), registered<BioVatBehaviour>(210));
        frames();
        Transform liveList = SystemHolder.instance.liveListObject.transform;
        PipeBody pipe = liveList.GetComponentInChildren<PipeBody>();
        Assert.Equal(1, liveList.childCount);
        // The pipe stands at a, (3, 1.5, 5), and is scaled in z by the 3 units to b at x 6.
        Assert.Equal(new Vector3(3, 1.5f, 5), pipe.transform.position);
        Assert.Equal(3, pipe.transform.localScale.z, 3);
        world.destroyProp(b.propHandle);
        frames();
        // Once b is destroyed its connection goes and the pipe is deactivated, not destroyed; the
        // next connection, a to c over 6 units, reuses the same object.
        Assert.False(pipe.gameObject.activeSelf);
        connect(a, c);
        frames();
        Assert.True(pipe.gameObject.activeSelf);
        Assert.Equal(6, pipe.transform.localScale.z, 3);
    }

    [Fact]
    public void PipeVisionDrawsConnectionsAndConnectedProps()
    {
        start();
        // A layer 6 sphere of radius 58 centred at z -60 reaches to z -2; the first drawn mesh is
        // checked to lie on that surface and to be all red.
        GameObject wall = new GameObject("Wall") { layer = 6 };
        wall.transform.position = new Vector3(0, 1.5f, -60);
        wall.AddComponent<SphereCollider>().radius = 58;
        BioVatBehaviour a = registered<BioVatBehaviour>(5, 3), b = registered<BioVatBehaviour>(5, -3), c = registered<BioVatBehaviour>(8, 3);
        connect(a, b);
        connect(c, sphereWithMesh(8, -3, out _));
        // Tab switches into pipe vision, which turns on noclip and the pipevision class on the HUD
        // root.
        frames(1, KeyCode.Tab);
        frames(2);
        FirstPersonController player = SystemHolder.instance.playerObject.GetComponent<FirstPersonController>();
        Assert.True(Object.FindFirstObjectByType<PipeVision>().enabled && player.noclip);
        Assert.True(Object.FindFirstObjectByType<PlayerHudController>().rootVisualElement.ClassListContains("pipevision"));
        var frame = Object.FindFirstObjectByType<Camera>().GetUniversalAdditionalCameraData().scriptableRenderer.lastFrame;
        Assert.Equal(Color.black, frame.clearColor);
        Assert.Contains(frame.drawnMeshes[0].mesh.vertices, v => Math.Abs((v - wall.transform.position).magnitude - 58) < 0.01f);
        Assert.All(frame.drawnMeshes[0].mesh.colors, color => Assert.Equal(Color.red, color));
        // The second mesh holds the connections: four vertices for the two connections, b's
        // position among them, coloured gold.
        Assert.Equal(4, frame.drawnMeshes[1].mesh.vertices.Length);
        Assert.Contains(new Vector3(-3, 1.5f, 5), frame.drawnMeshes[1].mesh.vertices);
        Assert.Equal(Color.gold, frame.drawnMeshes[1].mesh.colors[0]);
        // After those two meshes comes one per connected prop, a, b and c in that order, each
        // placed by its matrix; the intermediate sphere gets no prop mesh.
        Assert.Equal(new[] { a, b, c }.Select(prop => prop.transform.position), frame.drawnMeshes.Skip(2).Select(draw => draw.matrix.MultiplyPoint(Vector3.zero)));
        Assert.Equal(24, frame.drawnMeshes[2].mesh.vertices.Length);
        // The player is moved while in pipe vision; the second Tab leaves it, clears noclip and
        // puts the player back at the origin.
        player.transform.position = new Vector3(0, 0, 20);
        frames(1, KeyCode.Tab);
        Assert.False(Object.FindFirstObjectByType<PipeVision>(FindObjectsInactive.Include).enabled || player.noclip);
        Assert.Equal(Vector3.zero, player.transform.position);
    }

    [Fact]
    public void IntermediateSphereShowsOnceAllItsPointsAreConnected()
    {
        start();
        IntermediatePipeSphereBehaviour sphere = sphereWithMesh(5, 3, out GameObject mesh);
        Assert.Equal(0.25f, sphere.GetComponent<SphereCollider>().radius);
        connect(registered<BioVatBehaviour>(5, 5), sphere);
        // Six frames with only one of the sphere's two points connected leave the mesh hidden; it
        // shows once point 1 is connected too.
        frames(6);
        Assert.False(mesh.activeSelf);
        connect(registered<BioVatBehaviour>(5, 7), sphere, 0, 1);
        frames(6);
        Assert.True(mesh.activeSelf);
    }

    [Fact]
    public void PuzzleAndSourceIndicatorsFollowTheirProps()
    {
        start();
        PipePuzzleBehaviour puzzle = node(place<PipePuzzleBehaviour>(5, 3));
        puzzle.indicatorTransform = child(puzzle, "Indicators").transform;
        BaseIndicator solved = child(puzzle.indicatorTransform, "Solved").AddComponent<BaseIndicator>();
        MatterSourceBehaviour source = place<MatterSourceBehaviour>(5, -3);
        // Only the first source is set active, so of the three indicators only the first is shown.
        source.editorOnly_firstSourceActive = true;
        PlaceableNodeBody sourceNode = child(source, "Node").AddComponent<PlaceableNodeBody>();
        // Each indicator holds a connection point, giving the source node three points.
        GameObject[] sourceIndicators = Enumerable.Range(0, 3).Select(i => child(sourceNode, "Indicator")).ToArray();
        foreach (GameObject indicator in sourceIndicators)
        {
            child(indicator.transform, "Point").AddComponent<ConnectionPointBody>();
        }
        frames();
        Assert.False(solved.state);
        Assert.Equal(new[] { true, false, false }, sourceIndicators.Select(indicator => indicator.activeSelf));
        connect(registered<BioVatBehaviour>(5, 5), puzzle);
        // Filling both of the puzzle's points, 0 and 1, marks it solved.
        connect(registered<BioVatBehaviour>(5, 7), puzzle, 0, 1);
        frames();
        Assert.True(solved.state);
    }

    [Fact]
    public void LinkedPlatformsSpanAStripTurnedToTheLowerOne()
    {
        start();
        PlatformBehaviour[] platforms = { place<PlatformBehaviour>(10, 5), place<PlatformBehaviour>(10, 9) };
        // The second platform stands 4 further along x and 2 higher than the first.
        platforms[1].transform.position = new Vector3(9, 3.5f, 10);
        foreach (PlatformBehaviour platform in platforms)
        {
            platform.strip = child(platform, "Strip");
            platform.landing = child(platform, "Landing");
        }
        frames();
        // The link is set straight in prop data, next on the first and previous on the second;
        // only the first, the lower one, gets a strip.
        p(platforms[0])->data.platform.next = platforms[1].propHandle;
        p(platforms[1])->data.platform.previous = platforms[0].propHandle;
        frames(12);
        Assert.Equal(new Vector3(5.9f, 1.5f, 10), platforms[0].strip.transform.position);
        // The expected length is the hypotenuse of 2.2 across and 2 up, about 2.973.
        Assert.Equal(Math.Sqrt(2.2 * 2.2 + 2 * 2), platforms[0].strip.transform.localScale.z, 3);
        // Yaw 90 turns the landing toward +x, the side of the higher platform.
        Assert.Equal(90, platforms[0].landing.transform.eulerAngles.y, 3);
        Assert.False(platforms[1].strip.activeSelf);
    }

    [Fact]
    public void BrokenPipeShowsTheMeshOfItsIndex()
    {
        start();
        BrokenPipeBehaviour brokenPipe = place<BrokenPipeBehaviour>(5, 3);
        brokenPipe.pipeObjects = new[] { child(brokenPipe, "Bent"), child(brokenPipe, "Split") };
        // meshIndex 1 picks the second object, Split, and the first is deactivated.
        brokenPipe.meshIndex = 1;
        frames();
        Assert.Equal(new[] { false, true }, brokenPipe.pipeObjects.Select(pipe => pipe.activeSelf));
    }
}
