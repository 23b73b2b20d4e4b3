/*
 * Plain data holder for a part definition. It has a render mesh, edge and bounding line meshes,
 * parent and mesh transforms (both scales default to one), and the bounding, collision and
 * connectivity data read from the part's primitive file.
 */
using UnityEngine;

// 一种零件的定义（由 BlockManager 读入并缓存，所有实例共用）
public class Block
{
    public string ID;
    public Mesh Mesh;
    public Mesh EdgeMesh;
    public Mesh BoundingMesh;
    public Vector3 ParentPosition;
    public Vector3 ParentRotation;
    public Vector3 ParentScale = Vector3.one;
    public Vector3 MeshPosition;
    public Vector3 MeshRotation;
    public Vector3 MeshScale = Vector3.one;
    public LEGOPrimitiveBounding Bounding;
    public LEGOPrimitiveGeometryBounding GeometryBounding;
    public LEGOPrimitiveCollision Collision;
    public LEGOPrimitiveConnectivity Connectivity;
}
