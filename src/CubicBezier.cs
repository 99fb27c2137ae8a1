/*
 * Holds either a cubic Bezier curve from p1 to p2 with control points cp1 and cp2, or a straight
 * line flagged by isActuallyALine, and evaluates points on it by parameter.
 */
using UnityEngine;

public class CubicBezier
{
	public Vector2 p1;
	public Vector2 p2;
	public Vector2 cp1;
	public Vector2 cp2;
	public bool isActuallyALine = false;

	public CubicBezier(Vector2 p1, Vector2 p2, Vector2 cp1, Vector2 cp2)
	{
		this.p1 = p1;
		this.p2 = p2;
		this.cp1 = cp1;
		this.cp2 = cp2;
	}

	/// <summary>
	/// In the line form the control points sit on the endpoints, and the flag routes lerp to plain
	/// linear interpolation.
	/// </summary>
	public CubicBezier(Vector2 p1, Vector2 p2)
	{
		this.p1 = p1;
		this.p2 = p2;
		cp1 = p1;
		cp2 = p2;
		isActuallyALine = true;
	}

	private Vector2 lerpLine(float distance)
	{
		float resultX = p1.x + (p2.x - p1.x) * distance;
		float resultY = p1.y + (p2.y - p1.y) * distance;
		 return new Vector2(resultX, resultY);
	}

	public Vector2 lerp(float distance)
	{
		if (isActuallyALine)
		{
			return lerpLine(distance);
		}

		// De Casteljau evaluation, done as three rounds of linear interpolation. For p1 (0,0), cp1
		// (0,1), cp2 (1,1) and p2 (1,0) at 0.5 it gives (0.5, 0.75). Parameters outside 0..1 are
		// not clamped.
		float ABx = p1.x + (cp1.x-p1.x) * distance;
		float ABy = p1.y + (cp1.y-p1.y) * distance;

		float BCx = cp1.x + (cp2.x-cp1.x) * distance;
		float BCy = cp1.y + (cp2.y-cp1.y) * distance;

		float CDx = cp2.x + (p2.x-cp2.x) * distance;
		float CDy = cp2.y + (p2.y-cp2.y) * distance;

		float ABBCx = ABx + (BCx-ABx) * distance;
		float ABBCy = ABy + (BCy-ABy) * distance;

		float BCCDx = BCx + (CDx-BCx) * distance;
		float BCCDy = BCy + (CDy-BCy) * distance;
		
		float resultX = ABBCx + (BCCDx-ABBCx) * distance;
		float resultY = ABBCy + (BCCDy-ABBCy) * distance;

		return new Vector2(resultX, resultY);
	}
}
