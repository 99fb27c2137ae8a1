/*
 * Builds the puzzle pieces at Start, or on demand from the Recreate Pieces context menu, by
 * choosing a shape factory and handing it to a HiddenScenesPieceFactory.
 */
using UnityEngine;

public class HiddenScenesGameLogic : MonoBehaviour
{
	public enum LayoutType
	{
		Diamond,
		Hexagonal,
		Pie
	};

	public LayoutType Layout;
	public Material[] PieceMaterials;
	public float PieceDepth = 0.8f;
	public float ImageWidth = 10;
	public float ImageHeight = 10;
	public int PiecesPerRow = 5;

	void Start ()
	{
		CreatePieces();
	}

	[ContextMenu("Recreate Pieces")]
	void CreatePieces()
	{
		IShapeFactory shape;

		// All three layout values construct the same DiamondShapeFactory from PiecesPerRow.
		switch (Layout)
		{
			case LayoutType.Hexagonal:
				shape = new DiamondShapeFactory(PiecesPerRow);
				break;
			case LayoutType.Pie:
				shape = new DiamondShapeFactory(PiecesPerRow);
				break;
			case LayoutType.Diamond:
			default:
				shape = new DiamondShapeFactory(PiecesPerRow);
				break;
		}

		PieceFactory factory = new HiddenScenesPieceFactory();
		// Initialize receives the shape, sizes, materials and this transform before CreatePieces
		// runs.
		factory.Initialize(shape, PieceDepth, ImageWidth, ImageHeight, PieceMaterials, transform);
		factory.CreatePieces(new Vector2(ImageWidth, ImageHeight));
	}
}
