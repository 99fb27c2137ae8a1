using UnityEngine;

public class JigsawPieceFactory : PieceFactory {
	public JigsawPieceFactory() : base(){ }

	/// <summary>
	/// Adds components to the specified piece instance
	/// </summary>
	/// <remarks>
	/// This method is executed once for every piece instance that the factory created. 
	/// No mesh filter/renderer need to be included here.
	/// </remarks>
	/// <param name="pieceId">The pieces identifier</param>
	/// <param name="input">An instance of the created <i>GameObject</i></param>
	protected override void AddComponents(int pieceId, GameObject input)
	{
		// Added after the MeshFilter is set, so Unity sizes the box to the mesh bounds.
		input.AddComponent<BoxCollider> ();

		//just debug stuff
		uint flags = ShapeFactory.GetFlags (pieceId);
		if ((flags & (uint)JigsawShapeFactory.ShapeFlags.Corner) == (uint)JigsawShapeFactory.ShapeFlags.Corner)
			input.name += " (Corner)";
		// Corner pieces also carry the Edge bit, so they end up named "(Corner) (Edge)".
		if ((flags & (uint)JigsawShapeFactory.ShapeFlags.Edge) == (uint)JigsawShapeFactory.ShapeFlags.Edge)
			input.name += " (Edge)";
	}
}
