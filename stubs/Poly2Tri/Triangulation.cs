// Stand-in for the parts of the Poly2Tri triangulation library that src/Poly2Tri/P2T.cs calls.
// Polygons are ear clipped; point sets get a Bowyer-Watson Delaunay triangulation. A
// ConstrainedPointSet is triangulated as a PointSet: its edges are kept but not forced.
using System;
using System.Collections.Generic;
using Poly2Tri.Triangulation;

namespace Poly2Tri.Triangulation
{
    public class TriangulationPoint
    {
        public double X, Y;

        public TriangulationPoint(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    public class DelaunayTriangle
    {
        public readonly TriangulationPoint[] Points;

        public DelaunayTriangle(TriangulationPoint a, TriangulationPoint b, TriangulationPoint c)
        {
            Points = new[] { a, b, c };
        }
    }

    public interface ITriangulatable
    {
        IList<TriangulationPoint> Points { get; }
        IList<DelaunayTriangle> Triangles { get; }
    }

    public enum TriangulationAlgorithm
    {
        DTSweep
    }

    public abstract class TriangulationContext
    {
        public abstract TriangulationAlgorithm Algorithm { get; }
        public ITriangulatable Triangulatable { get; private set; }

        public void PrepareTriangulation(ITriangulatable t)
        {
            Triangulatable = t;
        }
    }
}

namespace Poly2Tri.Triangulation.Sets
{
    public class PointSet : ITriangulatable
    {
        public IList<TriangulationPoint> Points { get; }
        public IList<DelaunayTriangle> Triangles { get; } = new List<DelaunayTriangle>();

        public PointSet(IList<TriangulationPoint> points)
        {
            Points = new List<TriangulationPoint>(points);
        }
    }

    public class ConstrainedPointSet : PointSet
    {
        public int[] EdgeIndex { get; } // index pairs into Points, one pair per edge

        public ConstrainedPointSet(IList<TriangulationPoint> points, int[] index) : base(points)
        {
            EdgeIndex = index;
        }
    }
}

namespace Poly2Tri
{
    public class Polygon : ITriangulatable
    {
        public IList<TriangulationPoint> Points { get; }
        public IList<DelaunayTriangle> Triangles { get; } = new List<DelaunayTriangle>();

        public Polygon(IList<TriangulationPoint> points)
        {
            Points = new List<TriangulationPoint>(points);
        }
    }

    public class PolygonSet
    {
        public IList<Polygon> Polygons { get; }

        public PolygonSet(IEnumerable<Polygon> polygons)
        {
            Polygons = new List<Polygon>(polygons);
        }
    }
}

namespace Poly2Tri.Triangulation.Delaunay.Sweep
{
    public class DTSweepContext : TriangulationContext
    {
        public override TriangulationAlgorithm Algorithm
        {
            get { return TriangulationAlgorithm.DTSweep; }
        }
    }

    public static class DTSweep
    {
        public static void Triangulate(DTSweepContext tcx)
        {
            ITriangulatable t = tcx.Triangulatable;
            t.Triangles.Clear();
            if (t is Polygon)
            {
                EarClip(new List<TriangulationPoint>(t.Points), t.Triangles);
            }
            else
            {
                BowyerWatson(t.Points, t.Triangles);
            }
        }

        private static double Cross(TriangulationPoint o, TriangulationPoint a, TriangulationPoint b)
        {
            return (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);
        }

        /// <summary>
        /// Unlike Poly2Tri's sweep, which gives a constrained Delaunay triangulation, this cuts
        /// ears one after another, so the triangles cover the polygon but need not be Delaunay.
        /// </summary>
        private static void EarClip(List<TriangulationPoint> v, IList<DelaunayTriangle> result)
        {
            double area = 0;
            for (int i = 1; i + 1 < v.Count; i++)
            {
                area += Cross(v[0], v[i], v[i + 1]);
            }
            if (area < 0)
            {
                v.Reverse();
            }
            for (int n = v.Count; n > 2; n--)
            {
                // Clip the first ear found (corner 0 if there is none, as in a degenerate outline).
                int ear = 0;
                while (ear < n && !IsEar(v, ear))
                {
                    ear++;
                }
                ear %= n;
                result.Add(new DelaunayTriangle(v[(ear + n - 1) % n], v[ear], v[(ear + 1) % n]));
                v.RemoveAt(ear);
            }
        }

        // A convex corner of the counter-clockwise outline v with no other vertex inside or on it.
        private static bool IsEar(List<TriangulationPoint> v, int i)
        {
            int n = v.Count;
            TriangulationPoint a = v[(i + n - 1) % n], b = v[i], c = v[(i + 1) % n];
            return Cross(a, b, c) > 0 && !v.Exists(p => p != a && p != b && p != c
                && Cross(a, b, p) >= 0 && Cross(b, c, p) >= 0 && Cross(c, a, p) >= 0);
        }

        // True if p lies strictly inside the circumcircle of the counter-clockwise triangle t.
        private static bool InCircle(TriangulationPoint[] t, TriangulationPoint p)
        {
            double ax = t[0].X - p.X, ay = t[0].Y - p.Y, bx = t[1].X - p.X, by = t[1].Y - p.Y;
            double cx = t[2].X - p.X, cy = t[2].Y - p.Y;
            return (ax * ax + ay * ay) * (bx * cy - by * cx) - (bx * bx + by * by) * (ax * cy - ay * cx)
                + (cx * cx + cy * cy) * (ax * by - ay * bx) > 0;
        }

        private static void BowyerWatson(IList<TriangulationPoint> pts, IList<DelaunayTriangle> result)
        {
            double d = 1;
            foreach (TriangulationPoint p in pts)
            {
                d = Math.Max(d, 100 * Math.Max(Math.Abs(p.X), Math.Abs(p.Y)));
            }
            TriangulationPoint[] super = { new TriangulationPoint(-2 * d, -d),
                new TriangulationPoint(2 * d, -d), new TriangulationPoint(0, 2 * d) };
            List<TriangulationPoint[]> tris = new List<TriangulationPoint[]> { super };
            foreach (TriangulationPoint p in pts)
            {
                List<TriangulationPoint[]> bad = tris.FindAll(t => InCircle(t, p));
                tris.RemoveAll(bad.Contains);
                // Join p to each edge of the hole that only one bad triangle has (keeps CCW order).
                foreach (TriangulationPoint[] t in bad)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        TriangulationPoint a = t[i], b = t[(i + 1) % 3];
                        if (!bad.Exists(u => u != t && Array.IndexOf(u, a) >= 0 && Array.IndexOf(u, b) >= 0))
                        {
                            tris.Add(new[] { a, b, p });
                        }
                    }
                }
            }
            foreach (TriangulationPoint[] t in tris)
            {
                if (!Array.Exists(t, q => Array.IndexOf(super, q) >= 0))
                {
                    result.Add(new DelaunayTriangle(t[0], t[1], t[2]));
                }
            }
        }
    }
}
