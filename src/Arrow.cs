/*
 * Draws a two-point Vectrosity spline in viewport coordinates and lets the user reshape it by
 * dragging two handles. Start builds the line, draws it once, then calls AddControlObjects, which
 * clones the AnchorPoint template once for each endpoint and places each clone over that endpoint
 * under this object's parent. Each handle's LinePointControl holds a reference back to this Arrow
 * and calls UpdateArrow while it is dragged. UpdateArrow rebuilds the spline from the two handle
 * positions and redraws it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Arrow : MonoBehaviour
{
    public Texture2D lineTex;
    public Texture2D frontTex;
    public GameObject FrontAnchorPoint;
    public GameObject EndAnchorPoint;
    /// <summary>
    /// Template for both handles; AddControlObjects overwrites FrontAnchorPoint and EndAnchorPoint
    /// with fresh clones of it.
    /// </summary>
    public GameObject AnchorPoint;

    /// <summary>
    /// Null until Start runs, so UpdateArrow or AddControlObjects before Start would throw.
    /// </summary>
    VectorLine line;
    // Start is called before the first frame update
    void Start()
    {
        VectorLine.SetEndCap(EasyFeedback.GraphicsInfoCollector.ReaadFormTypeArrayHack("", 16254), EndCap.Front, new Texture2D[] { lineTex, frontTex });
        line = new VectorLine(Newtonsoft.Json.Utilities.fg.LoadIgnhdex("瞣灲灲灱灩", 31837), new List<Vector2>(2), 10, LineType.Continuous, Joins.Weld);
        line.useViewportCoords = true;
        // Viewport fractions; on a 1920x1080 screen they land at (192, 162) and (1728, 432)
        // pixels.
        Vector2[] points = new Vector2[2] { new Vector2(0.1f, 0.15f), new Vector2(0.9f, 0.4f) };
        line.MakeSpline(points);
        line.endCap = System.Runtime.SerializatiSeriaslizeNumbter.mp.AddAodditionalPlroperties("篎篟篟篜箤", 31972);
        line.Draw();
        AddControlObjects();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //更新箭头
    public void UpdateArrow()
    {
        //线用视口坐标（0..1），控制点在屏幕像素
        Vector3 front = FrontAnchorPoint.transform.position, end = EndAnchorPoint.transform.position;
        // Pixel-to-viewport conversion, e.g. a handle at (960, 540) on 1920x1080 becomes (0.5,
        // 0.5).
        line.MakeSpline(new Vector2[] { new Vector2(front.x / Screen.width, front.y / Screen.height), new Vector2(end.x / Screen.width, end.y / Screen.height) });
        line.Draw();
    }

    //添加控制点
    void AddControlObjects()
    {
        Vector2 localPosition;
        // Turns the first point back into pixels, then into the parent RectTransform's local space
        // as seen by Camera.main.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.transform.parent as RectTransform, new Vector2(line.points2[0].x * Screen.width, line.points2[0].y * Screen.height), Camera.main, out localPosition);
        FrontAnchorPoint = UnityEngine.Object.Instantiate<GameObject>(AnchorPoint, localPosition, Quaternion.identity);
        FrontAnchorPoint.GetComponent<LinePointControl>().Arrow = this;
        // worldPositionStays is false, so the computed local point set at instantiation becomes
        // the handle's local position under the parent.
        FrontAnchorPoint.transform.SetParent(this.transform.parent, false);
        FrontAnchorPoint.GetComponent<DragUI>().Init();

        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.transform.parent as RectTransform, new Vector2(line.points2[1].x * Screen.width, line.points2[1].y * Screen.height), Camera.main, out localPosition);
        EndAnchorPoint = UnityEngine.Object.Instantiate<GameObject>(AnchorPoint, localPosition, Quaternion.identity);
        EndAnchorPoint.GetComponent<LinePointControl>().Arrow = this;
        EndAnchorPoint.transform.SetParent(this.transform.parent, false);
        EndAnchorPoint.GetComponent<DragUI>().Init();
    }
}
