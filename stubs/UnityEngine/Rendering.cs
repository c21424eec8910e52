// Stand-in for Unity's UnityEngine.Rendering (written for this project; not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering;

public struct ScriptableRenderContext
{
}

[Flags]
public enum RTClearFlags { None = 0, Color = 1, Depth = 2, All = 3 }

public static class RenderPipelineManager
{
    public static event Action<ScriptableRenderContext, Camera> beginCameraRendering;
    internal static void BeginCamera(Camera camera) => RenderPipelineManager.beginCameraRendering?.Invoke(new ScriptableRenderContext(), camera);
}

public class ContextContainer
{
    internal readonly List<object> items = new();
    public T Get<T>() where T : class => this.items.Find(item => item is T) as T;
}

public class RasterCommandBuffer
{
    public Color? clearColor;
    public readonly List<(Mesh mesh, Matrix4x4 matrix, Material material)> drawnMeshes = new();

    /// <summary>
    /// Only the colour is recorded; depth and stencil are ignored, unlike Unity, which clears the
    /// bound GPU target.
    /// </summary>
    public void ClearRenderTarget(RTClearFlags clearFlags, Color backgroundColor, float depth, uint stencil)
    {
        if ((clearFlags & RTClearFlags.Color) != 0)
            this.clearColor = backgroundColor;
    }

    public void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material) => this.drawnMeshes.Add((mesh, matrix, material));
}
