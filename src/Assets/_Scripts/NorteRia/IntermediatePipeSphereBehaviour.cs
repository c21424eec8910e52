/*
 * Shows a sphere mesh on a pipe junction only when every connection point of node 0 is attached to
 * an existing counterpart. The check runs on a staggered subset of ticks. resetVisualisation sizes
 * the collider from the pipe type of the first connection point.
 */
using UnityEngine;

public class IntermediatePipeSphereBehaviour : PropBehaviour
{
    [SerializeField] private GameObject sphereMesh;

    public IntermediatePipeSphereBehaviour() : base(PropPrototypeId.IntermediatePipeSphere)
    {
    }

    public override unsafe void Update()
    {
        // Each instance checks on one tick out of every 6, chosen by instance ID modulo 6.
        var frameOffset = 6UL;
        if ((ulong)this.gameObject.GetInstanceID() % frameOffset != SystemHolder.instance.world.data.currentTick % frameOffset)
        {
            return;
        }
        var prop = this.propHandle.p;
        var node = prop->getNode(0).p;
        var allConnected = true;
        // The loop stops at the first connection point whose connectedTo handle no longer
        // resolves. If node 0 has no connection points, the sphere stays visible.
        for (var i = 0; i < node->connectionPointCount; ++i)
        {
            var cpH = node->getConnectionPoint(i);
            var cp = SystemHolder.instance.world.get(cpH);
            var otherCp = SystemHolder.instance.world.tryGet(cp->connectedTo);
            if (otherCp == null)
            {
                allConnected = false;
                break;
            }
        }
        this.sphereMesh.SetActive(allConnected);
    }

    public override unsafe void resetVisualisation(bool isNewlyCreated)
    {
        base.resetVisualisation(isNewlyCreated);
        var prop = this.propHandle.p;
        var node = SystemHolder.instance.world.get(prop->getNode(0));
        var cp = SystemHolder.instance.world.get(node->getConnectionPoint(0));
        // The collider radius comes from the pipe type of connection point 0 alone.
        this.GetComponent<SphereCollider>().radius = Constants.pipeTypeRadii[cp->pipeType];
    }
}
