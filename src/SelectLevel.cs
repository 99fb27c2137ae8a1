using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level button: shows its level and plays it when selected.
/// </summary>
public class SelectLevel : MonoBehaviour
{
	// Zero-based; the button shows ID + 1
	public int ID;

	public void SetLevel(int id)
	{
		ID = id;
		Text label = GetComponentInChildren<Text>();
		if (label != null)
			label.text = (id + 1).ToString();
	}

	public void Select()
	{
		// Same split as BubbleLevelSceneSetup, so the picture is the one this level reveals
		GlobalData.SetCurrentLevel(ID + 1);
		GlobalData.SetCurrentPicture(LevelArtSplitDecider.getLevelData(20, 120, ID).Artwork);
		GlobalData.gameMode = GlobalData.GameMode.LEVEL_MODE;
	}
}
