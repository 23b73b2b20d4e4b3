/*
 * Loads part definitions on first request and caches them by ID for the rest of the run. Get reads
 * the part's XML primitive and its JSON mesh, and builds a render mesh with normals, an edge mesh
 * and a line mesh of the bounding box before storing the result. A part with either file missing
 * returns null and is not cached, so a later call checks the disk again.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;
using UnityEngine;

// 读入并缓存零件定义：StreamingAssets/Blocks/<id>.xml（primitive）与 <id>_mesh.json（网格）
public static class BlockManager
{
    private static readonly Dictionary<string, Block> blocks = new Dictionary<string, Block>();
    private static readonly XmlSerializer serializer = new XmlSerializer(typeof(LEGOPrimitive));

    public static Block Get(string id)
    {
        Block block;
        if (blocks.TryGetValue(id, out block))
            return block;
        string path = Application.streamingAssetsPath + "/Blocks/" + id;
        if (!File.Exists(path + ".xml") || !File.Exists(path + "_mesh.json"))
            return null;
        LEGOPrimitive primitive;
        using (FileStream stream = File.OpenRead(path + ".xml"))
            primitive = (LEGOPrimitive)serializer.Deserialize(stream);
        JObject json = JObject.Parse(File.ReadAllText(path + "_mesh.json"));
        // The vertices array is a flat list of x, y, z triples: 9 floats give 3 vertices. The
        // integer division drops any one or two floats left over past the last whole triple.
        float[] v = json["vertices"].ToObject<float[]>();
        int[] indices = json["indices"].ToObject<int[]>();
        Vector3[] vertices = new Vector3[v.Length / 3];
        for (int i = 0; i < vertices.Length; i++)
            vertices[i] = new Vector3(v[i * 3], v[i * 3 + 1], v[i * 3 + 2]);
        Mesh mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.triangles = indices;
        mesh.RecalculateNormals();
        block = new Block
        {
            ID = id,
            Mesh = mesh,
            // Extract 会改写索引，给它一份拷贝
            EdgeMesh = EdgeExtractor.Extract(vertices, (int[])indices.Clone()),
            BoundingMesh = BoxLines(primitive.Bounding.AABB),
            Bounding = primitive.Bounding,
            GeometryBounding = primitive.GeometryBounding,
            Collision = primitive.Collision,
            Connectivity = primitive.Connectivity
        };
        blocks[id] = block;
        return block;
    }

    // 包围盒的 12 条棱（线段网格）
    private static Mesh BoxLines(LEGOPrimitiveBoundingAABB b)
    {
        List<Vector3> corners = new List<Vector3>();
        // The corner index bits pick max over min per axis: bit 1 for x, 2 for y, 4 for z. Corner
        // 5 (binary 101) is therefore (maxX, minY, maxZ).
        for (int i = 0; i < 8; i++)
            corners.Add(new Vector3((i & 1) == 0 ? b.minX : b.maxX, (i & 2) == 0 ? b.minY : b.maxY, (i & 4) == 0 ? b.minZ : b.maxZ));
        List<int> lines = new List<int>();
        // Each corner is joined only to the corners reached by setting one of its clear bits, so
        // each edge is added once. That gives 8 corners times 3 bits, halved, which is 12 lines
        // and 24 indices.
        for (int i = 0; i < 8; i++)
        {
            for (int bit = 1; bit < 8; bit <<= 1)
            {
                if ((i & bit) == 0)
                {
                    lines.Add(i);
                    lines.Add(i | bit);
                }
            }
        }
        Mesh mesh = new Mesh();
        mesh.SetVertices(corners);
        mesh.SetIndices(lines.ToArray(), MeshTopology.Lines, 0);
        return mesh;
    }
}
