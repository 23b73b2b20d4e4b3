// Stand-in for Unity's GameObject.CreatePrimitive (engine not available here; nothing is rendered): cube and sphere with meshes and colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class GameObject
    {
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            // Any type but Cube gets this sphere mesh and a SphereCollider, whereas Unity gives
            // capsule, cylinder, plane and quad their own meshes and colliders.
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
            Vector3[] axes = { Vector3.right, Vector3.up, Vector3.forward };
            for (int f = 0; f < 6; f++)
            {
                Vector3 n = axes[f % 3] * (f < 3 ? 1f : -1f), a = axes[(f + 1) % 3], b = axes[(f + 2) % 3];
                v.AddRange(new[] { (n - a - b) * 0.5f, (n - a + b) * 0.5f, (n + a + b) * 0.5f, (n + a - b) * 0.5f });
            }
            return Build(v, "Cube");
        }

        static Mesh SphereMesh()
        {
            const int slices = 16, stacks = 8;
            List<Vector3> v = new List<Vector3>();
            for (int s = 0; s <= stacks; s++)
            {
                double lat = Math.PI * s / stacks;
                for (int l = 0; l <= slices; l++)
                {
                    double lon = 2 * Math.PI * l / slices;
                    v.Add(new Vector3((float)(Math.Sin(lat) * Math.Cos(lon)), (float)Math.Cos(lat), (float)(Math.Sin(lat) * Math.Sin(lon))) * 0.5f);
                }
            }
            return Build(v, "Sphere");
        }

        static Mesh Build(List<Vector3> v, string name)
        {
            Mesh mesh = new Mesh { name = name };
            mesh.SetVertices(v);
            return mesh;
        }
    }
}
