// Stand-in for Unity's UnityEngine.Rendering.RenderGraphModule (written for this project; not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering.RenderGraphModule;

public delegate void BaseRenderFunc<PassData, ContextType>(PassData data, ContextType renderGraphContext);

public struct TextureHandle
{
}

public class RasterGraphContext
{
    public RasterCommandBuffer cmd { get; internal set; }
}

public interface IRasterRenderGraphBuilder : IDisposable
{
    void SetRenderAttachment(TextureHandle tex, int index);
    void SetRenderAttachmentDepth(TextureHandle tex);
    void SetRenderFunc<PassData>(BaseRenderFunc<PassData, RasterGraphContext> renderFunc) where PassData : class, new();
}

public class RenderGraph
{
    internal readonly List<Action<RasterGraphContext>> passes = new();

    public IRasterRenderGraphBuilder AddRasterRenderPass<PassData>(string passName, out PassData passData) where PassData : class, new()
    {
        passData = new PassData();
        return new Builder(this, passData);
    }

    private sealed class Builder : IRasterRenderGraphBuilder
    {
        private readonly RenderGraph graph;
        private readonly object data;
        private Action<RasterGraphContext> func;

        internal Builder(RenderGraph graph, object data)
        {
            this.graph = graph;
            this.data = data;
        }

        /// <summary>
        /// Attachments are ignored here, unlike Unity, which binds the given textures as the pass's
        /// render targets.
        /// </summary>
        public void SetRenderAttachment(TextureHandle tex, int index)
        {
        }

        public void SetRenderAttachmentDepth(TextureHandle tex)
        {
        }

        public void SetRenderFunc<PassData>(BaseRenderFunc<PassData, RasterGraphContext> renderFunc) where PassData : class, new()
        {
            this.func = context => renderFunc((PassData)this.data, context);
        }

        public void Dispose()
        {
            if (this.func != null)
                this.graph.passes.Add(this.func);
        }
    }
}
