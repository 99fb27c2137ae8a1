/*
 * Stores a piece's four sides and corner points; attachPlug places a randomly facing plug at the
 * middle of a side.
 */
using UnityEngine;

public class JigsawPiece
{
	public Vector2 center;

	public JigsawSide top;
	public JigsawSide bottom;
	public JigsawSide left;
	public JigsawSide right;

	public JigsawGridPoint topLeft;
	public JigsawGridPoint topRight;
	public JigsawGridPoint bottomLeft;
	public JigsawGridPoint bottomRight;

	public JigsawPiece()
	{
	}

	public void attachPlug(JigsawSide side, float plugSize, SeededRandom random)
	{
		float sideLength = Vector2.Distance(side.side.p1, side.side.p2);
		// The plug width is taken as a share of the side's straight length and centred on 0.5. For
		// example, plugSize 2 on a side 10 long gives 0.4 to 0.6. A plugSize longer than the side
		// pushes the range outside 0..1.
		float percentSize = plugSize / sideLength;
		
		side.plugStart = 0.5f - (percentSize / 2.0f);
		side.plugEnd = side.plugStart + percentSize;
		
		side.plug = new JigsawPlug(side.side.lerp(side.plugStart), side.side.lerp(side.plugEnd), random.nextFloat() < 0.5f ? -1 : 1);
	}
}
