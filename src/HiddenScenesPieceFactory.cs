/*
 * Gives each piece a MeshCollider after logging its id and name.
 */
using UnityEngine;

public class HiddenScenesPieceFactory : PieceFactory
{
	public HiddenScenesPieceFactory () : base ()
	{
	}

	protected override void AddComponents (int pieceId, GameObject input)
	{
		Debug.Log ("Add components to piece #" + pieceId + " (" + input.name + ")");	
			
		input.AddComponent<MeshCollider>();
		// Only ids above zero are made convex; piece zero keeps a non-convex collider.
		if (pieceId > 0)
			input.GetComponent<MeshCollider>().convex = true;
	}
}
