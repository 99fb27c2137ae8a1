using UnityEngine;

/// <summary>
/// Draws each piece's outline and a 0.03 offset copy with Debug.DrawLine, each held for 10 seconds.
/// </summary>
public class ShapeFactoryDebugger {

	private static Color[] DebugColors = new Color[6] {
		Color.red, Color.cyan, Color.yellow, 
		Color.blue, Color.magenta, Color.green
	};

	public static void DebugDrawShapeFactory(IShapeFactory factory) 
	{
		DebugDrawShapeFactory(factory, 1, 1, Vector3.zero);
	}

	public static void DebugDrawShapeFactory(IShapeFactory factory, float width, float height)
	{
		DebugDrawShapeFactory(factory, width, height, Vector3.zero);
	}

	public static void DebugDrawShapeFactory(IShapeFactory factory, float width, float height, Vector3 origin)
	{
		// Our image is positioned with its pivot at the center. Therefore we need
		// to scale all boundaries box with the according value
		Vector3 imageSize = new Vector3 (width, height, 1);
		//debug output shape factory boundaries
		int pieceCount = factory.GetPieceCount ();

		for (int i = 0; i < pieceCount; i++) {
			//get all boundary points
			Vector2[] boundary = factory.CreateBoundary (i);

			//expected point count for each mesh
			Vector2[] newBoundary = new Vector2[boundary.Length * 2 + 2];

			//scale points and 
			//a:----------b:
			//|XXXXXXXXXXX|
			//|-----------|
			//c:----------d:
			for (int index = 0; index <= boundary.Length; index++) {
				Vector3 v1; 
				if (index == 0)
					v1 = origin + Vector3.Scale (boundary[boundary.Length - 1], imageSize);
				else
					v1 = origin + Vector3.Scale (boundary[index - 1], imageSize);

				Vector3 v2;
				if (index == boundary.Length)
					v2 = origin + Vector3.Scale (boundary[0], imageSize);
				else
					v2 = origin + Vector3.Scale (boundary[index], imageSize);

				// Colors repeat every six pieces.
				Debug.DrawLine(v1, v2, DebugColors [i % DebugColors.Length], 10);
				
				Vector3 edgeVector = v2 - v1;
				// Offsets to the right of each edge, the opposite side to
				// MeshFactory.ExpandBoundary, in scaled world units.
				Vector3 expandVector = new Vector3 (edgeVector.y, -edgeVector.x, 0).normalized * 0.03f;
				
				newBoundary [index * 2] = v1 + expandVector;
				newBoundary [index * 2 + 1] = v2 + expandVector;
			}
			
			
			//expand points
			Vector3[] newPoints = new Vector3[boundary.Length];
			for (int index = 2; index < newBoundary.Length; index += 2) {
				Vector3 line1P1 = newBoundary [index - 2];
				Vector3 line1P2 = newBoundary [index - 1];
				Vector3 line2P1 = newBoundary [index];
				Vector3 line2P2 = newBoundary [index + 1];
				
				Vector3 intersectPoint = MathHelpers.RayRayIntersection2d (line1P1, line1P2, line2P1, line2P2);
				
				//lines parallel?
				if (!float.IsNaN(intersectPoint.z))
				{
					newPoints [index / 2 - 1] = intersectPoint;

					//debug line
					Debug.DrawLine(intersectPoint, intersectPoint + new Vector3(0,0,0.5f), Color.cyan, 10);
				}
				else
					newPoints [index / 2 - 1] = line2P2;
			}

			//debug output expanded boundary lines
			for (int x = 1; x <= newPoints.Length; x++) {
				// Wraps back to point 0 to close the offset outline.
				Vector3 v1 = newPoints [(x - 1) % newPoints.Length];
				Vector3 v2 = newPoints [x % newPoints.Length];
				
				Debug.DrawLine (v1, v2, Color.blue, 10);
			}
		}
	}
}
