using UnityEngine;

/// <summary>
/// Builds one GameObject per shape-factory piece. Initialize must run before CreatePieces.
/// </summary>
public abstract class PieceFactory
{
	protected IShapeFactory ShapeFactory;
	protected MeshFactory MeshFactory;
	protected Material[] SharedMaterials;
	protected Transform Parent;

	protected PieceFactory ()
	{
	}

	/// <summary>
	/// Initializes the piece factory.
	/// </summary>
	/// <param name="shapeFactory">The shape factory wich should be used to create the boundaries.</param>
	/// <param name="pieceDepth">The piece thickness</param>
	/// <remarks>
	/// The piece thickness is the distance of the front and back faces. Together with the boundaries of the shape
	/// description the mesh is created. 
	/// </remarks>
	public void Initialize (IShapeFactory shapeFactory, float pieceDepth, float imageWidth, float imageHeight, Material[] sharedMaterials, Transform parent)
	{
		this.ShapeFactory = shapeFactory;
		this.Parent = parent;
		this.SharedMaterials = sharedMaterials;

		MeshFactory = new MeshFactory ();
		MeshFactory.depth = pieceDepth;
		MeshFactory.SetMeshScale (imageWidth, imageHeight);
	}

	/// <summary>
	/// Creates the GameObject instances with piece designed mesh.
	/// </summary>
	/// <returns>An array containing all created GameObject instances.</returns>
	/// <remarks>
	/// The mesh creation heavily depends on the <see cref="MeshFactory"/>. <see cref="MeshFactory"/> will
	/// create automatically generated meshes. The outline and number of pieces is determined
	/// by the <see cref="ShapeFactory"/>. That class produces simple <i>Vector2</i> arrays with the 
	/// boundaries of a piece.
	/// The mesh factory uses the shape factory to create for piece.
	/// </remarks>
	public GameObject[] CreatePieces (Vector2 ImageSize)
	{

		// Reads ShapeFactory, so Initialize must have been called first.
		int pieceCount = ShapeFactory.GetPieceCount ();
		GameObject[] go = new GameObject[pieceCount];

		// Loop over shapes and produce game objects
		Vector2 normalizedImageSize = ImageSize * -0.5f;

		for (int i = 0; i < pieceCount; i++) {

			// game object instance
			GameObject singleGameObject = new GameObject ("Piece " + i);
			Vector2 centerOffset;
			Mesh singleGameObjectMesh = MeshFactory.CreateMeshFromShapeFactory (ShapeFactory, i, out centerOffset);
			centerOffset += normalizedImageSize;

			// Two-submesh meshes take only the first two shared materials, so SharedMaterials
			// needs at least two entries then.
			if (singleGameObjectMesh.subMeshCount == 2) {
				var materials = new Material[] {SharedMaterials[0], SharedMaterials[1]};
				var mr = singleGameObject.AddComponent<MeshRenderer>();
				mr.sharedMaterials = materials;
			} else {
				singleGameObject.AddComponent<MeshRenderer>().sharedMaterials = SharedMaterials;
			}

			singleGameObject.AddComponent<MeshFilter>().mesh = singleGameObjectMesh;
			// The parent is set before the position, so the offset is local to Parent.
			singleGameObject.transform.parent = Parent;
			singleGameObject.transform.localPosition = new Vector3(centerOffset.x, centerOffset.y, 0f);
			var gamePiece = singleGameObject.AddComponent<GenericGamePiece>();
			// Records the piece's solved position in Parent space.
			gamePiece.FinalPositionOffset = singleGameObject.transform.localPosition;
			// Runs last so that colliders added by overrides see the mesh and position.
			AddComponents (i, singleGameObject);

			//add to output
			go [i] = singleGameObject;
		}
				
		return go;
	}
	
	/// <summary>
	/// Adds components to the specified piece instance
	/// </summary>
	/// <remarks>
	/// This method is executed once for every piece instance that the factory created. 
	/// No mesh filter/renderer need to be included here.
	/// </remarks>
	/// <param name="pieceId">The pieces identifier</param>
	/// <param name="input">An instance of the created <i>GameObject</i></param>
	protected virtual void AddComponents (int pieceId, GameObject input)
	{
		
	}

}
