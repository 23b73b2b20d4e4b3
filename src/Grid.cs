/*
 * Draws a ground grid with a Vectrosity VectorLine and sizes a companion Circle object to cover
 * the same area. UpdateGrid clamps the requested bounds and passes them to SetGrid, which snaps
 * them outward to whole cells of 1.6 * Interval and stores them. SetLevel can then rebuild at a
 * new interval from those stored bounds. Update picks the interval from ModelCamera.Distance when
 * the scroll wheel moves or UIZoom is set. Instance points at the most recently enabled Grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

public class Grid : MonoBehaviour
{
    /// <summary>
    /// While true, Update recomputes the level every frame, as long as the camera is not free and
    /// the grid is shown; nothing in this class clears it.
    /// </summary>
    public static bool UIZoom
    {
        get { return uiZoom; }
        set { uiZoom = value; }
    }

    /// <summary>
    /// Set in OnEnable and cleared in OnDisable, so it is null while no Grid is enabled.
    /// </summary>
    public static Grid Instance
    {
        get { return instance; }
    }

    public GameObject Circle;
    public GameObject BoundsGizmosObj;
    public int GridCount = 10;

    /// <summary>
    /// Created in Start; UpdateGrid or SetLevel called before Start dereferences a null line.
    /// </summary>
    private VectorLine vectorLine;
    /// <summary>
    /// Multiplier on the 1.6 cell size; SetLevel sets it to 1, 2 or 4 from camera distance.
    /// </summary>
    private int Interval = 1;

    [HideInInspector]
    public bool CameraFree;

    private static bool uiZoom = false;

    private IniFile iniFile;

    private static Grid instance;

    /// <summary>
    /// Last bounds given to SetGrid, kept so a level change can rebuild the same area.
    /// </summary>
    private float GridX;
    private float GridZ;
    private float GridZ2;
    private float GridX2;
    private float GridY;

    private bool _IsShow = true;
    /// <summary>
    /// The setter goes through ShowGrid, which also toggles Circle and recolors the line.
    /// </summary>
    public bool IsShow
    {
        get { return _IsShow; }
        set
        {
            ShowGrid(value);
        }
    }


    // Use this for initialization
    void Start()
    {
        // With all-zero bounds and GridCount 10, SetGrid widens the grid to cells -5..5, giving 11
        // lines each way from -8 to 8.
        vectorLine = new VectorLine("Plane", SetGrid(0f, 0f, 0f, 0f, 0f), 1.5f, LineType.Discrete);
        vectorLine.drawTransform = transform;
        vectorLine.color = Color.gray;
        // Draw3DAuto keeps redrawing the line, so later assignments to points3 show without
        // another draw call.
        vectorLine.Draw3DAuto();
    }

    // Update is called once per frame
    void Update()
    {
        if (!CameraFree && _IsShow)
        {
            if (Input.GetAxis("Mouse ScrollWheel") != 0 || uiZoom)
            {
                SetLevel();
            }
        }
    }

    void OnEnable()
    {
        instance = this;
    }

    void OnDisable()
    {
        instance = null;
    }

    /// <summary>
    /// X and Z are the minimum and maximum along world x, and X2 and Z2 the minimum and maximum
    /// along world z. Only the outer side of each is clamped, to -240 for the minima and 240 for
    /// the maxima.
    /// </summary>
    public void UpdateGrid(float X, float Z, float X2, float Z2, float Y)
    {
        int MaxLength = 240;
        if (X < -MaxLength)
        {
            X = -MaxLength;
        }
        if (X2 < -MaxLength)
        {
            X2 = -MaxLength;
        }

        if (Z > MaxLength)
        {
            Z = MaxLength;
        }
        if (Z2 > MaxLength)
        {
            Z2 = MaxLength;
        }

        vectorLine.points3 = SetGrid(X, Z, X2, Z2, Y);
    }

    /// <summary>
    /// Returns point pairs for a Discrete VectorLine, where each pair is one segment. It also
    /// stores the raw bounds and resizes Circle as a side effect.
    /// </summary>
    private List<Vector3> SetGrid(float X, float Z, float X2, float Z2, float Y)
    {
        GridX = X;
        GridZ = Z;
        GridX2 = X2;
        GridZ2 = Z2;
        GridY = Y;

        float deltaX = 1.6f * Interval;
        int x;
        // Values are rounded away from zero so the grid covers the bounds fully: X = 2.5 at
        // Interval 1 gives 2.5 / 1.6 = 1.56, ceiled to cell 2 at 3.2.
        if (X >= 0)
        {
            x = (int)Math.Ceiling(X / deltaX);
        }
        else
        {
            x = (int)Math.Floor(X / deltaX);
        }
        int z;
        if (Z >= 0)
        {
            z = (int)Math.Ceiling(Z / deltaX);
        }
        else
        {
            z = (int)Math.Floor(Z / deltaX);
        }
        int x2;
        if (X2 >= 0)
        {
            x2 = (int)Math.Ceiling(X2 / deltaX);
        }
        else
        {
            x2 = (int)Math.Floor(X2 / deltaX);
        }
        int z2;
        if (Z2 >= 0)
        {
            z2 = (int)Math.Ceiling(Z2 / deltaX);
        }
        else
        {
            z2 = (int)Math.Floor(Z2 / deltaX);
        }

        // Forces a minimum span around the origin. The integer division truncates toward zero, so
        // GridCount 10 at Interval 4 gives -5 / 4 = -1, a minimum of cells -1..1 (-6.4..6.4).
        int MaxLength = GridCount / 2;
        if (x > -MaxLength / Interval)
        {
            x = -MaxLength / Interval;
        }
        if (z < MaxLength / Interval)
        {
            z = MaxLength / Interval;
        }
        if (x2 > -MaxLength / Interval)
        {
            x2 = -MaxLength / Interval;
        }
        if (z2 < MaxLength / Interval)
        {
            z2 = MaxLength / Interval;
        }

        List<Vector3> pointsList = new List<Vector3>();

        // One segment parallel to world z at each x cell, running from the x2 cell to the z2 cell.
        for (int i = x; i <= z; i++)
        {
            float ii = i * deltaX;
            pointsList.Add(new Vector3(ii, Y, x2 * deltaX));
            pointsList.Add(new Vector3(ii, Y, z2 * deltaX));
        }
        // One segment parallel to world x at each z cell, running from the x cell to the z cell.
        for (int j = x2; j <= z2; j++)
        {
            float jj = j * deltaX;
            pointsList.Add(new Vector3(x * deltaX, Y, jj));
            pointsList.Add(new Vector3(z * deltaX, Y, jj));
        }


        // Renderer.material gives this renderer its own material instance. The texture tiles once
        // per cell along each axis.
        Material mat = Circle.GetComponent<Renderer>().material;
        mat.SetTextureScale("_MainTex", new Vector2(z - x, z2 - x2));
        // Scale and position use 1.6 rather than deltaX; SetLevel hides Circle when Interval is 2
        // or 4.
        Circle.transform.localScale = new Vector3((z - x) * 0.16f, 0, (z2 - x2) * 0.16f);
        Circle.transform.position = new Vector3((z * 1.6f + x * 1.6f) / 2, Y, (z2 * 1.6f + x2 * 1.6f) / 2);


        return pointsList;
    }

    /// <summary>
    /// Distance above 150 gives level 4, from 100 to 150 gives level 2, and up to 100 gives level
    /// 1. FindObjectOfType searches the scene on every call, and this can run every frame while
    /// UIZoom is set.
    /// </summary>
    public void SetLevel()
    {
        ModelCamera cam = FindObjectOfType<ModelCamera>();

        int level = 1;
        if (cam.Distance > 150)
        {
            level = 4;
        }
        if (cam.Distance <= 150 && cam.Distance > 100)
        {
            level = 2;
        }
        if (cam.Distance <= 100)
        {
            level = 1;
        }

        SetLevel(level);
    }

    /// <summary>
    /// Does nothing while the grid is hidden. Level 1 shows Circle and levels 2 and 4 hide it; any
    /// other value leaves Circle as it is. The grid is then rebuilt from the stored bounds.
    /// </summary>
    public void SetLevel(int level)
    {
        if (_IsShow)
        {
            Interval = level;
            if (Interval == 2 || Interval == 4)
            {
                Circle.SetActive(false);
            }
            else if (Interval == 1)
            {
                Circle.SetActive(true);
            }
            vectorLine.points3 = SetGrid(GridX, GridZ, GridX2, GridZ2, GridY);
        }

    }

    /// <summary>
    /// Hiding makes the line transparent instead of destroying it, so showing again only restores
    /// the color.
    /// </summary>
    private void ShowGrid(bool IsShow)
    {
        _IsShow = IsShow;
        Circle.SetActive(IsShow);
        if (IsShow)
        {
            vectorLine.color = Color.gray;
        }
        else
        {
            vectorLine.color = Color.clear;
        }
    }

    /// <summary>
    /// Only refreshes the BoundsGizmos component if it is present; it does not change the object's
    /// active state.
    /// </summary>
    public void ShowSelectionBoundSize()
    {
        BoundsGizmos bg = BoundsGizmosObj.GetComponent<BoundsGizmos>();
        if (bg)
        {
            bg.UpdateValue();
        }
    }

    public void HideSelectionBoundSize()
    {
        BoundsGizmosObj.SetActive(false);
    }

    /// <summary>
    /// Same as UpdateGrid with a 201 limit.
    /// </summary>
    public void UpdateGridCompact(float X, float Z, float X2, float Z2, float Y)
    {
        int MaxLength = 201;
        if (X < -MaxLength)
        {
            X = -MaxLength;
        }
        if (X2 < -MaxLength)
        {
            X2 = -MaxLength;
        }

        if (Z > MaxLength)
        {
            Z = MaxLength;
        }
        if (Z2 > MaxLength)
        {
            Z2 = MaxLength;
        }

        vectorLine.points3 = SetGrid(X, Z, X2, Z2, Y);
    }

    public void SetLevelFromCamera()
    {
        ModelCamera cam = FindObjectOfType<ModelCamera>();

        int level = 5;
        if (cam.Distance > 0.52474874f)
        {
            level = 8;
        }
        if (cam.Distance <= 0.6768261f && cam.Distance > 0.79488707f)
        {
            level = 1;
        }
        if (cam.Distance <= 0.7871491f)
        {
            level = 5;
        }

        SetLevel(level);
    }

    public void SetLevelAlternate(int level)
    {
        if (_IsShow)
        {
            Interval = level;
            if (Interval == 0 || Interval == 0)
            {
                Circle.SetActive(true);
            }
            else if (Interval == 0)
            {
                Circle.SetActive(true);
            }
            vectorLine.points3 = SetGrid(GridX, GridZ, GridX2, GridZ2, GridY);
        }
    }

    /// <summary>
    /// Same as ShowSelectionBoundSize.
    /// </summary>
    public void RefreshSelectionBoundSize()
    {
        BoundsGizmos bg = BoundsGizmosObj.GetComponent<BoundsGizmos>();
        if (bg)
        {
            bg.UpdateValue();
        }
    }
}
