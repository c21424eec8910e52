/*
 * Shared helpers for the tests: they load the host scene, run frames with a key held, put props
 * and child objects before the camera, and reach a prop's unmanaged data through its handle. Tests
 * call start first, which loads the scene and runs one frame, before reading world or hud. A
 * placed prop joins the world only after a later frames call, so tests run one before using its
 * handle.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the host example's scene, as a player does, and runs its frames.
public static unsafe class Game
{
    public static World world => SystemHolder.instance.world;
    public static string hud => HostScene.hudText();

    public static void start(InterSceneDataHolder.GameState state = InterSceneDataHolder.GameState.Local)
    {
        HostScene.load(state);
        frames();
    }

    public static void frames(int count = 1, KeyCode key = KeyCode.None)
    {
        for (int i = 0; i < count; i++)
        {
            // The key is added on every pass of the loop, not only the first; with no key given,
            // KeyCode.None is added.
            Input.keysDown.Add(key);
            PlayerLoop.RunFrame();
        }
    }

    // A prop put in the scene before the camera, nearer than the level's; it registers at the next frame
    public static T place<T>(float z = 1, float x = 0, bool collider = true) where T : PropBehaviour
    {
        GameObject gameObject = new GameObject(typeof(T).Name);
        // Every placed prop stands at height 1.5, and the tests compare prop positions against
        // vectors with that y.
        gameObject.transform.position = new Vector3(x, 1.5f, z);
        if (collider)
        {
            gameObject.AddComponent<SphereCollider>();
        }
        return gameObject.AddComponent<T>();
    }

    public static GameObject child(Component parent, string name, float z = 0)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent.transform, false);
        gameObject.transform.localPosition = new Vector3(0, 0, z);
        return gameObject;
    }

    public static T node<T>(T prop) where T : PropBehaviour
    {
        // Builds prop, then Node with a PlaceableNodeBody, then Point with a ConnectionPointBody,
        // the layout that point(prop, 0, 0) reads as node 0, point 0 once the prop is registered.
        child(child(prop, "Node").AddComponent<PlaceableNodeBody>(), "Point").AddComponent<ConnectionPointBody>();
        return prop;
    }

    public static Prop* p(PropBehaviour behaviour) => behaviour.propHandle.p;

    public static ConnectionPointHandle point(PropBehaviour behaviour, int node = 0, int index = 0) => p(behaviour)->getNode(node).p->getConnectionPoint(index);

    public static void connect(PropBehaviour a, PropBehaviour b, int bNode = 0, int bIndex = 0) => world.connect(point(a), point(b, bNode, bIndex));

    public static void turn(Vector3 direction) => SystemHolder.instance.playerObject.transform.rotation = Quaternion.LookRotation(direction);
}
