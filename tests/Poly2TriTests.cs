using System;
using System.Collections.Generic;
using System.Linq;
using Poly2Tri;
using Poly2Tri.Triangulation;
using Poly2Tri.Triangulation.Sets;
using Xunit;

/// <summary>
/// Checks the Poly2Tri triangulator on polygons and on point sets. A polygon must get n − 2
/// triangles whose areas sum to its own, and a point set must get triangles that meet the
/// empty-circumcircle rule.
/// </summary>
public class Poly2TriTests
{
    private static TriangulationPoint[] Pts(params double[] xy)
    {
        // Reads the numbers as x, y pairs; a lone last number is dropped.
        return Enumerable.Range(0, xy.Length / 2).Select(i => new TriangulationPoint(xy[2 * i], xy[2 * i + 1])).ToArray();
    }

    private static double Area(IList<TriangulationPoint> p)
    {
        // Shoelace formula; the absolute value makes clockwise and counter-clockwise outlines give
        // the same area.
        return Math.Abs(Enumerable.Range(0, p.Count).Sum(i =>
            p[i].X * p[(i + 1) % p.Count].Y - p[(i + 1) % p.Count].X * p[i].Y)) / 2;
    }

    [Fact]
    public void PolygonsAreSplitIntoTrianglesThatCoverThem()
    {
        Polygon u = new Polygon(Pts(0, 0, 0, 3, 1, 3, 1, 1, 2, 1, 2, 3, 3, 3, 3, 0)); // clockwise U
        Polygon l = new Polygon(Pts(0, 0, 2, 0, 2, 1, 1, 1, 1, 2, 0, 2)); // counter-clockwise L
        P2T.Triangulate(new PolygonSet(new[] { u, l }));
        foreach (Polygon p in new[] { u, l })
        {
            // The U has 8 points and area 9 − 2 = 7, so it needs 6 triangles. The L has 6 points
            // and area 4 − 1 = 3, so it needs 4 triangles.
            Assert.Equal(p.Points.Count - 2, p.Triangles.Count);
            Assert.Equal(Area(p.Points), p.Triangles.Sum(t => Area(t.Points)), 9);
        }
    }

    [Fact]
    public void PointSetsGetDelaunayTriangles()
    {
        Random r = new Random(1);
        // Seed 1 fixes the 40 integer points, so every run uses the same input.
        TriangulationPoint[] pts = Enumerable.Range(0, 40).Select(i => new TriangulationPoint(r.Next(100), r.Next(100))).ToArray();
        PointSet ps = new PointSet(pts);
        ConstrainedPointSet cps = new ConstrainedPointSet(pts, new[] { 0, 1 });
        P2T.Triangulate(ps);
        P2T.Triangulate(cps);
        Assert.NotEmpty(ps.Triangles);
        // A triangulation of a fixed point set has the same triangle count however its edges are
        // chosen. Forcing the edge from point 0 to point 1 therefore leaves the count unchanged.
        Assert.Equal(ps.Triangles.Count, cps.Triangles.Count);
        foreach (DelaunayTriangle t in ps.Triangles)
        {
            TriangulationPoint a = t.Points[0], b = t.Points[1], c = t.Points[2];
            // turn is the triangle's orientation sign, and det is the in-circle determinant, which
            // is positive for a point inside the circumcircle of a counter-clockwise triangle. So
            // turn × det > 0 means inside for either orientation, while a point on the circle
            // gives 0 and passes.
            double turn = Math.Sign((b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X));
            foreach (TriangulationPoint p in pts)
            {
                double ax = a.X - p.X, ay = a.Y - p.Y, bx = b.X - p.X, by = b.Y - p.Y, cx = c.X - p.X, cy = c.Y - p.Y;
                double det = (ax * ax + ay * ay) * (bx * cy - by * cx) - (bx * bx + by * by) * (ax * cy - ay * cx)
                    + (cx * cx + cy * cy) * (ax * by - ay * bx);
                Assert.False(turn * det > 0, "point inside a circumcircle");
            }
        }
    }
}
