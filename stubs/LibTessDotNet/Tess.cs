// A small replacement for the missing files of the LibTessDotNet library, which the package
// registry does not serve: only the members MeshFactory calls. The triangulation itself is handed
// to Clipper2 (Clipper.Triangulate).
using System;
using System.Collections.Generic;
using Clipper2Lib;

namespace LibTessDotNet
{
    public struct Vec3
    {
        public float X, Y, Z;

        public Vec3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    /// <summary>
    /// Tessellates contours in the xy plane (z is ignored and comes back 0). The triangles run
    /// counter-clockwise with x to the right and y up.
    /// </summary>
    public class Tess
    {
        // Clipper works on integers: coordinates keep six decimal places.
        private const double Scale = 1e6;

        private readonly Paths64 _contours = new Paths64();

        public ContourVertex[] Vertices { get; private set; }
        public int VertexCount { get; private set; }
        public int[] Elements { get; private set; }
        public int ElementCount { get; private set; }

        public void AddContour(ContourVertex[] vertices, ContourOrientation forceOrientation = ContourOrientation.Original)
        {
            Path64 path = new Path64(vertices.Length);
            foreach (ContourVertex v in vertices)
                path.Add(new Point64(v.Position.X * Scale, v.Position.Y * Scale));

            // A counter-clockwise contour has a positive area.
            double area = Clipper.Area(path);
            if ((forceOrientation == ContourOrientation.Clockwise && area > 0) || (forceOrientation == ContourOrientation.CounterClockwise && area < 0))
                path.Reverse();
            _contours.Add(path);
        }

        /// <summary>
        /// Gives triangles (ElementType.Polygons with polySize 3) for the EvenOdd, NonZero, Positive
        /// and Negative rules. The output vertices carry no Data, so combineCallback is never called.
        /// </summary>
        public void Tessellate(WindingRule windingRule, ElementType elementType, int polySize = 3, CombineCallback combineCallback = null)
        {
            // The union applies the winding rule (FillRule has the same first four members), so
            // Triangulate gets clean outlines and holes.
            Paths64 filled = Clipper.Union(_contours, (FillRule)windingRule);
            Paths64 triangles = new Paths64();
            if (filled.Count > 0 && Clipper.Triangulate(filled, out triangles) != TriangulateResult.success)
                throw new InvalidOperationException("Triangulation failed");

            List<ContourVertex> vertices = new List<ContourVertex>();
            Dictionary<(long, long), int> indexOf = new Dictionary<(long, long), int>();
            Elements = new int[triangles.Count * 3];
            for (int t = 0; t < triangles.Count; t++)
            {
                Path64 triangle = triangles[t];
                if (Clipper.Area(triangle) < 0)
                    triangle.Reverse();
                for (int k = 0; k < 3; k++)
                {
                    Point64 p = triangle[k];
                    int index;
                    if (!indexOf.TryGetValue((p.X, p.Y), out index))
                    {
                        index = vertices.Count;
                        indexOf.Add((p.X, p.Y), index);
                        vertices.Add(new ContourVertex { Position = new Vec3((float)(p.X / Scale), (float)(p.Y / Scale), 0) });
                    }
                    Elements[t * 3 + k] = index;
                }
            }

            Vertices = vertices.ToArray();
            VertexCount = Vertices.Length;
            ElementCount = triangles.Count;
        }
    }
}
