/*
 * One side of a piece: its base curve and, when plug is set, the parameter range the plug
 * replaces.
 */
using UnityEngine;

public class JigsawSide {
	public CubicBezier side;
	public JigsawPlug plug;
	public float plugStart = 0.4f;
	public float plugEnd = 0.6f;
}
