/*
 * Rasterises jigsaw piece outlines into a Texture2D by darkening the pixels under each line.
 * DrawPiece and DrawClippedPiece store the target texture, darkening multiplier and pixel offsets
 * in static fields. The other drawing methods read those fields, so one of those two must run
 * first, and all callers share this state. Curve coordinates are turned into pixels by scaleX and
 * scaleY and truncated to int, then DrawLine shifts them by the offsets and plots them with
 * Bresenham stepping. DrawClippedPiece traces the outline as one connected polyline, while
 * DrawPiece draws each side and plug curve separately.
 */
using UnityEngine;

// Bresenham's Algo in C# http://devmag.org.za/2010/12/12/drawing-a-basic-line-in-c-with-bresenhams-algorithm/
public static class JigsawDrawing
{
	static Texture2D target;
	static int offsetX = 0;
	static int offsetY = 0;
	static float multiplier = 1.0f;

	/// <summary>
	/// These are pixels per curve unit. For example, x = 2 becomes (int)204.5 = 204 before the
	/// offset is added.
	/// </summary>
	static float scaleX = 102.25f;
	static float scaleY = 127.9f;

	public static void DrawBezier(CubicBezier b)
	{
		for (float ii = 0; ii < 1.0f; ii += 0.1f)
		{
			Vector2 A = b.lerp(ii);
			Vector2 B = b.lerp(ii + 0.1f);

			DrawLine((int)(A.x * scaleX), (int)(A.y * scaleY), (int)(B.x * scaleX), (int)(B.y * scaleY));
		}
	}
	
	public static void DrawBezierSection(CubicBezier b, float start = 0, float end = 1)
	{
		for (float ii = start; ii < end; ii += 0.1f)
		{
			Vector2 A = b.lerp(ii);
			float next = ii + 0.1f;
			// The final segment stops at end rather than running past it.
			if (next > end)
			{
				next = end;
			}

			Vector2 B = b.lerp(next);

			DrawLine((int)(A.x * scaleX), (int)(A.y * scaleY), (int)(B.x * scaleX), (int)(B.y * scaleY));
		}
	}

