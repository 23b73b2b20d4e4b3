// Stand-in for Unity's UnityEngine.Mesh (engine not available here; nothing is rendered): keeps its geometry.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector3[] norms = new Vector3[0];
        readonly List<int[]> indices = new List<int[]>();
        readonly List<MeshTopology> topologies = new List<MeshTopology>();

        public Bounds bounds { get; set; }
        public int vertexCount => verts.Length;

        public Vector3[] vertices
        {
            get => (Vector3[])verts.Clone();
            set => verts = (Vector3[])value.Clone();
        }

        public Vector3[] normals
        {
            get => (Vector3[])norms.Clone();
            set => norms = (Vector3[])value.Clone();
        }

        public int[] triangles
        {
            get => indices.Where((ix, i) => topologies[i] == MeshTopology.Triangles).SelectMany(ix => ix).ToArray();
            set
            {
                indices.Clear();
                topologies.Clear();
                SetIndices(value, MeshTopology.Triangles, 0);
            }
        }

        public void SetVertices(List<Vector3> inVertices) => verts = inVertices.ToArray();

        public void SetIndices(int[] indices, MeshTopology topology, int submesh)
        {
            while (this.indices.Count <= submesh)
            {
                this.indices.Add(new int[0]);
                topologies.Add(MeshTopology.Triangles);
            }
            this.indices[submesh] = (int[])indices.Clone();
            topologies[submesh] = topology;
            RecalculateBounds();
        }

        public int[] GetIndices(int submesh) => (int[])indices[submesh].Clone();

        public void UploadMeshData(bool markNoLongerReadable)
        {
        }

        public void RecalculateBounds()
        {
            if (verts.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            Vector3 min = verts[0], max = verts[0];
            foreach (Vector3 v in verts)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        // Area-weighted face normals summed at each vertex.
        public void RecalculateNormals()
        {
            norms = new Vector3[verts.Length];
            int[] t = triangles;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                Vector3 n = Vector3.Cross(verts[t[i + 1]] - verts[t[i]], verts[t[i + 2]] - verts[t[i]]);
                for (int k = 0; k < 3; k++)
                {
                    norms[t[i + k]] += n;
                }
            }
            for (int i = 0; i < norms.Length; i++)
            {
                norms[i] = norms[i].normalized;
            }
        }
    }
}
