// Stand-in for Unity's UnityEngine.Rendering.Universal (written for this project; not Unity's code).
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.Rendering.RenderGraphModule;

namespace UnityEngine.Rendering.Universal;

public enum RenderPassEvent { BeforeRendering = 0, AfterRendering = 1000 }

public abstract class ScriptableRenderPass
{
    public RenderPassEvent renderPassEvent { get; set; }

    public virtual void RecordRenderGraph(RenderGraph renderGraph, ContextContainer frameData)
    {
    }
}

public class UniversalCameraData
{
    public Camera camera;
}

public class UniversalResourceData
{
    public TextureHandle activeColorTexture, activeDepthTexture;
}

public class ScriptableRenderer
{
    private readonly List<ScriptableRenderPass> queue = new();
    public RasterCommandBuffer lastFrame { get; private set; }
    public void EnqueuePass(ScriptableRenderPass pass) => this.queue.Add(pass);

    internal void Render(Camera camera)
    {
        this.lastFrame = new RasterCommandBuffer();
        // Passes run in the order they were enqueued, unlike URP, which sorts them by
        // renderPassEvent, and every pass writes into the same lastFrame buffer.
        foreach (ScriptableRenderPass pass in this.queue.ToArray())
        {
            var graph = new RenderGraph();
            var frameData = new ContextContainer();
            frameData.items.Add(new UniversalCameraData { camera = camera });
            frameData.items.Add(new UniversalResourceData());
            pass.RecordRenderGraph(graph, frameData);
            graph.passes.ForEach(func => func(new RasterGraphContext { cmd = this.lastFrame }));
        }
        this.queue.Clear();
    }
}

public class UniversalAdditionalCameraData
{
    public ScriptableRenderer scriptableRenderer { get; } = new ScriptableRenderer();
}

public static class CameraExtensions
{
    private static readonly ConditionalWeakTable<Camera, UniversalAdditionalCameraData> data = new();
    public static UniversalAdditionalCameraData GetUniversalAdditionalCameraData(this Camera camera) => CameraExtensions.data.GetValue(camera, c => new UniversalAdditionalCameraData());
}
