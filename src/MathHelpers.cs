/*
 * Intersects the infinite lines through two pairs of points in the x-y plane.
 */
using UnityEngine;

public class MathHelpers
{
	public static Vector2 RayRayIntersection2d(Vector2 start1, Vector2 end1, Vector2 start2, Vector2 end2)
	{
		float x1 = start1.x;
		float x2 = end1.x;
		float x3 = start2.x;
		float x4 = end2.x;
		float y1 = start1.y;
		float y2 = end1.y;
		float y3 = start2.y;
		float y4 = end2.y;

		// The divisor is zero when the lines are parallel or either pair is a single point, and
		// then NaN is returned. Only an exact zero is caught, so nearly parallel lines give very
		// large coordinates.
		float divisor = (x1 - x2) * (y3 - y4) - (y1 - y2) * (x3 - x4);

		if (divisor == 0.0f)
		{
			return new Vector2(float.NaN, float.NaN);
		}

		// For (0,0)-(2,2) and (0,2)-(2,0), the divisor is -8 and the result is (1,1).
		float x = ((x3 - x4) * (x1 * y2 - y1 * x2) - (x1 - x2) * (x3 * y4 - y3 * x4)) / divisor;
		float y = ((y3 - y4) * (x1 * y2 - y1 * x2) - (y1 - y2) * (x3 * y4 - y3 * x4)) / divisor;

		return new Vector2(x, y);
	}

	public static Vector3 RayRayIntersection2d(Vector3 start1, Vector3 end1, Vector3 start2, Vector3 end2)
	{
		float x1 = start1.x;
		float x2 = end1.x;
		float x3 = start2.x;
		float x4 = end2.x;
		float y1 = start1.y;
		float y2 = end1.y;
		float y3 = start2.y;
		float y4 = end2.y;

		float divisor = (x1 - x2) * (y3 - y4) - (y1 - y2) * (x3 - x4);

		if (divisor == 0.0f)
		{
			return new Vector3(float.NaN, float.NaN, float.NaN);
		}

		float x = ((x3 - x4) * (x1 * y2 - y1 * x2) - (x1 - x2) * (x3 * y4 - y3 * x4)) / divisor;
		float y = ((y3 - y4) * (x1 * y2 - y1 * x2) - (y1 - y2) * (x3 * y4 - y3 * x4)) / divisor;

		// z comes from start1, and the z values of the other inputs are ignored.
		return new Vector3(x, y, start1.z);
	}
}
