/*
 * Produces a unit square frame with a diamond hole, plus PieceCount × PieceCount small diamonds
 * that tile the hole. Id zero is the frame; ids from one upward are the diamonds, laid out in a
 * rotated grid.
 */
using UnityEngine;

public class DiamondShapeFactory: IShapeFactory
{
	public float PieceCount;
	public float HoleSize = 0.45f;

	public DiamondShapeFactory (int pieceCount) : base ()
	{
		PieceCount = pieceCount;
	}


	#region IShapeFactory implementation


	public int GetPieceCount ()
	{
		// One extra id covers the frame: PieceCount 3 gives 9 diamonds plus piece 0, so 10 ids.
		return (int) (PieceCount * PieceCount) + 1;
	}

	public float GetBevelDistance (int pieceId)
	{
		// The frame gets no bevel; every diamond gets 0.02.
		return pieceId > 0 ? 0.02f : 0.0f;
	}

	public bool IncludeBackfaces(int pieceId)
	{
		return pieceId > 0;
	}

	public uint GetFlags (int pieceId)
	{
		return 0;
	}

	public Vector2[] CreateBoundary (int pieceId)
	{
		if (pieceId == 0) {
			// One closed outline: the outer square, then a seam from (1,0) to the hole's right
			// tip, the diamond hole of half-diagonal HoleSize, and back to (1,0).
			return new Vector2[] {
				new Vector2(0, 0),
				new Vector2(0, 1),
				new Vector2(1, 1),
				new Vector2(1, 0),

				new Vector2(0.5f + HoleSize, 0.5f),
				new Vector2(0.5f, 0.5f + HoleSize),
				new Vector2(0.5f - HoleSize, 0.5f),
				new Vector2(0.5f, 0.5f - HoleSize),
				new Vector2(0.5f + HoleSize, 0.5f),
				new Vector2(1, 0)
			};
		}
		// Each diamond's half-diagonal is HoleSize split by PieceCount, so a row of PieceCount
		// diamonds spans the hole's half-diagonal.
		float pieceSize = HoleSize / PieceCount;
		int row1 = (pieceId-1) % (int)PieceCount;
		// row2 steps a diamond up and right, row1 steps it down and right; the first diamond sits
		// at the hole's left tip. With PieceCount 2 and HoleSize 0.45, piece 1 has center (0.275,
		// 0.5) and left vertex (0.05, 0.5).
		int row2 = Mathf.FloorToInt((pieceId-1) / PieceCount);
		float x0 = 0.5f - HoleSize + pieceSize;
		float y0 = 0.5f;
		x0 += row2*pieceSize;
		y0 += row2*pieceSize;
		x0 += row1*pieceSize;
		y0 -= row1*pieceSize;
		return new Vector2[] {
			new Vector2(x0, y0 - pieceSize),
			new Vector2(x0 - pieceSize, y0),
			new Vector2(x0, y0 + pieceSize),
			new Vector2(x0 + pieceSize, y0),
		};
	}

	#endregion
}
