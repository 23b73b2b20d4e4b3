// Stand-in for Unity's UnityEngine.Mesh (engine not available here; nothing is rendered): keeps its vertices.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];

        public Vector3[] vertices
        {
            get => (Vector3[])verts.Clone();
            set => verts = (Vector3[])value.Clone();
        }

        // Faces and lines are not kept: nothing reads them back.
        public int[] triangles
        {
            set { }
        }

        public void SetVertices(List<Vector3> inVertices) => verts = inVertices.ToArray();

        public void SetIndices(int[] indices, MeshTopology topology, int submesh)
        {
        }

        public void UploadMeshData(bool markNoLongerReadable)
        {
        }

        public void RecalculateNormals()
        {
        }
    }
}
