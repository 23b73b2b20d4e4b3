// Stand-in for Unity's UnityEngine.Physics queries (engine not available here; nothing is simulated): exact geometry over enabled colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        const double Eps = 1e-4;

        internal struct D3
        {
            public double x, y, z;
            public D3(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
            public D3(Vector3 v) : this(v.x, v.y, v.z) { }
            public Vector3 V => new Vector3((float)x, (float)y, (float)z);
            public double Length => Math.Sqrt(Dot(this, this));
            public static D3 operator +(D3 a, D3 b) => new D3(a.x + b.x, a.y + b.y, a.z + b.z);
            public static D3 operator -(D3 a, D3 b) => new D3(a.x - b.x, a.y - b.y, a.z - b.z);
            public static D3 operator *(D3 a, double d) => new D3(a.x * d, a.y * d, a.z * d);
            public static double Dot(D3 a, D3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
            public static D3 Cross(D3 a, D3 b) => new D3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        // An oriented box (unit axes ax, half sizes h) or, when r >= 0, a sphere of radius r; both centred at c.
        internal sealed class Shape
        {
            public Collider collider;
            public D3 c, h;
            public D3[] ax;
            public double r = -1;

            public static Shape Box(Vector3 center, Vector3 half, Quaternion rot)
            {
                return new Shape
                {
                    c = new D3(center), h = new D3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z)),
                    ax = new[] { Unit(rot * Vector3.right), Unit(rot * Vector3.up), Unit(rot * Vector3.forward) }
                };
            }

            static D3 Unit(Vector3 v)
            {
                D3 d = new D3(v);
                double l = d.Length;
                return l > 0 ? d * (1 / l) : d;
            }

            public Shape Moved(D3 offset) => new Shape { collider = collider, c = c + offset, h = h, ax = ax, r = r };

            public double Radius(D3 l) => r >= 0 ? r : h.x * Math.Abs(D3.Dot(ax[0], l)) + h.y * Math.Abs(D3.Dot(ax[1], l)) + h.z * Math.Abs(D3.Dot(ax[2], l));

            public D3 Closest(D3 p)
            {
                D3 d = p - c;
                if (r >= 0)
                {
                    double l = d.Length;
                    return l <= r ? p : c + d * (r / l);
                }
                return c + ax[0] * Clamp(D3.Dot(d, ax[0]), h.x) + ax[1] * Clamp(D3.Dot(d, ax[1]), h.y) + ax[2] * Clamp(D3.Dot(d, ax[2]), h.z);
            }

            static double Clamp(double v, double e) => v < -e ? -e : v > e ? e : v;
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers)
        {
            Shape q = Shape.Box(center, halfExtents, orientation);
            List<Collider> list = new List<Collider>();
            foreach (Shape s in Candidates(layerMask))
            {
                if (Overlap(q, s))
                {
                    list.Add(s.collider);
                }
            }
            return list.ToArray();
        }

        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = DefaultRaycastLayers)
        {
            Shape q = Shape.Box(center, halfExtents, orientation);
            foreach (Shape s in Candidates(layerMask))
            {
                if (Overlap(q, s))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Neither Raycast overload takes a QueryTriggerInteraction, unlike Unity's; these
        /// colliders have no trigger setting, so no collider is skipped as a trigger.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            D3 o = new D3(origin), d = new D3(direction);
            double len = d.Length, best = double.PositiveInfinity;
            if (len == 0)
            {
                return false;
            }
            d = d * (1 / len);
            foreach (Shape s in Candidates(layerMask))
            {
                double t;
                if (RayHit(s, o, d, out t) && t <= maxDistance && t < best)
                {
                    best = t;
                    // Unity's RaycastHit also reports the surface normal at the hit; this one has
                    // no normal.
                    hitInfo = new RaycastHit { collider = s.collider, distance = (float)t, point = (o + d * t).V };
                }
            }
            return best < double.PositiveInfinity;
        }

        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (RaycastHit hit in Sweep(center, halfExtents, direction, orientation, maxDistance, layerMask))
            {
                if (!found || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        public static int BoxCastNonAlloc(Vector3 center, Vector3 halfExtents, Vector3 direction, RaycastHit[] results, Quaternion orientation, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            int n = 0;
            foreach (RaycastHit hit in Sweep(center, halfExtents, direction, orientation, maxDistance, layerMask))
            {
                if (n == results.Length)
                {
                    break;
                }
                results[n++] = hit;
            }
            return n;
        }

        static IEnumerable<Shape> Candidates(int layerMask)
        {
            foreach (GameObject go in GameObject.SceneObjects)
            {
                if (((1 << go.layer) & layerMask) == 0 || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Collider col in go.GetComponents<Collider>())
                {
                    Shape s = col.enabled ? col.Shape : null;
                    if (s != null)
                    {
                        yield return s;
                    }
                }
            }
        }

        // Separating axes of a box pair: both boxes' face normals, then their edge cross products; stops at the first axis that fails.
        static bool AllAxes(Shape a, Shape b, Func<D3, bool> test)
        {
            foreach (D3 l in a.ax)
            {
                if (!test(l))
                {
                    return false;
                }
            }
            foreach (D3 l in b.ax)
            {
                if (!test(l))
                {
                    return false;
                }
            }
            foreach (D3 u in a.ax)
            {
                foreach (D3 v in b.ax)
                {
                    D3 w = D3.Cross(u, v);
                    double len = w.Length;
                    if (len > 1e-6 && !test(w * (1 / len)))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        static bool Overlap(Shape box, Shape s)
        {
            if (s.r >= 0)
            {
                return (box.Closest(s.c) - s.c).Length <= s.r + Eps;
            }
            D3 d = s.c - box.c;
            return AllAxes(box, s, l => Math.Abs(D3.Dot(d, l)) <= box.Radius(l) + s.Radius(l) + Eps);
        }

        static bool RayHit(Shape s, D3 o, D3 d, out double t)
        {
            t = 0;
            D3 rel = o - s.c;
            if (s.r >= 0)
            {
                double b = D3.Dot(rel, d), c = D3.Dot(rel, rel) - s.r * s.r, disc = b * b - c;
                if (c <= 0 || disc < 0)
                {
                    return false;
                }
                t = -b - Math.Sqrt(disc);
                return t >= 0;
            }
            double lo = double.NegativeInfinity, hi = double.PositiveInfinity;
            double[] h = { s.h.x, s.h.y, s.h.z };
            for (int i = 0; i < 3; i++)
            {
                double po = D3.Dot(rel, s.ax[i]), v = D3.Dot(d, s.ax[i]);
                if (Math.Abs(v) < 1e-12)
                {
                    if (Math.Abs(po) > h[i])
                    {
                        return false;
                    }
                    continue;
                }
                double t1 = (-h[i] - po) / v, t2 = (h[i] - po) / v;
                if (t1 > t2)
                {
                    double tmp = t1; t1 = t2; t2 = tmp;
                }
                lo = Math.Max(lo, t1);
                hi = Math.Min(hi, t2);
            }
            t = lo;
            return lo <= hi && lo > 0;
        }

        static IEnumerable<RaycastHit> Sweep(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance, int layerMask)
        {
            Shape q = Shape.Box(center, halfExtents, orientation);
            D3 d = new D3(direction);
            double len = d.Length;
            if (len == 0)
            {
                yield break;
            }
            d = d * (1 / len);
            foreach (Shape s in Candidates(layerMask))
            {
                double t;
                if (s.r >= 0 ? SweepSphere(q, d, s, maxDistance, out t) : SweepBox(q, d, s, maxDistance, out t))
                {
                    // Only collider and distance are set, so point stays at the zero vector;
                    // Unity's casts give the contact point and normal for hits that do not start
                    // overlapping.
                    yield return new RaycastHit { collider = s.collider, distance = (float)t };
                }
            }
        }

        // Each separating axis gives the interval of travel during which the projections overlap; contact starts at the latest entry.
        static bool SweepBox(Shape a, D3 d, Shape b, double max, out double t)
        {
            double lo = 0, hi = max;
            D3 rel = b.c - a.c;
            bool ok = AllAxes(a, b, l =>
            {
                double p = D3.Dot(rel, l), v = D3.Dot(d, l), r = a.Radius(l) + b.Radius(l) + Eps;
                if (Math.Abs(v) < 1e-12)
                {
                    return Math.Abs(p) <= r;
                }
                double t1 = (p - r) / v, t2 = (p + r) / v;
                if (t1 > t2)
                {
                    double tmp = t1; t1 = t2; t2 = tmp;
                }
                lo = Math.Max(lo, t1);
                hi = Math.Min(hi, t2);
                return lo <= hi;
            });
            t = lo;
            return ok;
        }

        // Distance from the sphere's centre to the moving box is convex in travel: find its minimum, then the first crossing of the radius.
        static bool SweepSphere(Shape a, D3 d, Shape s, double max, out double t)
        {
            Func<double, double> gap = x => (a.Moved(d * x).Closest(s.c) - s.c).Length - s.r - Eps;
            t = 0;
            if (gap(0) > 0)
            {
                double lo = 0, hi = double.IsInfinity(max) ? 1e6 : max;
                for (int i = 0; i < 100; i++)
                {
                    double m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
                    if (gap(m1) <= gap(m2))
                    {
                        hi = m2;
                    }
                    else
                    {
                        lo = m1;
                    }
                }
                if (gap(lo) > 0)
                {
                    return false;
                }
                double a0 = 0, a1 = lo;
                for (int i = 0; i < 60; i++)
                {
                    double m = (a0 + a1) / 2;
                    if (gap(m) > 0)
                    {
                        a0 = m;
                    }
                    else
                    {
                        a1 = m;
                    }
                }
                t = a1;
            }
            return true;
        }
    }
}
