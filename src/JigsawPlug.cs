/*
 * Builds a jigsaw knob as four chained cubic Beziers between two points on a side. The shape is
 * laid out in a local frame with its base on the x axis, centred at the origin, and mirrored for a
 * negative direction. It is then rotated to the direction from tp1 to tp2 and moved to their
 * midpoint, so that p0 lands on tp1 and p4 on tp2.
 */
using UnityEngine;

public class JigsawPlug
{
	public CubicBezier c1;
	public CubicBezier c2;
	public CubicBezier c3;
	public CubicBezier c4;

	public JigsawPlug(Vector2 tp1, Vector2 tp2, int direction)
	{
		// We define the side of the plug as if we're dealing with the bottom edge, intersection at [ALONG, 0]
		float distance = Vector2.Distance(tp1, tp2);
		// The knob is 1.5 times as tall as its base is wide, with the shoulders p1 and p3 at 0.4
		// of that height. For tp1 (0,0) and tp2 (2,0), height is 3 and p0 to p4 end up at (0,0),
		// (0,1.2), (1,3), (2,1.2) and (2,0).
		float height = distance * 1.5f;
		
		float position = 0.4f;
		
		float half = distance / 2.0f;
		float quarter = distance / 4.0f;

		Vector2 p0 = new Vector2(-half, 0);
		Vector2 p1 = new Vector2(-half, height * position);
		Vector2 p2 = new Vector2(0, height);
		Vector2 p3 = new Vector2(half, height * position);
		Vector2 p4 = new Vector2(half, 0);

		float angle = Mathf.Atan2(tp2.y - tp1.y, tp2.x - tp1.x);
		Vector2 middle = new Vector2(tp1.x + (tp2.x - tp1.x) / 2.0f, tp1.y + (tp2.y - tp1.y) / 2.0f);

		if (direction < 0)
		{
			p0.y *= -1;
			p1.y *= -1;
			p2.y *= -1;
			p3.y *= -1;
			p4.y *= -1;
		}

		p0 = tfp(p0, middle, angle);
		p1 = tfp(p1, middle, angle);
		p2 = tfp(p2, middle, angle);
		p3 = tfp(p3, middle, angle);
		p4 = tfp(p4, middle, angle);

		// Control points are given in local coordinates, so below they are mirrored and
		// transformed the same way as the end points. The quarter offsets pull c1 and c4 inward
		// and push c2 and c3 outward, which gives the knob its neck.
		c1 = new CubicBezier(p0, p1, new Vector2(-half + quarter, 0), new Vector2(-half + quarter, height * position - quarter));
		c2 = new CubicBezier(p1, p2, new Vector2(-half - quarter, height * position + quarter), new Vector2(-half - quarter, height));
		c3 = new CubicBezier(p2, p3, new Vector2(half + quarter, height), new Vector2(half + quarter, height * position + quarter));
		c4 = new CubicBezier(p3, p4, new Vector2(half - quarter, height * position - quarter), new Vector2(half - quarter, 0));

		if (direction < 0)
		{
			c1.cp1.y *= -1;
			c1.cp2.y *= -1;
			c2.cp1.y *= -1;
			c2.cp2.y *= -1;
			c3.cp1.y *= -1;
			c3.cp2.y *= -1;
			c4.cp1.y *= -1;
			c4.cp2.y *= -1;
		}

		c1.cp1 = tfp(c1.cp1, middle, angle);
		c1.cp2 = tfp(c1.cp2, middle, angle);
		c2.cp1 = tfp(c2.cp1, middle, angle);
		c2.cp2 = tfp(c2.cp2, middle, angle);
		c3.cp1 = tfp(c3.cp1, middle, angle);
		c3.cp2 = tfp(c3.cp2, middle, angle);
		c4.cp1 = tfp(c4.cp1, middle, angle);
		c4.cp2 = tfp(c4.cp2, middle, angle);
	}

	public Vector2 lerp(float pos)
	{
		// Each quarter of pos maps to one whole curve. For example, pos 0.6 evaluates c3 at 0.4,
		// and pos 1 ends at p4.
		if (pos < 0.25f)
		{
			return c1.lerp(pos * 4);
		}
		if (pos < 0.5f)
		{
			return c2.lerp((pos - 0.25f) * 4);
		}
		if (pos < 0.75f)
		{
			return c3.lerp((pos - 0.5f) * 4);
		}

		return c4.lerp((pos - 0.75f) * 4);
	}

	private Vector2 tfp(Vector2 point, Vector2 t, float r)
	{
		// Rotates the point about the origin by r using polar form, then moves it by t. A zero
		// vector returns t.
		float length = point.magnitude;
		float theta = Mathf.Atan2(point.y, point.x);
		
		point.x = t.x + Mathf.Cos(r + theta) * length;
		point.y = t.y + Mathf.Sin(r + theta) * length;
		return point;
	}
};
