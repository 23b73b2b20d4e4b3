/*
 * Static helpers for editor geometry: tolerance comparisons against E, a clamped acos, grid and
 * step snapping, and size, centre and radius measures for the LEGO primitive bounding types. It
 * also holds Transform extension setters and a debug cross drawer. Each method stands alone, and E
 * is the only state they share.
 */
using UnityEngine;


public static class Helper
{
    /// <summary>
    /// Tolerance for Equal and IsAlign; a difference of exactly E still counts as equal.
    /// </summary>
    public const float E = 0.004f;

    /// <summary>
    /// Compares each axis on its own, not by distance, so all three components may each differ by
    /// up to E.
    /// </summary>
    public static bool Equal(Vector3 a, Vector3 b)
    {
        if (Mathf.Abs(a.x - b.x) > E)
            return false;
        if (Mathf.Abs(a.y - b.y) > E)
            return false;
        if (Mathf.Abs(a.z - b.z) > E)
            return false;
        return true;
    }

    public static bool Equal(float a, float b)
    {
        if (Mathf.Abs(a - b) > E)
            return false;
        return true;
    }

    /// <summary>
    /// Draws three axis lines of length 2*scale crossing at p, shown in the Scene view for time
    /// seconds.
    /// </summary>
    public static void DebugDrawPoint(Vector3 p, Color c, float time, float scale)
    {
        Debug.DrawLine(p - Vector3.up * scale, p + Vector3.up * scale, c, time);
        Debug.DrawLine(p - Vector3.right * scale, p + Vector3.right * scale, c, time);
        Debug.DrawLine(p - Vector3.forward * scale, p + Vector3.forward * scale, c, time);
    }

    public static void Reset(this Transform t)
    {
        t.localEulerAngles = new Vector3();
        t.localPosition = new Vector3();
        t.localScale = new Vector3(1, 1, 1);
    }

    public static void Set(this Transform t, Vector3 p, Vector3 e, Vector3 s)
    {
        t.localPosition = p;
        t.localEulerAngles = e;
        t.localScale = s;
    }

    /// <summary>
    /// Forces local scale to one, then copies only world position and rotation from o; o's scale is
    /// not copied.
    /// </summary>
    public static void CopyFrom(this Transform t, Transform o)
    {
        if(t.localScale != new Vector3(1f, 1f, 1f))
            t.localScale = new Vector3(1f, 1f, 1f);        
        t.SetPositionAndRotation(o.position, o.rotation);
    }

    public static Vector3 GetCenter(this LEGOPrimitiveGeometryBounding b)
    {
        return new Vector3(b.AABB.minX + b.AABB.maxX, b.AABB.minY + b.AABB.maxY, b.AABB.minZ + b.AABB.maxZ) * 0.5f;
    }

    /// <summary>
    /// Half the box diagonal, so a sphere at GetCenter with this radius encloses the box.
    /// </summary>
    public static float GetRadius(this LEGOPrimitiveGeometryBounding b)
    {
        return Vector3.Distance(new Vector3(b.AABB.minX, b.AABB.minY, b.AABB.minZ), new Vector3(b.AABB.maxX, b.AABB.maxY, b.AABB.maxZ)) * 0.5f;
    }

    /// <summary>
    /// Measures from the origin, not from the box centre: the larger distance of the min and max
    /// corners. Example: min (-1,0,0) and max (3,0,0) give 3, while GetRadius gives 2.
    /// </summary>
    public static float GetR(this LEGOPrimitiveGeometryBounding b)
    {
        var minCorner = new Vector3(b.AABB.minX, b.AABB.minY, b.AABB.minZ);
        var maxCorner = new Vector3(b.AABB.maxX, b.AABB.maxY, b.AABB.maxZ);
        float minLen = minCorner.magnitude;
        float maxLen = maxCorner.magnitude;
        float result;
        if (maxLen > minLen)
            result = maxLen;
        else
            result = minLen;
        return result;

    }

    /// <summary>
    /// Clamping to [-1,1] means a dot product pushed just past one by rounding gives 0 or pi
    /// instead of NaN.
    /// </summary>
    public static float Acos(float f)
    {
        if (f > 1)
            f = 1;
        if (f < -1)
            f = -1;
        return Mathf.Acos(f);
    }

