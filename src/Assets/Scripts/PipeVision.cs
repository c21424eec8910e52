/*
 * URP render pass that replaces a camera's image with a pipe-vision view, plus a component that
 * queues the pass for its own camera while enabled. On each execution the pass clears to black and
 * adds hits from random rays on physics layer 6 to a persistent point pool, drawn as short red
 * marks. It then draws directed pipe connections as gold lines and draws wireframes of allocated
 * props that have at least one connected connection point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.RenderGraphModule;
using UnityEngine.Rendering.Universal;

public class PipeVisionRenderPass : ScriptableRenderPass
{
    private class PassData
    {
    }

    /// <summary>
    /// Set each time the graph is recorded, then read when the pass executes.
    /// </summary>
    private Camera camera;
    private LinesBatch scannerLinesBatch;
    private LinesBatch pipeLinesBatch;

    /// <summary>
    /// Shared non-alloc buffer for every raycast in the pass, so one ray reports at most 64 hits.
    /// </summary>
    private RaycastHit[] hits = new RaycastHit[64];
    private RaycastHitComparer raycastHitComparer = new RaycastHitComparer();
    private System.Random random = new System.Random();
    /// <summary>
    /// Scanner points kept across frames. Each hit overwrites a random slot, so old points are
    /// replaced at random rather than in order.
    /// </summary>
    private Vector3[] hitPoints = new Vector3[30000];
    /// <summary>
    /// Wireframe batches per prototype, created lazily: full meshes for nearby props and bounds
    /// boxes for the rest.
    /// </summary>
    private Dictionary<PropPrototypeId, WireframeBatch> wireframeBatches = new Dictionary<PropPrototypeId, WireframeBatch>();
    private Dictionary<PropPrototypeId, WireframeBatch> wireframeBoxBatches = new Dictionary<PropPrototypeId, WireframeBatch>();

    public PipeVisionRenderPass()
    {
        // AfterRendering places the pass after the camera's normal rendering, so its full clear
        // replaces that image.
        renderPassEvent = RenderPassEvent.AfterRendering;
    }

    // RecordRenderGraph is where the RenderGraph handle can be accessed, through which render passes can be added to the graph.
    // FrameData is a context container through which URP resources can be accessed and managed.
    public override void RecordRenderGraph(RenderGraph renderGraph, ContextContainer frameData)
    {
        using (var builder = renderGraph.AddRasterRenderPass<PassData>("PipeVision pass", out var passData))
        {
            UniversalCameraData cameraData = frameData.Get<UniversalCameraData>();
            camera = cameraData.camera;
            UniversalResourceData resourceData = frameData.Get<UniversalResourceData>();

            builder.SetRenderAttachment(resourceData.activeColorTexture, 0);
            builder.SetRenderAttachmentDepth(resourceData.activeDepthTexture);

            builder.SetRenderFunc((PassData data, RasterGraphContext context) => ExecutePass(data, context));
        }
    }

    unsafe private void ExecutePass(PassData data, RasterGraphContext context)
    {
        if (scannerLinesBatch == null)
        {
            scannerLinesBatch = new LinesBatch();
            pipeLinesBatch = new LinesBatch();
        }

        // Clears color to black and depth to 1, so everything below is drawn over an empty frame.
        context.cmd.ClearRenderTarget(RTClearFlags.All, Color.black, 1f, 0);

        Vector3 origin = camera.transform.position;
        
        // A forward ray of up to 100 units on layer 6 finds the surface ahead. The first sorted
        // hit then sets a second origin 1.5 units back toward the camera.
        int hitCount = Physics.RaycastNonAlloc(new Ray(camera.transform.position, camera.transform.forward), hits, 100f, 1 << 6);
        if (hitCount > 0)
        {
            // RaycastNonAlloc gives hits in no fixed order. Only the first hitCount entries are
            // sorted; the rest of the buffer holds stale hits.
            Array.Sort(hits, 0, hitCount, raycastHitComparer);

            Vector3 scopeZeroToRailing = camera.transform.position - hits[0].point;
            Vector3 scopeZeroDir = scopeZeroToRailing.normalized;
            origin = hits[0].point + scopeZeroDir * 1.5f;
        }

        // Twenty random rays per frame. Rays i = 0 to 3 (raysCount / 6 rounded down, inclusive)
        // start at the offset origin, and the other 16 start at the camera.
        int raysCount = 20;
        for (int i = 0; i < raysCount; i++)
        {
            Vector3 dir = new Vector3((float)(random.NextDouble() * 2 - 1), (float)(random.NextDouble() * 2 - 1), (float)(random.NextDouble() * 2 - 1));
            int rayHits = Physics.RaycastNonAlloc(new Ray(i <= raysCount / 6 ? origin : camera.transform.position, dir), hits, 100f, 1 << 6);
            for (int j = 0; j < rayHits; j++)
            {
                // Every hit of every ray, not just the first, goes into a random slot of
                // hitPoints.
                hitPoints[random.Next(0, hitPoints.Length)] = hits[j].point;
            }
        }

        scannerLinesBatch.start();
        // All 30000 slots are drawn every frame as 0.1-unit vertical marks. Slots never written
        // stay at the world origin.
        for (int i = 0; i < hitPoints.Length; i++)
        {
            scannerLinesBatch.strokeLineWorld(hitPoints[i], hitPoints[i] + new Vector3(0.0f, 0.1f, 0.0f), 5.0f, Color.red);
        }
        scannerLinesBatch.end(context);

        pipeLinesBatch.start();
        foreach (var directedConnection in SystemHolder.instance.world.directedConnections)
        {
            ConnectionPointHandle apHandle = directedConnection.a;
            Vector3 aPos = (*apHandle.p).getPosition(SystemHolder.instance.world);
            ConnectionPointHandle bpHandle = directedConnection.b;
            Vector3 bPos = (*bpHandle.p).getPosition(SystemHolder.instance.world);
            pipeLinesBatch.strokeLineWorld(aPos, bPos, 5.0f, Color.gold);
        }
        pipeLinesBatch.end(context);

        // All batches are started before the prop loop, because a prop may add to any of them.
        // They are ended only after the loop.
        foreach (var entry in wireframeBoxBatches)
        {
            entry.Value.start();
        }
        foreach (var entry in wireframeBatches)
        {
            entry.Value.start();
        }

        for (int i = 0; i < SystemHolder.instance.world.props.slabs.size; i++)
        {
            Prop* prop = SystemHolder.instance.world.props.slabs.get(i);

            if (prop->slabHeader.allocated)
            {
                if (prop->prototypeId == PropPrototypeId.IntermediatePipeSphere)
                {
                    continue;
                }

                // A prop is drawn only if some connection point on one of its nodes has
                // connectedTo set. Both loops stop at the first such point.
                bool hasConnectionPoints = false;
                for (int nodeIndex = 0; nodeIndex < prop->nodeCount; nodeIndex++)
                {
                    Node* node = prop->getNode(nodeIndex).p;
                    for (int pointIndex = 0; pointIndex < node->connectionPointCount; pointIndex++)
                    {
                        ConnectionPointHandle handle = node->getConnectionPoint(pointIndex);
                        if (handle.p->connectedTo != null)
                        {
                            hasConnectionPoints = true;
                            break;
                        }
                    }
                    if (hasConnectionPoints)
                    {
                        break;
                    }
                }

                if (!hasConnectionPoints)
                {
                    continue;
                }

                Vector3 position = (Vector3)prop->position;

                PropPrototype prototype = PropPrototypes.instance[prop->prototypeId];
                WireframeBatch wireframeBatch;
                // Props that have a wireframe triangle mesh and are within 100 units (squared
                // distance under 10000) get the full mesh. All others get a box built from the
                // prototype bounds; for example, at 120 units every prop uses the box.
                if (prototype.wireframeTriangleMesh != null && (position - camera.transform.position).sqrMagnitude < 100 * 100)
                {
                    wireframeBatches.TryGetValue(prop->prototypeId, out wireframeBatch);
                    if (wireframeBatch == null)
                    {
                        wireframeBatch = new WireframeBatch();
                        wireframeBatch.setMesh(prototype.wireframeComplexMesh, prototype.wireframeTriangleMesh);
                        wireframeBatches[prop->prototypeId] = wireframeBatch;
                    }
                }
                else
                {
                    wireframeBoxBatches.TryGetValue(prop->prototypeId, out wireframeBatch);
                    if (wireframeBatch == null)
                    {
                        wireframeBatch = new WireframeBatch();
                        wireframeBatch.setMeshFromPropBounds(prototype.bounds);
                        wireframeBoxBatches[prop->prototypeId] = wireframeBatch;
                    }
                }
                Quaternion rotation = Quaternion.Euler((Vector3)prop->eulerRotation);
                wireframeBatch.add(Matrix4x4.Translate(position) * Matrix4x4.Rotate(rotation));
            }
        }

        foreach (var entry in wireframeBatches)
        {
            entry.Value.end(context);
        }
        foreach (var entry in wireframeBoxBatches)
        {
            entry.Value.end(context);
        }
    }
}

public class PipeVision : MonoBehaviour
{
    PipeVisionRenderPass renderPass;
    Camera thisCamera;

    public void OnEnable()
    {
        if (renderPass == null)
        {
            renderPass = new PipeVisionRenderPass();
        }
        thisCamera = GetComponent<Camera>();
        // Subscribing here and unsubscribing in OnDisable keeps the pass queued only while the
        // component is enabled.
        RenderPipelineManager.beginCameraRendering += InjectRenderPass;
    }

    void OnDisable()
    {
        RenderPipelineManager.beginCameraRendering -= InjectRenderPass;
    }

    void InjectRenderPass(ScriptableRenderContext context, Camera camera)
    {
        // beginCameraRendering fires for every camera, so only this GameObject's camera receives
        // the pass.
        if (camera == thisCamera)
        {
            var cameraData = camera.GetUniversalAdditionalCameraData();
            cameraData.scriptableRenderer.EnqueuePass(renderPass);
        }
    }
}
