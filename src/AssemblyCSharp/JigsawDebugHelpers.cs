/*
 * Draws jigsaw piece outlines as temporary Scene view lines through UnityEngine.Debug.DrawLine,
 * each kept for 20 seconds. Curves are approximated by straight segments, each covering 0.1 of the
 * curve parameter. DrawPiece walks a piece's four sides. For a side with a plug, it draws the side
 * up to plugStart, then the plug's four curves, then the side from plugEnd on. The static color
 * field is shared by every call, so a color set by DrawPiece stays in effect for later direct
 * DrawBezier calls.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class Debug
	{
		public Debug ()
		{
		}
	}
}

public static class JigsawDebugHelpers
{
	public static Color color = Color.green;

	public static void DrawBezier(CubicBezier b)
	{
		for (float ii = 0; ii < 1.0f; ii += 0.1f)
		{
			Vector2 A = b.lerp(ii);
			Vector2 B = b.lerp(ii + 0.1f);
			
			Debug.DrawLine(new Vector3(A.x, A.y), new Vector3(B.x, B.y), color, 20);
		}
	}
	
	public static void DrawBezierSection(CubicBezier b, float start = 0, float end = 1)
	{
		for (float ii = start; ii < end; ii += 0.1f)
		{
			Vector2 A = b.lerp(ii);
			float next = ii + 0.1f;
			// The last segment is clamped to end. For example, start 0.45 and end 0.6 draw 0.45 to
			// 0.55 and then 0.55 to 0.6.
			if (next > end)
			{
				next = end;
			}
			
			Vector2 B = b.lerp(next);
			
			Debug.DrawLine(new Vector3(A.x, A.y), new Vector3(B.x, B.y), color, 20);
		}
	}

	public static void DrawPiece(JigsawPiece p, Color c)
	{
		// Color.clear asks for a random light color, with each channel drawn from 0.5 to 1.
		if (c == Color.clear)
		{
			c = new Color(Random.Range(0.5f, 1), Random.Range(0.5f, 1), Random.Range(0.5f, 1));
		}
		
		color = c;

		if (p.left.plug != null)
		{
			DrawBezierSection(p.left.side, 0, p.left.plugStart);
			DrawBezier(p.left.plug.c1);
			DrawBezier(p.left.plug.c2);
			DrawBezier(p.left.plug.c3);
			DrawBezier(p.left.plug.c4);
			DrawBezierSection(p.left.side, p.left.plugEnd, 1);
		}
		else
		{
			DrawBezier(p.left.side);
		}
		
		if (p.right.plug != null)
		{
			DrawBezierSection(p.right.side, 0, p.right.plugStart);
			DrawBezier(p.right.plug.c1);
			DrawBezier(p.right.plug.c2);
			DrawBezier(p.right.plug.c3);
			DrawBezier(p.right.plug.c4);
			DrawBezierSection(p.right.side, p.right.plugEnd, 1);
		}
		else
		{
			DrawBezier(p.right.side);
		}
		
		if (p.top.plug != null)
		{
			DrawBezierSection(p.top.side, 0, p.top.plugStart);
			DrawBezier(p.top.plug.c1);
			DrawBezier(p.top.plug.c2);
			DrawBezier(p.top.plug.c3);
			DrawBezier(p.top.plug.c4);
			DrawBezierSection(p.top.side, p.top.plugEnd, 1);
		}
		else
		{
			DrawBezier(p.top.side);
		}
		
		if (p.bottom.plug != null)
		{
			DrawBezierSection(p.bottom.side, 0, p.bottom.plugStart);
			DrawBezier(p.bottom.plug.c1);
			DrawBezier(p.bottom.plug.c2);
			DrawBezier(p.bottom.plug.c3);
			DrawBezier(p.bottom.plug.c4);
			DrawBezierSection(p.bottom.side, p.bottom.plugEnd, 1);
		}
		else
		{
			DrawBezier(p.bottom.side);
		}
	}
}
