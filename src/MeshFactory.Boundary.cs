using System;
using System.Collections.Generic;
using LibTessDotNet;
using UnityEngine;

/// <summary>
/// The mesh building part of <see cref="MeshFactory"/>.
/// </summary>
public partial class MeshFactory
{
	/// <summary>
	/// Creates a piece's mesh from its normalized outline, which may run either way round.
	/// Submesh 0 is the front face, submesh 1 the bevel and the sides, submesh 2 (only with
	/// includeBackfaces) the back face.
	/// </summary>
	/// <param name="centerOffset">The centre of the scaled outline, from the image's corner. The
	/// vertices are relative to it, so the piece scales about its own middle.</param>
	public Mesh CreateMeshFromBoundary (Vector2[] boundary, out Vector2 centerOffset)
	{
		// Runs the outline counter-clockwise, so ExpandBoundary's left offset shrinks it and the
		// bridged sides face outwards.
		boundary = (Vector2[])boundary.Clone ();
		if (SignedArea (boundary) < 0)
			Array.Reverse (boundary);

		// The centre of the scaled outline's bounding box.
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
		foreach (Vector2 p in boundary) {
			minX = Math.Min (minX, p.x * imageWidth);
			minY = Math.Min (minY, p.y * imageHeight);
			maxX = Math.Max (maxX, p.x * imageWidth);
			maxY = Math.Max (maxY, p.y * imageHeight);
		}
		centerOffset = new Vector2 ((minX + maxX) / 2, (minY + maxY) / 2);

		// The camera looks along +z. Each mesh's front sits a little nearer the camera than the
		// one made before it, so overlapping pieces don't fight.
		float front = 0;
		if (enableZFightCorrection) {
			front = -zFightCorrection;
			zFightCorrection += 0.0001f;
		}
		// The bevel slopes back at 45 degrees to the full outline, where the sides start.
		float bevelDepth = includeBevel ? front + Math.Min (bevelSize, depth) : front;

		Vector2[] outline = Place (boundary, centerOffset);
		List<Vector3> vertices = new List<Vector3> ();
		List<int> sides = new List<int> ();
		int[] frontFace;
		if (includeBevel) {
			Vector2[] face = Place (ExpandBoundary (boundary, bevelSize), centerOffset);
			frontFace = AddFace (vertices, face, front, true);
			AddBridge (vertices, sides, face, front, outline, bevelDepth);
		} else {
			frontFace = AddFace (vertices, outline, front, true);
		}
		AddBridge (vertices, sides, outline, bevelDepth, outline, depth);
		int[] backFace = includeBackfaces ? AddFace (vertices, outline, depth, false) : null;

		// UVs are the normalized positions, so each piece shows its own part of the image.
		Vector2[] uv = new Vector2[vertices.Count];
		for (int i = 0; i < uv.Length; i++)
			uv [i] = new Vector2 ((vertices [i].x + centerOffset.x) / imageWidth, (vertices [i].y + centerOffset.y) / imageHeight);

		Mesh mesh = new Mesh ();
		mesh.vertices = vertices.ToArray ();
		mesh.uv = uv;
		mesh.subMeshCount = includeBackfaces ? 3 : 2;
		mesh.SetTriangles (frontFace, 0);
		mesh.SetTriangles (sides.ToArray (), 1);
		if (includeBackfaces)
			mesh.SetTriangles (backFace, 2);
		mesh.RecalculateNormals ();
		mesh.RecalculateBounds ();
		return mesh;
	}

	/// <summary>
	/// Twice the area the outline encloses; positive when it runs counter-clockwise.
	/// </summary>
	static float SignedArea (Vector2[] outline)
	{
		float area = 0;
		for (int i = 0; i < outline.Length; i++) {
			Vector2 a = outline [i];
			Vector2 b = outline [(i + 1) % outline.Length];
			area += a.x * b.y - b.x * a.y;
		}
		return area;
	}

	/// <summary>
	/// Scales normalized points to the image and makes them relative to the center.
	/// </summary>
	Vector2[] Place (Vector2[] boundary, Vector2 center)
	{
		Vector2[] placed = new Vector2[boundary.Length];
		for (int i = 0; i < boundary.Length; i++)
			placed [i] = new Vector2 (boundary [i].x * imageWidth - center.x, boundary [i].y * imageHeight - center.y);
		return placed;
	}

	/// <summary>
	/// Tessellates a counter-clockwise outline at depth z, adds its vertices and returns its
	/// triangles, clockwise as seen from the camera when the face is to look at it.
	/// </summary>
	int[] AddFace (List<Vector3> vertices, Vector2[] outline, float z, bool towardCamera)
	{
		ContourVertex[] contour = new ContourVertex[outline.Length];
		for (int i = 0; i < outline.Length; i++)
			contour [i].Position = new Vec3 (outline [i].x, outline [i].y, 0);

		// Positive fills the counter-clockwise outline, leaves a hole traced the other way (the
		// diamond frame's) open and drops loops that shrinking turned inside out.
		Tess tess = new Tess ();
		tess.AddContour (contour);
		tess.Tessellate (WindingRule.Positive, ElementType.Polygons, 3);

		int offset = vertices.Count;
		for (int i = 0; i < tess.VertexCount; i++)
			vertices.Add (new Vector3 (tess.Vertices [i].Position.X, tess.Vertices [i].Position.Y, z));

		// Tess gives counter-clockwise triangles; swapping two corners turns them clockwise.
		int[] triangles = new int[tess.ElementCount * 3];
		for (int i = 0; i < triangles.Length; i += 3) {
			triangles [i] = tess.Elements [i] + offset;
			triangles [i + 1] = tess.Elements [towardCamera ? i + 2 : i + 1] + offset;
			triangles [i + 2] = tess.Elements [towardCamera ? i + 1 : i + 2] + offset;
		}
		return triangles;
	}

	/// <summary>
	/// Bridges outline a at aDepth to outline b at bDepth, adding the band's vertices and
	/// triangles.
	/// </summary>
	void AddBridge (List<Vector3> vertices, List<int> triangles, Vector2[] a, float aDepth, Vector2[] b, float bDepth)
	{
		Vector3[] bandVertices;
		int[] bandTriangles;
		Bridge (out bandVertices, out bandTriangles, a, aDepth, b, bDepth, vertices.Count);
		vertices.AddRange (bandVertices);
		triangles.AddRange (bandTriangles);
	}
}
