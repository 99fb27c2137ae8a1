using UnityEngine;

//Defines a generic set of interface callbacks for generating props for the shape creator.
//Must be implemented by an object which is then assigned to the ShapeCreator.Generator property.
public interface IShapeFactory
{
	//number of pieces to generate from the current artwork choice
	int GetPieceCount();
	/// <summary>
	/// Called once for each id from zero up to GetPieceCount minus one.
	/// </summary>
	Vector2[] CreateBoundary(int pieceId);
	float GetBevelDistance(int pieceId);
	bool IncludeBackfaces(int pieceId);
	uint GetFlags(int pieceId);
}
