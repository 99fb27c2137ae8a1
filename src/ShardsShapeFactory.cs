/*
 * Cuts the unit square into a pieceCountWidth × pieceCountHeight grid of four-cornered shards.
 * Each corner is jittered by an offset seeded from its own coordinates, so neighbouring shards
 * share their corners and still tile the square without gaps.
 */
using UnityEngine;


public class ShardsShapeFactory : IShapeFactory
{
	#region members

	public float pieceCountWidth = 0; //number of pieces Horizontaly
	public float pieceCountHeight = 0; //number of pieces Vertically

	public float pieceSizeX = 0;
	public float pieceSizeY = 0;

	public int seed = 0;

	#endregion

	#region constructors
	public ShardsShapeFactory (int pieceCountWidth, int pieceCountHeight, int seed) : base ()
	{
		this.pieceCountWidth = pieceCountWidth;
		this.pieceCountHeight = pieceCountHeight;

		// Sizes are in normalized units, so 4 pieces across gives 0.25.
		this.pieceSizeX = 1.0f / pieceCountWidth;
		this.pieceSizeY = 1.0f / pieceCountHeight;
		this.seed = seed;
	}
	#endregion

	#region IShapeFactory implementation

	public int GetPieceCount ()
	{
		// With width 3 and height 2 this gives 6 ids.
		return (int) (pieceCountWidth * pieceCountHeight);
	}

	public float GetBevelDistance (int pieceId)
	{
		return 0.01f;
	}

	public bool IncludeBackfaces(int pieceId)
	{
		return true;
	}

	public uint GetFlags (int pieceId)
	{
		return 0;
	}

	private Vector2 Perturbe(float x, float y)
	{
		// The random stream depends only on the point and seed, so the same corner always moves
		// the same way, whichever shard asks.
		SeededRandom rand = new SeededRandom((uint) (x * 2737732.0f + y * 100303.0f), seed);
		
		// Points on the left or right border keep their x and points on the top or bottom keep
		// their y, so the outer outline stays square. Other points move by up to half a piece in
		// each axis.
		if (x != 0.0f && x != 1.0f)
			x += rand.nextFloatRange(-pieceSizeX * 0.5f, pieceSizeX * 0.5f);

		if (y != 0.0f && y != 1.0f)
			y +=  rand.nextFloatRange(-pieceSizeY * 0.5f, pieceSizeY * 0.5f);
		
		return new Vector2(x, y);
	}

	public Vector2[] CreateBoundary (int pieceId)
	{
		// Ids run column-major: row1 is the cell index along y and row2 along x. With width 2 and
		// height 3, id 4 gives row1 1 and row2 1, a cell from (0.5, 1/3) to (1, 2/3).
		int row1 = pieceId % (int)pieceCountHeight;
		int row2 = Mathf.FloorToInt(pieceId / pieceCountHeight);
		
		float x0 = row2 * pieceSizeX;
		float y0 = row1 * pieceSizeY;
		// The far corners are computed as the neighbours compute their near ones, so a shared
		// corner gets the very same coordinates and seed.
		float x1 = (row2 + 1) * pieceSizeX;
		float y1 = (row1 + 1) * pieceSizeY;
		
		// Corners go bottom-left, top-left, top-right, bottom-right before jitter.
		return  new Vector2[] {
			Perturbe(x0, y0), 
			Perturbe(x0, y1), 
			Perturbe(x1, y1), 
			Perturbe(x1, y0)
		};
	}

	#endregion
}
