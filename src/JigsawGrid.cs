using UnityEngine;
using System.Collections.Generic;

public class JigsawGrid
{
	public List<JigsawGridPoint> Points;
	public List<JigsawPiece> Pieces;
	
	public float ImageWidth;
	public float ImageHeight;
	public int PieceWidth;
	public int PieceHeight;

	public JigsawGrid(int pieceWidth, int pieceHeight, float imageWidth, float imageHeight, float rotation = 0.4f, float displacement = 0.1f, uint seed = 0)
	{
		// 0 means no seed given, so a random non-zero one is picked; casting negative ints to uint
		// keeps all bits.
		while (seed == 0)
		{
			seed = (uint)UnityEngine.Random.Range(System.Int32.MinValue, System.Int32.MaxValue);
		}

		ImageWidth = imageWidth;
		ImageHeight = imageHeight;
		PieceWidth = pieceWidth;
		PieceHeight = pieceHeight;
		
		SeededRandom random = new SeededRandom(seed, 0);
		
		Points = new List<JigsawGridPoint>();
		Pieces = new List<JigsawPiece>();
		
		int pointsX = pieceWidth + 1;
		int pointsY = pieceHeight + 1;
		float spacingX = ImageWidth / pieceWidth;
		float spacingY = ImageHeight / pieceHeight;
		// Plug width is one seventh of the smaller cell size; with a 10x10 image in 5x5 pieces,
		// 2/7 ≈ 0.286.
		float plugSize = Mathf.Min(spacingX, spacingY) / 7.0f;
		
		// Add our points, which are the intersections of the lines in our
		// grid. Double loop cause we're making a grid
		float dispX = displacement * spacingX;
		float dispY = displacement * spacingY;
		// Points are stored row by row, so point (x,y) is at index x + y*pointsX.
		for (int y = 0; y < pointsY; y++)
		{
			for (int x = 0; x < pointsX; x++)
			{
				// Calculate position for this intersection without funny business
				float xpos = spacingX * x;
				float ypos = spacingY * y;
				
				// Pass to our Grid Point constructor, which creates a random rotation for the angle for the square bits coming off that point (our inner control points later)
				JigsawGridPoint p = new JigsawGridPoint(xpos, ypos, (random.nextFloat() * 2.0f - 1.0f) * rotation);
				
				// If we're on the edge, set to outside and with no rotation. We don't want the lines going
				// past the edge to be skewed
				if (x == 0 || y == 0 || x == pointsX -1 || y == pointsY - 1)
				{
					p.rotation = 0.0f;
					p.edge = true;
				}
				
				// The points in the middle can do with a bit of moving of their position along the grid
				if (x > 0 && x != pointsX - 1)
				{
					p.x += random.nextFloatRange(-dispX, dispX);
				}
				
				if (y > 0 && y != pointsY - 1)
				{
					p.y += random.nextFloatRange(-dispY, dispY);
				}
				
				// Save this point
				Points.Add(p);
			}
		} 

		// Now add our piece. A piece consists of 4 GridPoints as its corners, as well
		// as the CubicBeziers that make its sides. We also buddy up with other pieces
		// thus sharing sides, allowing us to make whole contracting collision maps between pieces
		// Another double for loop as this is a grid
		// As adding the pieces, we only add the top and left side, as we'll get the bottom and right
		// side as the loop goes around, and set it as that piece's top and left side via reference
		float extraC = 0.25f + rotation / 6.0f;
		for (int y = 0; y < pointsY - 1; y++)
		{
			for (int x = 0; x < pointsX - 1; x++)
			{
				JigsawPiece p = new JigsawPiece();
				p.topLeft = Points[x + (y * pointsX)];
				p.topRight = Points[(x + 1) + (y * pointsX)];
				p.bottomLeft = Points[x + ((y + 1) * pointsX)];
				p.bottomRight = Points[(x + 1) + ((y + 1) * pointsX)];
				
				// Only the top row and left column get their own top and left sides; the rest are
				// shared from neighbours in the second pass.
				if (y == 0)
				{
					p.top = new JigsawSide();
					// The top side runs right to left and the bottom side does too, so the loop in
					// JigsawDrawing traces each outline consistently.
					p.top.side = new CubicBezier(p.topRight.toVector2(), p.topLeft.toVector2());
				}
				
				if (x == 0)
				{
					p.left = new JigsawSide();
					p.left.side = new CubicBezier(p.topLeft.toVector2(), p.bottomLeft.toVector2());
				}
				
				p.right = new JigsawSide();
				p.bottom = new JigsawSide();
				
				p.right.side = new CubicBezier(p.topRight.toVector2(), p.bottomRight.toVector2(), 
				                                p.topRight.getControlPoint(0, 1, spacingY * extraC), 
				                                p.bottomRight.getControlPoint(0, -1, spacingY * extraC));
				
				p.bottom.side = new CubicBezier(p.bottomRight.toVector2(), p.bottomLeft.toVector2(),
				                               p.bottomRight.getControlPoint(-1, 0, spacingX * extraC), 
				                               p.bottomLeft.getControlPoint(1, 0, spacingX * extraC));
				
				// If not on the right hand edge, attach a plug to the joining line. We only do this for the bottom and right lines. The LHS and other stuff is fixed when we loop around again. It does mean though that we have to loop over this whole thing again fixing things. Oh well
				if (x < pointsX - 2)
				{
					p.attachPlug(p.right, plugSize, random);
				}
				
				// Top and bottom
				if (y < pointsY - 2)
				{
					p.attachPlug(p.bottom, plugSize, random);
				}
				
				Pieces.Add(p);
			}
		}//(loop)
		
		// Now loop over the entire set of pieces fixing up the left and top side
		// and creating cross chaining references to the shared side of other pieces
		// (Never again will I make a jigsaw puzzle. Although I will probably do
		// this 2 more times)
		for (int y = 0; y < pointsY - 1; y++)
		{
			// Must run after every piece exists, since it reads the neighbour's bottom and right.
			for (int x = 0; x < pointsX - 1; x++)
			{
				JigsawPiece p = Pieces[x + (y * (pointsX - 1))];
				
				// Set our top side as the previous rows bottom
				if (p.top == null)
				{
					// The same JigsawSide object is shared by both pieces, so its plug matches on
					// each side of the cut.
					p.top = Pieces[x + ((y - 1) * (pointsX - 1))].bottom;
				}
				
				// And the left
				if (p.left == null)
				{
					p.left = Pieces[(x - 1) + (y * (pointsX - 1))].right;
				}
			}
		}//(loop)
	}
}
