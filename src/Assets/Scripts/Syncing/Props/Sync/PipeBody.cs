/*
 * setup looks up both endpoint positions in the world, places the object at the first and turns it
 * toward the second. It then stretches local z to their distance; for example, endpoints (0,0,0)
 * and (0,0,4) give scale (1,1,4).
 */
using UnityEngine;

// The pipe drawn between the two points of a connection.
public class PipeBody : MonoBehaviour
{
    public ConnectionPair connection;

    public unsafe void setup(ConnectionPair connection, bool animateIn)
    {
        this.connection = connection;
        World world = SystemHolder.instance.world;
        Vector3 a = world.get(connection.a)->getPosition(world);
        Vector3 b = world.get(connection.b)->getPosition(world);
        this.transform.position = a;
        this.transform.LookAt(b);
        this.transform.localScale = new Vector3(1, 1, Vector3.Distance(a, b));
    }
}
