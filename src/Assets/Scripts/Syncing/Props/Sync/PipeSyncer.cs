/*
 * Keeps pooled pipe GameObjects in step with the world's directed connections near the player.
 * Each sync first returns to their pool any pipes whose connection is gone or whose nearer end is
 * over 100 units away. It then creates pipes for connections that have an end within 90 units and
 * no live object yet. Objects are keyed by connection and pipe type, with one pool per type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PipeSyncer
{
    private World world;
    /// <summary>
    /// Prefab and pool per PipeType, filled for every enum value in the constructor.
    /// </summary>
    private Dictionary<PipeType, PipeBody> pipePrefabs = new();
    private Dictionary<PipeType, GameObjectPool<PipeBody>> objectPools = new();
    private Dictionary<PipeKey, PipeBody> liveObjects = new();

    /// <summary>
    /// Dictionary key combining connection and pipe type; equality and hashing use both fields.
    /// </summary>
    private struct PipeKey : IEquatable<PipeKey>
    {
        public ConnectionPair connection;
        public PipeType pipeType;

        public bool Equals(PipeKey other)
        {
            return connection.Equals(other.connection) && pipeType == other.pipeType;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(connection, pipeType);
        }

    }

    public PipeSyncer(World world)
    {
        this.world = world;
        foreach (PipeType pipeType in Enum.GetValues(typeof(PipeType)))
        {
            pipePrefabs[pipeType] = Resources.Load<GameObject>("PipePrefabReal" + pipeType.ToString()).GetComponent<PipeBody>();
            SUtil.ReleaseAssert(pipePrefabs[pipeType] != null, "");
            objectPools[pipeType] = new GameObjectPool<PipeBody>();
        }
    }
    /// <summary>
    /// A pipe stays alive while its connection exists and either end is within 100 units of the
    /// player (squared distance at most 10000).
    /// </summary>
    private unsafe bool isStillAlive(PipeBody liveObject)
    {
        if (!world.directedConnections.Contains(liveObject.connection))
        {
            return false;
        }

        ConnectionPoint* aPoint = world.get(liveObject.connection.a);
        ConnectionPoint* bPoint = world.get(liveObject.connection.b);
        float aSqrDistance = ((*aPoint).getPosition(world) - SystemHolder.instance.playerObject.transform.position).sqrMagnitude;
        float bSqrDistance = ((*bPoint).getPosition(world) - SystemHolder.instance.playerObject.transform.position).sqrMagnitude;
        if (Math.Min(aSqrDistance, bSqrDistance) > 100 * 100)
        {
            return false;
        }

        return true;
    }

    public unsafe void sync(bool isInitialSync)
    {
        // Destroy old pipes first
        {
            List<PipeKey> cleanUpList = null;

            // It's not safe to destroy objects while iterating the hash map
            foreach (var liveObjectEntry in liveObjects)
            {
                if (!isStillAlive(liveObjectEntry.Value))
                {
                    var liveObject = liveObjectEntry.Value;
                    objectPools[liveObjectEntry.Key.pipeType].destroy(liveObject);
                    // The list is allocated only when something is removed.
                    cleanUpList ??= new List<PipeKey>();
                    cleanUpList.Add(liveObjectEntry.Key);
                }
            }

            if (cleanUpList != null)
            {
                foreach (var key in cleanUpList)
                {
                    liveObjects.Remove(key);
                }
            }
        }

        foreach (var connection in world.directedConnections)
        {
            ConnectionPoint* aPoint = world.get(connection.a);
            ConnectionPoint* bPoint = world.get(connection.b);
            float aSqrDistance = ((*aPoint).getPosition(world) - SystemHolder.instance.playerObject.transform.position).sqrMagnitude;
            float bSqrDistance = ((*bPoint).getPosition(world) - SystemHolder.instance.playerObject.transform.position).sqrMagnitude;
            float closestSqrDistance = Math.Min(aSqrDistance, bSqrDistance);

            // Creation uses a tighter 90-unit radius than the 100-unit removal test, so a pipe
            // between 90 and 100 units away is kept but not created.
            if (closestSqrDistance <= 90.0f * 90.0f)
            {
                // The pipe type comes from the connection's a end.
                var key = new PipeKey { connection = connection, pipeType = (*aPoint).pipeType };
                PipeBody pipeBody = null;
                if (!liveObjects.TryGetValue(key, out pipeBody))
                {
                    pipeBody = objectPools[key.pipeType].instantiate(pipePrefabs[key.pipeType], null);
                    liveObjects[key] = pipeBody;
                    pipeBody.transform.SetParent(SystemHolder.instance.liveListObject.transform);
                    // Pipes animate in only after the initial sync and when an end is closer than
                    // 50 units. For example, a new connection 70 units away appears without
                    // animation.
                    bool shouldAnimateIn = !isInitialSync && closestSqrDistance < 50.0f * 50.0f;
                    pipeBody.setup(connection, shouldAnimateIn);
                }
            }
        }


    }
}
