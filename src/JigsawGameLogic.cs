/*
 * Builds a jigsaw at Start, or on demand from the Recreate Pieces context menu. A seeded
 * JigsawGrid lays out the pieces, JigsawShapeFactory turns the grid into shapes, and
 * JigsawPieceFactory creates the objects under this transform.
 */
using UnityEngine;

public class JigsawGameLogic : MonoBehaviour
{
	public Transform BackgroundBorder;
	public Material[] PieceMaterials;
	public float PieceDepth = 0.8f;
	public float BevelSize = 0.01f;
	public float ImageWidth = 10;
	public float ImageHeight = 10;
	public int PiecesH = 5;
	public int PiecesV = 5;
	public int SideSmoothness = 3;
	public int PlugSteps = 14;
	public float JigsawPieceRotation = 0.4f;
	public float JigsawPieceSkew = 0.1f;
	public uint JigsawSeed = 12;


	void Start () {
		CreatePieces();
	}

	[ContextMenu("Recreate Pieces")]
	void CreatePieces()
	{
		// A JigsawSeed of 0 makes JigsawGrid draw a random nonzero seed instead.
		JigsawGrid grid = new JigsawGrid(PiecesH, PiecesV, ImageWidth, ImageHeight, JigsawPieceRotation, JigsawPieceSkew, JigsawSeed);
		IShapeFactory shape = new JigsawShapeFactory(grid, SideSmoothness, PlugSteps, BevelSize);

		PieceFactory factory = new JigsawPieceFactory();
		factory.Initialize(shape, PieceDepth, ImageWidth, ImageHeight, PieceMaterials, transform);
		factory.CreatePieces(new Vector2(ImageWidth, ImageHeight));

		// The border is scaled to the image width and height.
		BackgroundBorder.localScale = new Vector3(ImageWidth, ImageHeight, 1);
	}
}
