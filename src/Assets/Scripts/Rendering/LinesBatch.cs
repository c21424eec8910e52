/*
 * Collects line segments as vertex pairs, one colour per vertex, between start and end, then
 * uploads them into one reused mesh and queues a single draw on the render graph's command buffer.
 * start must run before each batch, or the last batch's lines are drawn again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.RenderGraphModule;

// Lines gathered between start and end, drawn as one mesh.
public class LinesBatch
{
    private readonly List<Vector3> vertices = new List<Vector3>();
    private readonly List<Color> colors = new List<Color>();
    private readonly Mesh mesh = new Mesh();
    private readonly Material material = new Material();

    public void start()
    {
        this.vertices.Clear();
        this.colors.Clear();
    }

    public void strokeLineWorld(Vector3 from, Vector3 to, float width, Color color)
    {
        this.vertices.Add(from);
        this.vertices.Add(to);
        this.colors.Add(color);
        this.colors.Add(color);
    }

    public void end(RasterGraphContext context)
    {
        // Vertices and colours stay the same length because each line adds two of each.
        this.mesh.vertices = this.vertices.ToArray();
        this.mesh.colors = this.colors.ToArray();
        context.cmd.DrawMesh(this.mesh, Matrix4x4.identity, this.material);
    }
}