    public static Vector3 BottomCenter(this Bounds b)
    {
        return b.center - new Vector3(0, b.extents.y, 0);
    }

    public static Vector3 GetSize(this LEGOPrimitiveGeometryBounding b)
    {
        return new Vector3(b.AABB.maxX - b.AABB.minX, b.AABB.maxY - b.AABB.minY, b.AABB.maxZ - b.AABB.minZ);
    }

    public static Vector3 GetCenter(this LEGOPrimitiveBounding b)
    {
        return new Vector3(b.AABB.minX + b.AABB.maxX, b.AABB.minY + b.AABB.maxY, b.AABB.minZ + b.AABB.maxZ) * 0.5f;
    }

    public static float GetRadius(this LEGOPrimitiveBounding b)
    {
        return Vector3.Distance(new Vector3(b.AABB.minX, b.AABB.minY, b.AABB.minZ), new Vector3(b.AABB.maxX, b.AABB.maxY, b.AABB.maxZ)) * 0.5f;
    }

    public static Vector3 GetSize(this LEGOPrimitiveBounding b)
    {
        return new Vector3(b.AABB.maxX - b.AABB.minX, b.AABB.maxY - b.AABB.minY, b.AABB.maxZ - b.AABB.minZ);
    }

    /// <summary>
    /// True when a lies within E of its nearest multiple of b. Example: a 1.601 and b 0.8 round to
    /// 1.6, a difference of 0.001, so true.
    /// </summary>
    public static bool IsAlign(float a, float b)
    {
        return Mathf.Abs((a - AlignRound(a, b))) < E;
    }

    /// <summary>
    /// The vectors arrive by value, so normalizing them leaves the caller's copies unchanged.
    /// Parallel and opposite axes both count; 0.9994 allows about two degrees between them.
    /// </summary>
    public static bool IsCommonAxis(Vector3 axis1, Vector3 axis2)
    {
        axis1.Normalize();
        axis2.Normalize();
        float dot = Vector3.Dot(axis1, axis2);
        float maxAngle = 0.9994f;
        if (dot > maxAngle)
            return true;
        if (dot < -maxAngle)
            return true;
        return false;
    }

    /// <summary>
    /// Snaps to the nearest point of offset + k*step. Example: a 1.0, step 0.8, offset 0.4 gives
    /// 0.6/0.8 = 0.75, which rounds to 1, so the result is 1.2. Mathf.Round sends exact halves to
    /// the even integer.
    /// </summary>
    public static float AlignRound(float a, float step, float offset = 0)
    {
        return Mathf.Round((a - offset) / step) * step + offset;
    }

    /// <summary>
    /// Same lattice, but it returns the point at or below a.
    /// </summary>
    public static float AlignFloor(float a, float step, float offset = 0)
    {
        return Mathf.Floor((a - offset) / step) * step + offset;
    }

    /// <summary>
    /// x and z snap to multiples of Global.FullUnitSize shifted by Global.UnitSize; y snaps to
    /// multiples of 0.32 with no shift.
    /// </summary>
    public static Vector3 AlignGrid(Vector3 pos)
    {
        pos.x = (Mathf.Round((pos.x - Global.UnitSize) / Global.FullUnitSize) * Global.FullUnitSize) + Global.UnitSize;
        pos.z = (Mathf.Round((pos.z - Global.UnitSize) / Global.FullUnitSize) * Global.FullUnitSize) + Global.UnitSize;
        pos.y = (Mathf.Round(pos.y / 0.32f) * 0.32f);
        return pos;
    }

    /// <summary>
    /// x and z snap to plain multiples of Global.UnitSize; y is handled as in AlignGrid.
    /// </summary>
    public static Vector3 AlignGridHalf(Vector3 pos)
    {
        pos.x = (Mathf.Round(pos.x / Global.UnitSize) * Global.UnitSize);
        pos.z = (Mathf.Round(pos.z / Global.UnitSize) * Global.UnitSize);
        pos.y = (Mathf.Round(pos.y / 0.32f) * 0.32f);
        return pos;
    }
}
