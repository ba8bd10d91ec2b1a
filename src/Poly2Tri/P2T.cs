/*
 * Acts as the front end for triangulation. Each overload funnels into the same steps: create a
 * context for an algorithm, prepare it with the input, then run that algorithm on the context.
 * Polygon sets are triangulated one polygon at a time, and single inputs use the DTSweep default.
 * Both switches fall back to DTSweep for every algorithm value, so a context made by CreateContext
 * always matches the cast in the final dispatch.
 */
using Poly2Tri.Triangulation;
using Poly2Tri.Triangulation.Delaunay.Sweep;
using Poly2Tri.Triangulation.Sets;

namespace Poly2Tri
{
    public static class P2T
    {
        private static TriangulationAlgorithm _defaultAlgorithm = TriangulationAlgorithm.DTSweep;

        public static void Triangulate(PolygonSet ps)
        {
            foreach (Polygon p in ps.Polygons)
            {
                P2T.Triangulate(p);
            }
        }

        public static void Triangulate(Polygon p)
        {
            P2T.Triangulate(_defaultAlgorithm, p);
        }

        public static void Triangulate(ConstrainedPointSet cps)
        {
            P2T.Triangulate(_defaultAlgorithm, cps);
        }

        public static void Triangulate(PointSet ps)
        {
            P2T.Triangulate(_defaultAlgorithm, ps);
        }

        public static TriangulationContext CreateContext(TriangulationAlgorithm algorithm)
        {
            switch (algorithm)
            {
                case TriangulationAlgorithm.DTSweep:
                default:
                    return new DTSweepContext();
            }
        }

        // Triangulate simple polygon with holes
        public static void Triangulate(TriangulationAlgorithm algorithm, ITriangulatable t)
        {
            TriangulationContext tcx = CreateContext(algorithm);
            tcx.PrepareTriangulation(t);
            Triangulate(tcx);
        }
        /// <summary>
        /// Start triangulation and fill in all the TriangulationPoint
        /// </summary>
        /// <param name="tcx"></param>
        public static void Triangulate(TriangulationContext tcx)
        {
            switch (tcx.Algorithm)
            {
                case TriangulationAlgorithm.DTSweep:
                default:
                    // The cast throws for a context of any other type, so a context passed in
                    // directly must be a DTSweepContext.
                    DTSweep.Triangulate((DTSweepContext)tcx);
                    break;
            }
        }

        /// <summary>
        /// Has an empty body, so calling it does nothing.
        /// </summary>
        public static void Warmup()
        {
        }
    }
}
