/// <summary>
/// State of the game kept between scenes: the level being played, its picture and the mode.
/// </summary>
public static class GlobalData
{
	public enum GameMode
	{
		LEVEL_MODE,
		ENDLESS_MODE
	}

	public static GameMode gameMode = GameMode.LEVEL_MODE;

	// 1-based
	private static int currentLevel = 1;
	// -1 means no picture
	private static int currentPicture = -1;

	public static int GetCurrentLevel()
	{
		return currentLevel;
	}

	public static void SetCurrentLevel(int level)
	{
		currentLevel = level;
	}

	public static int GetCurrentPicture()
	{
		return currentPicture;
	}

	public static void SetCurrentPicture(int picture)
	{
		currentPicture = picture;
	}
}
