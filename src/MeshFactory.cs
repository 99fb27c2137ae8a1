#pragma warning disable 6214
using UnityEngine;


/// <summary>
/// This factory class produces custom created meshes from a simple <i>Vector2</i> list of boundary points.
/// </summary>
/// <remarks>
/// The input is expected to be a list of two-dimensional vertices wich build a closed polyline when connected in a 
/// sequential order. Boundary points are expected to be normalized. They are scaled according to what size the output
/// image will have, so +1.0f on the X coordinate means right boundary of the image. This makes the boundaries 
/// independent from the imagesize.
/// </remarks>
public partial class MeshFactory
{

	//local class fields
	private float zFightCorrection;
	/// <summary>
	/// Stay zero until SetMeshScale runs; ExpandBoundary divides by them, so it needs a non-zero
	/// scale first.
	/// </summary>
	private float imageWidth, imageHeight;
	//member variables
	public float bevelSize = 0.05f;
	public bool includeBackfaces = true;
	public bool enableZFightCorrection = true;
	public bool includeBevel = true;
	public float depth = 0;

	/// <summary>
	/// Initializes a new instance of the <see cref="MeshFactory"/> class.
	/// </summary>
	public MeshFactory ()
	{
	}

	/// <summary>
	/// Sets the mesh scale.
	/// </summary>
	/// <param name="width">The width of the mesh in pixels</param>
	/// <param name="height">The height of the mesh in pixels.</param>
	public void SetMeshScale (float width, float height)
	{
		imageWidth = width;
		imageHeight = height;
	}

	/// <summary>
	/// Creates the mesh from shape factory.
	/// </summary>
	/// <returns>The mesh from shape factory.</returns>
	/// <param name="factory">An instance of the shape factory.</param>
	/// <param name="pieceId">The id of the piece to create.</param>
	public Mesh CreateMeshFromShapeFactory (IShapeFactory factory, int pieceId, out Vector2 centerOffset)
	{
		// These fields stay set on this instance after the call, so later meshes reuse them until
		// the next call overwrites them.
		bevelSize = factory.GetBevelDistance(pieceId);
		// The bevel is turned off exactly when the factory asks for a distance of 0.
		includeBevel = bevelSize != 0;
		includeBackfaces = factory.IncludeBackfaces(pieceId);
		return CreateMeshFromBoundary(factory.CreateBoundary(pieceId), out centerOffset);
	}

	/// <summary>
	/// Expands the boundary on all sides at once, leaving angles untouched.
	/// </summary>
	public Vector2[] ExpandBoundary(Vector2[] boundary, float expansion)
	{
		// The offset is applied in pixel space, so the expansion is the same distance on both
		// axes. With a 1000 px wide image, an expansion of 10 moves an edge by 0.01 in normalized
		// x.
		Vector2 imageSize = new Vector2(imageWidth, imageHeight);

		//scale points first
		Vector2[] scaledBoundary = new Vector2[boundary.Length * 2 + 2];
		// Makes Length + 1 offset edges. Edge k runs from point k-1 to point k. Edge 0 and edge
		// Length are both the closing edge from the last point to the first. An empty boundary
		// throws here.
		for (int i = 0; i <= boundary.Length; i++)
		{
			Vector2 v1;
			if (i == 0)
				v1 = Vector2.Scale(boundary[boundary.Length - 1], imageSize);
			else
				v1 = Vector2.Scale(boundary[i - 1], imageSize);

			Vector2 v2;
			if (i == boundary.Length)
				v2 = Vector2.Scale(boundary[0], imageSize);
			else
				v2 = Vector2.Scale(boundary[i], imageSize);

			Vector2 edgeVector = v2 - v1;
			// The offset is to the left of each edge, so whether the outline grows or shrinks
			// depends on its winding.
			Vector2 expandVector = new Vector2(-edgeVector.y, edgeVector.x).normalized * expansion;

			scaledBoundary[i * 2] = v1 + expandVector;
			scaledBoundary[i * 2 + 1] = v2 + expandVector;
		}

		//expand points
		Vector2[] newPoints = new Vector2[boundary.Length];
		// Intersecting offset edge k with edge k+1 gives the new position of point k, so the
		// output keeps the input's order and length.
		for (int i = 2; i < scaledBoundary.Length; i += 2)
		{
			Vector2 line1P1 = scaledBoundary[i - 2];
			Vector2 line1P2 = scaledBoundary[i - 1];
			Vector2 line2P1 = scaledBoundary[i];
			Vector2 line2P2 = scaledBoundary[i + 1];

			Vector2 intersectPoint = MathHelpers.RayRayIntersection2d(line1P1, line1P2, line2P1, line2P2);
			// Converts back to normalized coordinates.
			intersectPoint.x /= imageSize.x;
			intersectPoint.y /= imageSize.y;

			//lines parallel?
			if (!float.IsNaN(intersectPoint.x))
				newPoints[i / 2 - 1] = intersectPoint;
			else
			{
				Vector2 copy = new Vector2(line2P1.x / imageSize.x, line2P1.y / imageSize.y);
				newPoints[i / 2 - 1] = copy;
			}
		}

		return newPoints;
	}

