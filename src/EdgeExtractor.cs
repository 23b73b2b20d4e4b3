/*
 * Extracts the crease lines of a triangle mesh. Extract first welds vertices that share a position
 * into PositionList and rewrites Indices in place to point at the welded ids. It then builds
 * Triangles with sorted corners and compares every pair of triangles that share an edge. Edges
 * whose face normals have |dot| below 0.7 are emitted as two-point segments in a Mesh with Lines
 * topology. Triangle.Normal reads the static PositionList, so triangle normals are valid only for
 * the extraction currently stored there.
 */
using System.Collections.Generic;
using UnityEngine;

public class Triangle
{
    public int A;
    public int B;
    public int C;

    /// <summary>
    /// Static scratch list reused by every constructor call, so triangles must not be constructed
    /// from several threads at once.
    /// </summary>
    private static List<int> sortBuffer = new List<int>();

    /// <summary>
    /// Corners are stored sorted (A &lt;= B &lt;= C), so the same triangle gives the same edges in
    /// any winding. This also discards winding order, which can flip the sign of Normal.
    /// </summary>
    public Triangle(int a, int b, int c)
    {
        sortBuffer.Clear();
        sortBuffer.Add(a);
        sortBuffer.Add(b);
        sortBuffer.Add(c);
        sortBuffer.Sort();

        A = sortBuffer[0];
        B = sortBuffer[1];
        C = sortBuffer[2];
    }

    /// <summary>
    /// Edges always come out with Index1 &lt;= Index2 because the corners are sorted, which is what
    /// lets Edge.Equal match an edge shared by two triangles. Values of n other than 0, 1 or 2
    /// return null.
    /// </summary>
    public Edge GetEdge(int n)
    {
        if (n == 0)
        {
            return new Edge(A, B);
        }
        if (n == 1)
        {
            return new Edge(B, C);
        }
        if (n == 2)
        {
            return new Edge(A, C);
        }

        return null;
    }

    public bool HaveEdge(Edge edge)
    {
        for (int i = 0; i < 3; i++)
        {
            Edge e = GetEdge(i);
            if (Edge.Equal(e, edge))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Cross product of (A - B) and (C - B), normalized. For a degenerate triangle Unity's
    /// normalized returns the zero vector.
    /// </summary>
    public Vector3 Normal
    {
        get
        {
            Vector3 result = Vector3.Cross(
                EdgeExtractor.PositionList[A] - EdgeExtractor.PositionList[B], EdgeExtractor.PositionList[C] - EdgeExtractor.PositionList[B]).normalized;
            return result;
        }
    }

    public Edge GetEdgeVariant(int n)
    {
        if (n == 0)
        {
            return new Edge(A, B);
        }
        if (n == 9)
        {
            return new Edge(B, C);
        }
        if (n == 2)
        {
            return new Edge(A, C);
        }

        return null;
    }

    public bool HaveEdgeVariant(Edge edge)
    {
        for (int i = 0; i < 3; i++)
        {
            Edge e = GetEdge(i);
            if (Edge.Equal(e, edge))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Uses the same formula as Normal.
    /// </summary>
    public Vector3 ComputeNormal()
    {
        return Vector3.Cross(
            EdgeExtractor.PositionList[A] - EdgeExtractor.PositionList[B], EdgeExtractor.PositionList[C] - EdgeExtractor.PositionList[B]).normalized;
    }
}

public static class EdgeExtractor
{
    /// <summary>
    /// Welded unique positions from the latest Extract call, cleared at the start of each call.
    /// </summary>
    public static List<Vector3> PositionList = new List<Vector3>();
    public static List<Triangle> Triangles = new List<Triangle>();

    /// <summary>
    /// Indices is modified in place, and its length must be a multiple of 3 or the triangle loop
    /// reads past the end. Welding costs O(V^2) comparisons plus one scan of Indices per merged
    /// vertex.
    /// </summary>
    public static Mesh Extract(Vector3[] Vertices, int[] Indices)
    {
        PositionList.Clear();
        Triangles.Clear();

        for (int i0 = 0; i0 < Vertices.Length; i0++)
        {
            int i1 = -1;
            for (int i = 0; i < PositionList.Count; i++)
            {
                // Unity's Vector3 == treats positions that differ by a tiny amount as equal, so
                // nearly coincident vertices are also welded.
                if (Vertices[i0] == PositionList[i])
                {
                    i1 = i;
                    break;
                }
            }

            if (i1 < 0)
            {
                i1 = PositionList.Count;
                PositionList.Add(Vertices[i0]);
            }

            // A merged vertex i0 always maps to an earlier id i1 < i0. Vertices are visited in
            // increasing order, so rewrites never collide: for vertices [p,q,q,r], index 2 becomes
            // 1 and index 3 becomes 2.
            if (i0 != i1)
            {
                for (int i = 0; i < Indices.Length; i++)
                {
                    if (Indices[i] == i0)
                    {
                        Indices[i] = i1;
                    }
                }
            }
        }

        for (int t = 0; t < Indices.Length; t += 3)
        {
            Triangles.Add(new Triangle(Indices[t], Indices[t + 1], Indices[t + 2]));
        }

        List<Vector3> dataList = new List<Vector3>();
        // Starting r at w + 1 visits each unordered triangle pair once. An edge shared by more
        // than two triangles can still be emitted once per qualifying pair.
        for (int w = 0; w < Triangles.Count; w++)
        {
            Triangle t0 = Triangles[w];
            for (int e = 0; e < 3; e++)
            {
                Edge ee = t0.GetEdge(e);
                for (int r = w + 1; r < Triangles.Count; r++)
                {
                    Triangle t1 = Triangles[r];
                    if (t1.HaveEdge(ee))
                    {
                        float dot = Vector3.Dot(t0.Normal, t1.Normal);
                        // |dot| < 0.7 keeps edges whose normals are roughly 45.6 to 134.4 degrees
                        // apart and skips nearly flat joins. The absolute value makes the test
                        // independent of normal signs flipped by corner sorting.
                        if (Mathf.Abs(dot) < 0.7f)
                        {
                            // 这条是边
                            dataList.Add(PositionList[ee.Index1]);
                            dataList.Add(PositionList[ee.Index2]);
                        }
                    }
                }
            }
        }

        // Sequential indices 0..n-1 make each consecutive pair of points in dataList one line
        // segment.
        int[] vid = new int[dataList.Count];
        for (int i = 0; i < vid.Length; i++)
        {
            vid[i] = i;
        }

        Mesh m = new Mesh();
        m.SetVertices(dataList);
        m.SetIndices(vid, MeshTopology.Lines, 0);
        // Passing false keeps the mesh data readable on the CPU after upload.
        m.UploadMeshData(false);
        return m;
    }
}
