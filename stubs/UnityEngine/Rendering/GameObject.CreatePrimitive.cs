// Stand-in for Unity's GameObject.CreatePrimitive (engine not available here; nothing is rendered): cube and sphere with meshes and colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class GameObject
    {
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            if (type != PrimitiveType.Cube && type != PrimitiveType.Sphere)
            {
                throw new NotSupportedException("CreatePrimitive(" + type + ") is not available in the stand-in.");
            }
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>().sharedMesh = type == PrimitiveType.Cube ? CubeMesh() : SphereMesh();
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" };
            if (type == PrimitiveType.Cube)
            {
                go.AddComponent<BoxCollider>();
            }
            else
            {
                go.AddComponent<SphereCollider>();
            }
            return go;
        }

        static Mesh CubeMesh()
        {
            List<Vector3> v = new List<Vector3>();
            List<int> t = new List<int>();
            Vector3[] axes = { Vector3.right, Vector3.up, Vector3.forward };
            for (int f = 0; f < 6; f++)
            {
                Vector3 n = axes[f % 3] * (f < 3 ? 1f : -1f), a = axes[(f + 1) % 3], b = axes[(f + 2) % 3];
                int i = v.Count;
                v.AddRange(new[] { (n - a - b) * 0.5f, (n - a + b) * 0.5f, (n + a + b) * 0.5f, (n + a - b) * 0.5f });
                Triangle(v, t, i, i + 1, i + 2, n);
                Triangle(v, t, i, i + 2, i + 3, n);
            }
            return Build(v, t, "Cube");
        }

        static Mesh SphereMesh()
        {
            const int slices = 16, stacks = 8;
            List<Vector3> v = new List<Vector3>();
            List<int> t = new List<int>();
            for (int s = 0; s <= stacks; s++)
            {
                double lat = Math.PI * s / stacks;
                for (int l = 0; l <= slices; l++)
                {
                    double lon = 2 * Math.PI * l / slices;
                    v.Add(new Vector3((float)(Math.Sin(lat) * Math.Cos(lon)), (float)Math.Cos(lat), (float)(Math.Sin(lat) * Math.Sin(lon))) * 0.5f);
                }
            }
            for (int s = 0; s < stacks; s++)
            {
                for (int l = 0; l < slices; l++)
                {
                    int a = s * (slices + 1) + l, b = a + slices + 1;
                    Triangle(v, t, a, b, b + 1, v[a] + v[b + 1]);
                    Triangle(v, t, a, b + 1, a + 1, v[a] + v[b + 1]);
                }
            }
            return Build(v, t, "Sphere");
        }

        // Adds a triangle wound so that its face normal points along outward (Unity's Cross(b - a, c - a) convention), skipping degenerate ones.
        static void Triangle(List<Vector3> v, List<int> t, int a, int b, int c, Vector3 outward)
        {
            float d = Vector3.Dot(Vector3.Cross(v[b] - v[a], v[c] - v[a]), outward);
            if (d != 0f)
            {
                t.AddRange(d > 0f ? new[] { a, b, c } : new[] { a, c, b });
            }
        }

        static Mesh Build(List<Vector3> v, List<int> t, string name)
        {
            Mesh mesh = new Mesh { name = name };
            mesh.SetVertices(v);
            mesh.triangles = t.ToArray();
            mesh.RecalculateNormals();
            return mesh;
        }
    }
}
