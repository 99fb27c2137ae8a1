using UnityEngine;

/// <summary>
/// The shooter's side of the bubble scene: holds the type of the bubble loaded to fire.
/// </summary>
public class GameplayController : MonoBehaviour
{
	public int LoadedBubbleType;

	public void ChangeLoadedBubbleColor(int bubbleType)
	{
		LoadedBubbleType = bubbleType;
	}
}
