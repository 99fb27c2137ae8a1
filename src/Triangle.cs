/*
 * A 2D triangle with a strict point-in-triangle test, its centroid, and a debug outline drawn in
 * the Scene view for 10 seconds.
 */
using UnityEngine;

public class Triangle
{
	public Vector2 p0;
	public Vector2 p1;
	public Vector2 p2;

	public Triangle(Vector2 p0, Vector2 p1, Vector2 p2)
	{
		this.p0 = p0;
		this.p1 = p1;
		this.p2 = p2;
	}

	public bool contains(Vector2 p)
	{
		// The point is inside when it lies on the same side of all three edges, and checking both
		// signs accepts either winding. A point on an edge gives a zero determinant and counts as
		// outside.
		if (determinant(p0, p1, p) > 0.0f && determinant(p1, p2, p) > 0.0f && determinant(p2, p0, p) > 0.0f)
		{
			return true;
		}

		if (determinant(p0, p1, p) < 0.0f && determinant(p1, p2, p) < 0.0f && determinant(p2, p0, p) < 0.0f)
		{
			return true;
		}

		return false;
	}

	public float determinant(Vector2 p0, Vector2 p1, Vector2 p2)
	{
		// This is the 2D cross product of p0 - p1 and p2 - p1. Its sign tells which side of the
		// line through p1 and p0 the point p2 is on.
		return ((p0.x - p1.x) * (p2.y - p1.y)) - ((p2.x - p1.x) * (p0.y - p1.y));
	}

	public Vector2 getCenter()
	{
		return new Vector2((p0.x + p1.x + p2.x) / 3.0f, (p0.y + p1.y + p2.y) / 3.0f);
	}

	public void debugDraw()
	{
		Debug.DrawLine(new Vector3(p0.x, p0.y), new Vector3(p1.x, p1.y), Color.green, 10);
		Debug.DrawLine(new Vector3(p1.x, p1.y), new Vector3(p2.x, p2.y), Color.green, 10);
		Debug.DrawLine(new Vector3(p2.x, p2.y), new Vector3(p0.x, p0.y), Color.green, 10);
	}
}
