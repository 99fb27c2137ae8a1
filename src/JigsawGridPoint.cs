/*
 * A grid intersection with its own rotation, from which the side control points meeting there are
 * derived.
 */
using UnityEngine;

public class JigsawGridPoint
{
	public float x;
	public float y;
	public float rotation;
	public bool edge;
	
	public JigsawGridPoint (float x, float y, float rotation)
	{
		this.x = x;
		this.y = y;
		this.rotation = rotation;
	}

	public Vector2 toVector2()
	{
		return new Vector2(x, y);
	}

	/// <summary>
	/// The direction (x, y) is turned by this point's rotation. With rotation 0, point (5,5),
	/// direction (0,1) and magnitude 2, the result is (5,7).
	/// </summary>
	public Vector2 getControlPoint(float x, float y, float magnitude = 40)
	{
		float angle = Mathf.Atan2(y, x);
		return new Vector2(this.x + Mathf.Cos(rotation + angle) * magnitude, this.y + Mathf.Sin(rotation + angle) * magnitude);
	}
}
