/*
 * Builds jigsaw piece outlines from a JigsawGrid and flags border pieces. CreateBoundary walks the
 * four sides of a grid piece with AddPoints, then divides by the image size so the points are
 * normalized.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class JigsawShapeFactory : IShapeFactory
{
	#region members
	public JigsawGrid Grid; 
	public int SideSmoothness;
	public int PlugSteps;

	private float BevelSize = 0.025f;

	public JigsawShapeFactory (JigsawGrid grid, int sideSmoothness, int plugSteps, float bevel) : base()  
	{  
		Grid = grid;
		PlugSteps = plugSteps;
		SideSmoothness = sideSmoothness;
		BevelSize = bevel;
	}
	#endregion

	#region IShapeFactory implementation
	public int GetPieceCount ()
	{
		return Grid.Pieces.Count;
	}

	public float GetBevelDistance (int pieceId)
	{
		return BevelSize;
	}

	/// <summary>
	/// Appends one side's samples in the given direction, leaving out the start point, which the
	/// previous side's last point already covers.
	/// </summary>
	public void AddPoints(JigsawSide edge, List<Vector2> boundary, SideIterationDirection direction)
	{
		//check if line
		if (edge.side.isActuallyALine)
		{
			// A straight side adds only the endpoint it travels toward.
			boundary.Add(edge.side.lerp(direction == SideIterationDirection.OneToZero ? 0 : 1));
			return;
		}

		//init curve iteration variables
		float curveLerp = 0;
		// SideSmoothness samples are taken at equal steps, ending exactly on the far end (t = 1 or
		// 0).
		float curveIncrement = 1 / (float)SideSmoothness;
		if (direction == SideIterationDirection.OneToZero)
		{
			curveLerp = 1;
			curveIncrement = -curveIncrement;
		}

		//add SideSmoothness points for this side to boundaries
		for (int n = 1; n <= SideSmoothness; n++)
		{
			//check if plug boundaries collide with one of the curve points
			float t = curveLerp + (n * curveIncrement);


			// The first sample strictly inside the plug range replaces the side with PlugSteps + 1
			// plug points. With SideSmoothness 10 and a plug from 0.35 to 0.65, samples 0.1 to 0.3
			// are added, then the plug, then 0.7.
			if (edge.plug != null && edge.plugStart < t && edge.plugEnd > t)
           	{
				float plugLerp = (direction == SideIterationDirection.OneToZero) ? 1 : 0;
				float plugLerpEndValue = (direction == SideIterationDirection.OneToZero) ? 0 : 1;
				float plugLerpIncrement = (plugLerpEndValue - plugLerp) / PlugSteps;
					
				for (int i = 0; i <= PlugSteps; i++)
				{
					boundary.Add(edge.plug.lerp(plugLerp + i * plugLerpIncrement));
				}

				//move plugstart and plug start to end
				while(n < SideSmoothness && edge.plugStart < t && edge.plugEnd > t)
				{
					// Skips side samples that fall inside the plug; the last sample is still added
					// if n reaches SideSmoothness.
					n++;
					t = curveLerp + (n * curveIncrement);
				}
			}

			boundary.Add(edge.side.lerp(t));
		}
	}

	public bool IncludeBackfaces(int pieceId)
	{
		return false;
	}

	public uint GetFlags(int pieceId)
	{
		uint output = 0;

		// Ids are read row-major with PieceWidth columns; the first and last rows are edges.
		if (pieceId < Grid.PieceWidth || pieceId >= Grid.PieceWidth * Grid.PieceHeight - Grid.PieceWidth)
			output |= (uint)ShapeFlags.Edge;

		// A first or last column piece that is already an edge also gets Corner, so corners carry
		// both bits. With width 4 and height 3, id 0 gives 3, id 4 gives Edge and id 5 gives 0.
		if (pieceId % Grid.PieceWidth == 0 || pieceId % Grid.PieceWidth == Grid.PieceWidth - 1)
		{
			if ((output & (uint)ShapeFlags.Edge) == (uint)ShapeFlags.Edge)
				output |= (uint)ShapeFlags.Corner;
			else
				output |= (uint)ShapeFlags.Edge;
		}

		return output;
	}

	public Vector2[] CreateBoundary (int pieceId)
	{
		//get current piece and prepare temporary vectors for holding results
		JigsawPiece piece = Grid.Pieces [pieceId];

		List<Vector2> boundaries = new List<Vector2>();

		// Bottom and right run one-to-zero and top and left run zero-to-one, so the four sides
		// join into one loop.
		AddPoints(piece.bottom, boundaries, SideIterationDirection.OneToZero);
		AddPoints(piece.right, boundaries, SideIterationDirection.OneToZero);
		AddPoints(piece.top, boundaries, SideIterationDirection.ZeroToOne);
		AddPoints(piece.left, boundaries, SideIterationDirection.ZeroToOne);

		//scale
		Vector3 imageSize = new Vector3(1.0f / Grid.ImageWidth, 1.0f / Grid.ImageHeight, 1.0f);
		// Converting to Vector3 and back keeps x and y, now divided by the image width and height.
		for (int i = 0; i < boundaries.Count; i++)
				boundaries[i] = Vector3.Scale(boundaries[i], imageSize);
         
		return boundaries.ToArray();
	}
	#endregion

	public enum SideIterationDirection
    {
        OneToZero,
        ZeroToOne
    }

	/// <summary>
	/// Bit values combine, so one piece can report Edge and Corner together.
	/// </summary>
	[Flags]
	public enum ShapeFlags
	{
		Edge = 0x1,
		Corner = 0x2
	}
}