	/// <summary>
	/// Creates a triangle bridge between the specified sides of the polygons and returns mesh vertices and indexes.
	/// </summary>
	/// <param name="vertices">The vertices.</param>
	/// <param name="indices">The indices.</param>
	/// <param name="a">The 2d-points of polygon A.</param>
	/// <param name="aDepth">The depth value for the vertices of sides drawn between polygon A points.</param>
	/// <param name="b">The 2d points of polygon B.</param>
	/// <param name="bDepth">The depth value for the vertices of sides drawn between the polygon B points.</param>
	void Bridge (out Vector3[] vertices, out int[] indices, Vector2[] a, float aDepth, Vector2[] b, float bDepth, int indiceOffset = 0)
	{
		if (a.Length != b.Length) {
			throw new UnityException ("Indice count must match");
		}

		Vector3[] aVertices = new Vector3[a.Length];
		Vector3[] bVertices = new Vector3[b.Length];
		for (int i = 0; i < a.Length; i++) {
			aVertices[i] = new Vector3 (a [i].x, a [i].y, aDepth);
			bVertices [i] = new Vector3 (b [i].x, b [i].y, bDepth);
		}

		// Bridges the two lifted outlines.
		Bridge (out vertices, out indices, aVertices, bVertices, indiceOffset);
	}

	/// <summary>
	/// Stitches two equally long closed outlines into a band of triangles. The vertices are
	/// interleaved a0, b0, a1, b1 and so on, and pair 0 is repeated at the end. For 4 points that
	/// gives 10 vertices and 24 indices.
	/// </summary>
	void Bridge (out Vector3[] vertices, out int[] indices, Vector3[] a, Vector3[] b, int indiceOffset = 0)
	{
		if (a.Length != b.Length) {
			throw new UnityException ("Indice count must match");
		}

		//prepare arrays
		vertices = new Vector3[(a.Length + 1) * 2];
		// Each step i emits the triangle (a_i, b_i-1, a_i-1). It also emits (b_i-2, a_i-1, b_i-1),
		// which completes the quad before it.
		indices = new int[a.Length * 6];

		for (int i = 0; i <= a.Length; i++) {
			//calculate position for vertex on boundary a and boundary b
			Vector3 a1 = a [i % a.Length];
			Vector3 b1 = b [i % a.Length];

			//add points to vertex array
			vertices [i * 2] = a1;
			vertices [i * 2 + 1] = b1;

			//check if current index is not 0, otherwise there won't be enough points to build a polygon
			if (i > 0) {
				//get current index for vertices list
				int vi = i * 2;

				// indiceOffset lets these indices point past vertices already in a combined array.
				indices [(i - 1) * 6] = vi + indiceOffset;
				indices [(i - 1) * 6 + 1] = vi - 1 + indiceOffset;
				indices [(i - 1) * 6 + 2] = vi - 2 + indiceOffset;
				// At i == 1 the previous b point wraps to index 2n-1, which is the last original b
				// vertex.
				if (i == 1)
					indices [(i - 1) * 6 + 3] = a.Length * 2 - 1 + indiceOffset;
				else
					indices [(i - 1) * 6 + 3] = vi - 3 + indiceOffset;
				indices [(i - 1) * 6 + 4] = vi - 2 + indiceOffset;
				indices [(i - 1) * 6 + 5] = vi - 1 + indiceOffset;
			}
		}
	}
}