	/// <summary>
	/// Wu-style line drawing. It sets pixels to colours instead of darkening them, and from the
	/// shared state it uses only target, not the offsets or multiplier.
	/// </summary>
	private static void DrawWuLine(short X0, short Y0, short X1, short Y1, Color BaseColor, short NumLevels, ushort IntensityBits)
	{
		short deltaY,deltaX;
		short stepX;
		short drawLength;

		// Swapping the endpoints so that Y0 <= Y1 lets every branch below step Y upward only.
		if (Y0 > Y1)
		{
			short swap = Y0;
			Y0 = Y1;
			Y1 = swap;
			swap = X0;
			X0 = X1;
			X1 = swap;
		}
		target.SetPixel(X0, Y0, BaseColor);
		if ((deltaX = (short)(X1 - X0)) >= 0)
		{
			stepX = 1;
		}
		else
		{
			stepX = -1;
			deltaX = (short)(-deltaX);
		}
		// Horizontal, vertical and exact 45-degree lines need no blending, so simple loops handle
		// them before the general case.
		if ((deltaY = (short)(Y1 - Y0)) == 0)
		{
			while (deltaX-- != 0)
			{
				X0 += stepX;
				target.SetPixel(X0, Y0, BaseColor);
			}
			return;
		}
		if (deltaX == 0)
		{
			do
			{
				Y0++;
				target.SetPixel(X0, Y0, BaseColor);
			} while (--deltaY != 0);
			return;
		}
		if (deltaX == deltaY)
		{
			do
			{
				X0 += stepX;
				Y0++;
				target.SetPixel(X0, Y0, BaseColor);
			} while (--deltaY != 0);
			return;
		}
		
		//Draw the Anti-Aliased Line
		ushort  ErrorAcc, ErrorAdj, IntensityShift, Acc, Weighting, ErrorAccTemp;
		ushort WeightingComplementMask = (ushort)(NumLevels - 1);
		//Initialize values
		ErrorAcc = 0;
		IntensityShift = (ushort)(16 - IntensityBits);
		if (deltaY > deltaX)
		{
			// ErrorAdj is the minor/major slope as a 16-bit fraction, and the minor axis steps
			// when adding it makes ErrorAcc wrap past 65535. With deltaX 3 and deltaY 4, ErrorAdj
			// is 49152. The first add gives 49152; the second wraps to 32768, which is not above
			// the previous value, so X steps.
			ErrorAdj = (ushort)(((ulong)deltaX << 16) / (ulong)deltaY);
			//Draw all pixels other than the first and last
			while (--deltaY > 0)
			{
				ErrorAccTemp = ErrorAcc;
				ErrorAcc += ErrorAdj;
				if (ErrorAcc <= ErrorAccTemp)
				{
					X0 += stepX;
				}
				Y0++;
				Weighting = (ushort)(ErrorAcc >> IntensityShift);
				target.SetPixel(X0, Y0, new Color(Weighting/100, Weighting/100, Weighting/100));
				target.SetPixel((X0 + stepX), Y0, new Color((Weighting ^ WeightingComplementMask)/100, (Weighting ^ WeightingComplementMask)/100, (Weighting ^ WeightingComplementMask)/100));
			}
			target.SetPixel(X1, Y1, BaseColor);
			return;
		}

		ErrorAdj = (ushort)(((ulong)deltaY << 16) / (ulong)deltaX);
		//Draw all pixels other than the first and last
		while (--deltaX > 0)
		{
			ErrorAccTemp = ErrorAcc;
			ErrorAcc += ErrorAdj;
			if (ErrorAcc <= ErrorAccTemp)
			{
				Y0++;
			}
			X0 += stepX;
			Weighting = (ushort)(ErrorAcc >> IntensityShift);
			target.SetPixel(X0, Y0, new Color(0.5f + Weighting, 0.5f + Weighting, 0.5f + Weighting));
			target.SetPixel(X0, (Y0 + 1), new Color(0.5f + (Weighting ^ WeightingComplementMask), 0.5f + (Weighting ^ WeightingComplementMask), 0.5f + (Weighting ^ WeightingComplementMask)));
		}
		//Draw the final pixel, which is 
		//always exactly intersected by the line
		//and so needs no weighting
		target.SetPixel(X1, Y1, BaseColor);
	}

	public static void DrawVecLine(Vector2 p1, Vector2 p2)
	{
		DrawLine((int)(p1.x * scaleX), (int)(p1.y * scaleY), (int)(p2.x * scaleX), (int)(p2.y * scaleY));
	}

	public static void DrawLine(int x0, int y0, int x1, int y1)
	{ 
		// The offsets are applied after scaling, so they are in pixels.
		x0 += offsetX;
		x1 += offsetX;
		y0 += offsetY;
		y1 += offsetY;

		int deltaX = Mathf.Abs(x1 - x0);
		int deltaY = Mathf.Abs(y1 - y0);
		int stepX = x0 < x1 ? 1 : -1;
		int stepY = y0 < y1 ? 1 : -1;
		
		// err decides which axis steps next. Drawing (0,0) to (3,1) starts with deltaX 3, deltaY 1
		// and err 2, and plots (0,0), (1,0), (2,1) and (3,1).
		int err = deltaX - deltaY;

		while (true)
		{
			// The colour is multiplied rather than replaced, so a multiplier below 1 darkens what
			// is already there and leaves alpha as is. A pixel reached twice, such as an endpoint
			// shared by two chained segments, is darkened twice.
			Color c = target.GetPixel(x0,y0);
			c.r *= multiplier;
			c.g *= multiplier;
			c.b *= multiplier;
			target.SetPixel(x0, y0, c);

			if (x0 == x1 && y0 == y1)
			{
				break;
			}

			int e2 = 2 * err;
			if (e2 > -deltaY)
			{
				err -= deltaY;
				x0 += stepX;
			}
			
			// If the x step alone reached the end point, that pixel is plotted here and the loop
			// ends before any y step.
			if (x0 == x1 && y0 == y1)
			{
				c = target.GetPixel(x0,y0);
				c.r *= multiplier;
				c.g *= multiplier;
				c.b *= multiplier;
				target.SetPixel(x0, y0, c);
				break;
			}
			
			if (e2 < deltaX)
			{
				err += deltaX;
				y0 += stepY;
			}
		}
	}

