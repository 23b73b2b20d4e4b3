// Stand-in for the Vectrosity asset's VectorLine: keeps its points, colour and caps; drawing does nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public class VectorLine
    {
        public List<Vector2> points2;
        public List<Vector3> points3;
        public Color color = Color.white;
        public Transform drawTransform;
        public bool useViewportCoords;
        public string endCap;

        /// <summary>
        /// Name, width and line type are ignored here, whereas Vectrosity applies them to the line
        /// it builds.
        /// </summary>
        public VectorLine(string name, List<Vector3> points, float width, LineType lineType)
        {
            points3 = points;
        }

        public VectorLine(string name, List<Vector2> points, float width, LineType lineType, Joins joins)
        {
            points2 = points;
        }

        /// <summary>
        /// Registers nothing here, whereas Vectrosity stores the cap textures under this name.
        /// </summary>
        public static void SetEndCap(string name, EndCap capType, params Texture2D[] textures)
        {
        }

        // Samples a Catmull-Rom spline through splinePoints into the line's points (its count, or its capacity when empty).
        public void MakeSpline(Vector2[] splinePoints)
        {
            int count = Math.Max(points2.Count > 0 ? points2.Count : points2.Capacity, 2);
            int sections = splinePoints.Length - 1;
            int last = splinePoints.Length - 1;
            points2.Clear();
            for (int i = 0; i < count; i++)
            {
                float t = (float)i / (count - 1) * sections;
                int k = Math.Min((int)t, sections - 1);
                float u = t - k;
                Vector2 p0 = splinePoints[Math.Max(k - 1, 0)], p1 = splinePoints[k], p2 = splinePoints[k + 1], p3 = splinePoints[Math.Min(k + 2, last)];
                points2.Add(0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u)));
            }
        }

        public void Draw()
        {
        }

        public void Draw3DAuto()
        {
        }
    }
}
