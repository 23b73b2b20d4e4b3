/*
 * Grid connection surface made of stud and hole points. Setup parses the comma-separated point
 * values, marks every point open and counts the connectable ones into Activity. It then sizes a
 * thin collider over the grid, on layer 14 for stud faces and 15 otherwise. Compute resets the
 * open flags and marks points taken by overlapping faces through Match, which projects each stud
 * of the stud face onto the other face's grid. The static checks call Match without marking
 * anything.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Custom2DField：Width×Height 个半凸点格，点 (w,h) 在本地 (w*UnitSize, 0, h*UnitSize)。
// 点的 V1：0-3 凸点（公），4 容纳凸点的孔（母），5 挡住凸点的实心处，29 无连接。
// 两个面相连：朝向相同、共面，一个凸点面对一个孔面，凸点与孔的位置重合。
public class ConnectivityFieldScript : ConnectivityScript
{
    private const int Hole = 4;
    private const int Solid = 5;

    public LEGOPrimitiveConnectivityCustom2DField FieldData;
    public int Width;
    public int Height;
    /// <summary>
    /// Count of free points valued up to Hole after the last UpdateActivity; it starts as the count
    /// of all such points.
    /// </summary>
    public int Activity;
    public float RaycastDistance;
    public bool NodeUpdate;
    private List<FieldValue> mValues;
    /// <summary>
    /// One flag per grid point, true while that point is free. mOpenTemp holds the same flags for
    /// the trial run while parts move.
    /// </summary>
    private bool[] mOpen;
    private bool[] mOpenTemp;

    public override ConnectivityType Type => ConnectivityType.Field;

    public bool IsStud => FieldData.type == 0;

    public override bool IsOpen => Activity > 0;

    public Vector3 Center => transform.TransformPoint(new Vector3(Width * Global.HalfUnitSize, 0f, Height * Global.HalfUnitSize));

    public void Setup(LEGOPrimitiveConnectivityCustom2DField data)
    {
        FieldData = data;
        Width = data.width;
        Height = data.height;
        // Points sit on grid corners, so the values run row by row with Width + 1 per row. A 2×1
        // field has 3×2 = 6 values.
        mValues = data.Value.Split(',').Select(s => new FieldValue { V1 = int.Parse(s) }).ToList();
        mOpen = Enumerable.Repeat(true, mValues.Count).ToArray();
        mOpenTemp = (bool[])mOpen.Clone();
        // Studs (0-3) and holes (4) both count, but solid and no-connection points do not.
        Activity = mValues.Count(v => v.V1 <= Hole);
        Init(IsStud ? 14 : 15, new Vector3(Width * Global.HalfUnitSize, 0.08f, Height * Global.HalfUnitSize), new Vector3(Width * Global.UnitSize, 0.16f, Height * Global.UnitSize));
    }

    public void Setup(ConnectivityFieldScript other) => Setup(other.FieldData);

    /// <summary>
    /// Row-major index: for Width 2, point (1,1) is index 1*3+1 = 4.
    /// </summary>
    public FieldValue GetValue(int w, int h) => mValues[h * (Width + 1) + w];

    public bool IsConnectPoint(int w, int h) => GetValue(w, h).V1 <= Hole;

    public Vector3 GetPosition(int w, int h) => transform.TransformPoint(new Vector3(w * Global.UnitSize, 0f, h * Global.UnitSize));

    public bool GetOpenState(int w, int h) => mOpen[h * (Width + 1) + w];

    public bool GetOpenStateTemp(int w, int h) => mOpenTemp[h * (Width + 1) + w];

    public override void UpdateActivity() => Activity = Compute(mOpen, ActivityMask);

    // 移动中的试探：静止和移动的连接点都算
    public void UpdateActivityTemp() => Compute(mOpenTemp, 1 << GetMatchLayer() | 1 << MovingLayer);

    private int Compute(bool[] open, int layerMask)
    {
        for (int i = 0; i < open.Length; i++)
            open[i] = true;
        Vector3 half = new Vector3(Width * Global.HalfUnitSize, 0f, Height * Global.HalfUnitSize);
        // The box has zero half height at the collider's middle, so it finds faces whose colliders
        // cross this face's mid plane over the grid area.
        foreach (Collider c in Physics.OverlapBox(transform.TransformPoint(half + new Vector3(0f, 0.08f, 0f)), half, transform.rotation, layerMask))
        {
            ConnectivityFieldScript other = c.GetComponent<ConnectivityFieldScript>();
            // The moving-layer bit can include this face's own collider, so it is skipped.
            if (other != null && other != this)
                Match(this, other, open, out _);
        }
        int count = 0;
        for (int i = 0; i < open.Length; i++)
        {
            if (open[i] && mValues[i].V1 <= Hole)
                count++;
        }
        return count;
    }

    // 把凸点面的每个凸点放到孔面上：返回落在孔上的凸点数，有凸点落在实心处则返回 -1；
    // open 不为空时把 a 上连上的点标为占用；at 为最后一个连上的点的世界坐标
    private static int Match(ConnectivityFieldScript a, ConnectivityFieldScript b, bool[] open, out Vector3 at)
    {
        at = Vector3.zero;
        // Two stud faces, or two non-stud faces, never connect. Faces also fail when their up
        // vectors are more than about 8 degrees apart (dot below 0.99).
        if (a.IsStud == b.IsStud || Vector3.Dot(a.transform.up, b.transform.up) < 0.99f)
            return 0;
        ConnectivityFieldScript m = a.IsStud ? a : b;
        ConnectivityFieldScript f = a.IsStud ? b : a;
        int count = 0;
        bool clash = false;
        // Loops run up to Width and Height inclusive because points lie on grid corners.
        for (int h = 0; h <= m.Height; h++)
        {
            for (int w = 0; w <= m.Width; w++)
            {
                // Only stud values 0-3 are projected; holes, solid and empty points on the stud
                // face are skipped.
                if (m.GetValue(w, h).V1 >= Hole)
                    continue;
                Vector3 p = m.GetPosition(w, h);
                Vector3 local = f.transform.InverseTransformPoint(p);
                // Rounding picks the nearest grid point of f, and the Helper.Equal test then drops
                // studs that are off the grid or off the face's plane. A stud landing at local
                // (2·UnitSize, 0, 1·UnitSize) maps to point (2, 1).
                int fw = Mathf.RoundToInt(local.x / Global.UnitSize);
                int fh = Mathf.RoundToInt(local.z / Global.UnitSize);
                if (fw < 0 || fh < 0 || fw > f.Width || fh > f.Height || !Helper.Equal(local, new Vector3(fw * Global.UnitSize, 0f, fh * Global.UnitSize)))
                    continue;
                int v = f.GetValue(fw, fh).V1;
                // A stud over a solid point sets clash, but counting goes on; clash only turns the
                // final result into -1.
                if (v == Solid)
                    clash = true;
                if (v != Hole)
                    continue;
                count++;
                at = p;
                if (open != null)
                    open[a == m ? h * (m.Width + 1) + w : fh * (f.Width + 1) + fw] = false;
            }
        }
        return clash ? -1 : count;
    }

    // a 放到 b 上时连上的点数，< 0 表示冲突
    public static int MoveFitCheck(ConnectivityFieldScript a, ConnectivityFieldScript b)
    {
        int count = Match(a, b, null, out _);
        // Comfortable keeps the best fraction seen. With Activity 4 and 2 points connected it
        // becomes at least 0.5, and it reaches 1 only when the count equals Activity.
        if (count > 0 && a.Activity > 0)
            a.Comfortable = Mathf.Max(a.Comfortable, (float)count / a.Activity);
        return count;
    }

    // 1：只连一个点，可绕它转动（pos 为该点）；> 1：固定；0：没连上
    public static int RotateFitCheck(ConnectivityFieldScript a, ConnectivityFieldScript b, out Vector3 pos)
    {
        // A clash (-1) is reported as 0 here, the same as no connection.
        return Mathf.Max(0, Match(a, b, null, out pos));
    }

    public static int FitCheck(ConnectivityFieldScript a, ConnectivityFieldScript b)
    {
        return RotateFitCheck(a, b, out _);
    }

    public static bool IsFit(ConnectivityFieldScript a, ConnectivityFieldScript b)
    {
        // A clash gives -1 and so is not a fit.
        return Match(a, b, null, out _) > 0;
    }
}