	/// <summary>
	/// Traces the outline as one chain in which each segment starts where the last ended. It runs
	/// along the bottom side from its t = 1 end to t = 0, along the right side from 1 down to 0,
	/// then along the top and left sides from 0 up to 1. With the side directions JigsawGrid
	/// builds, that visits bottom-left, bottom-right, top-right and top-left, then returns to the
	/// start.
	/// </summary>
	public static void DrawClippedPiece(Texture2D target, JigsawPiece p, float multiplier, int offsetX = 0, int offsetY = 0)
	{
		int steps = 14;
		float step = 1.0f / steps; //1/14 = 0.0714285714285714

		JigsawDrawing.target = target;
		JigsawDrawing.multiplier = multiplier;
		JigsawDrawing.offsetX = offsetX;
		JigsawDrawing.offsetY = offsetY;
		Vector2 A = new Vector2();
		Vector2 B = new Vector2();

		A = p.bottom.side.lerp(1.0f);
		B = A; //first so we don't leave a gap

		if (p.bottom.plug != null)
		{
			// A plugged side is joined to its plug through the side points at 0.75 and 0.25, not
			// through plugStart and plugEnd.
			A = p.bottom.side.lerp(0.75f);
			DrawVecLine(B, A);
			B = A; //first so we don't leave a gap
			// Bottom and right plugs are sampled from 1 down to 0 so that they follow the reversed
			// walk along those sides, using 15 samples at steps of 1/14.
			for (int ii = steps; ii >= 0; ii--)
			{
				A = p.bottom.plug.lerp(ii * step);
				DrawVecLine(B, A);
				B = A;
			}
			
			A = p.bottom.side.lerp(0.25f);
			DrawVecLine(B, A);
			B = A;
		}

		A = p.bottom.side.lerp(0.0f);
		DrawVecLine(B, A);
		B = A;

		if (p.right.plug != null)
		{
			A = p.right.side.lerp(0.75f);
			DrawVecLine(B, A);
			B = A; //first so we don't leave a gap
			for (int ii = steps; ii >= 0; ii--)
			{
				A = p.right.plug.lerp(ii * step);
				DrawVecLine(B, A);
				B = A;
			}
			
			A = p.right.side.lerp(0.25f);
			DrawVecLine(B, A);
			B = A;
		}

		A = p.right.side.lerp(0.0f);
		DrawVecLine(B, A);
		B = A;

		if (p.top.plug != null)
		{
			A = p.top.side.lerp(0.25f);
			DrawVecLine(B, A);
			B = A; //first so we don't leave a gap
			for (int ii = 0; ii <= steps; ii++)
			{
				A = p.top.plug.lerp(ii * step);
				DrawVecLine(B, A);
				B = A;
			}
			
			A = p.top.side.lerp(0.75f);
			DrawVecLine(B, A);
			B = A;
		}
		
		A = p.top.side.lerp(1.0f);
		DrawVecLine(B, A);
		B = A;

		if (p.left.plug != null)
		{
			A = p.left.side.lerp(0.25f);
			DrawVecLine(B, A);
			B = A; //first so we don't leave a gap
			for (int ii = 0; ii <= steps; ii++)
			{
				A = p.left.plug.lerp(ii * step);
				DrawVecLine(B, A);
				B = A;
			}
			
			A = p.left.side.lerp(0.75f);
			DrawVecLine(B, A);
			B = A;
		}
		
		A = p.left.side.lerp(1.0f);
		DrawVecLine(B, A);
	}

	/// <summary>
	/// Each curve is drawn on its own with 0.1 parameter steps, and a plugged side is split at
	/// plugStart and plugEnd.
	/// </summary>
	public static void DrawPiece(Texture2D target, JigsawPiece p, float multiplier, int offsetX = 0, int offsetY = 0)
	{
		JigsawDrawing.target = target;
		JigsawDrawing.multiplier = multiplier;
		JigsawDrawing.offsetX = offsetX;
		JigsawDrawing.offsetY = offsetY;
		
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
