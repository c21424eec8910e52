/*
 * Draws the same wireframe meshes at many placements: setMesh or setMeshFromPropBounds picks the
 * meshes, start clears the placements, add queues matrices, and end draws every mesh at every
 * matrix. The meshes persist across batches; only the matrices are cleared by start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.RenderGraphModule;

// One wireframe mesh drawn at each matrix added between start and end.
public class WireframeBatch
{
    private Mesh[] meshes;
    private readonly List<Matrix4x4> matrices = new List<Matrix4x4>();
    private readonly Material material = new Material();

    public void start()
    {
        this.matrices.Clear();
    }

    public void setMesh(Mesh complexMesh, Mesh triangleMesh)
    {
        this.meshes = new[] { complexMesh, triangleMesh };
    }

    // The twelve edges of a box of that size, as a line mesh
    public void setMeshFromPropBounds(Vector3 bounds)
    {
        Vector3 corner(int i)
        {
            // Bits 0, 1 and 2 of i pick the sign on x, y and z; bounds is the full size, halved so
            // the box is centred on the origin, e.g. bounds (2,2,2) puts corners at ±1.
            return new Vector3((i & 1) == 0 ? -bounds.x : bounds.x, (i & 2) == 0 ? -bounds.y : bounds.y, (i & 4) == 0 ? -bounds.z : bounds.z) * 0.5f;
        }

        List<Vector3> vertices = new List<Vector3>();
        for (int i = 0; i < 8; i++)
        {
            // Axis takes the values 1, 2 and 4; an edge is added only from the corner whose bit
            // for that axis is 0, so each of the 12 edges appears once, as 24 vertices; corner 0
            // pairs with corners 1, 2 and 4.
            for (int axis = 1; axis < 8; axis <<= 1)
            {
                if ((i & axis) == 0)
                {
                    vertices.Add(corner(i));
                    vertices.Add(corner(i | axis));
                }
            }
        }
        this.meshes = new[] { new Mesh { vertices = vertices.ToArray() } };
    }

    public void add(Matrix4x4 matrix)
    {
        this.matrices.Add(matrix);
    }

    public void end(RasterGraphContext context)
    {
        foreach (Matrix4x4 matrix in this.matrices)
        {
            foreach (Mesh mesh in this.meshes)
            {
                context.cmd.DrawMesh(mesh, matrix, this.material);
            }
        }
    }
}
