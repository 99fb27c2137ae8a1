/*
 * Piece factory that adds no extra components to the pieces it builds.
 */
using UnityEngine;

public class BubbleShooterPieceFactory : PieceFactory
{
	public BubbleShooterPieceFactory () : base ()
	{
	}
		
	/// <summary>
	/// Adds nothing, so pieces keep only what the base factory attaches.
	/// </summary>
	protected override void AddComponents (int pieceId, GameObject input)
	{
	}
}
