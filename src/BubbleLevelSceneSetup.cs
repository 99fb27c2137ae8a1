/*
 * Builds the level's picture out of jigsaw pieces, unless the game is in endless mode. It looks up
 * which artwork and piece index the current level maps to, then reads the stored unlock progress
 * for that artwork. It creates the pieces with the artwork's Live material and places them: locked
 * pieces are hidden, earlier pieces sit on the background at their final offsets, and the newly
 * unlocked piece is shrunk into the cage. LastIndex is set for other code to read.
 */
using UnityEngine;

public class BubbleLevelSceneSetup : MonoBehaviour 
{
	public Material SideMaterial;
	public float PieceDepth = 0.06f;
	public float ImageWidth = 0.75f;
	public float ImageHeight = 1f;
	public int Layer = 7;
	public Transform Cage;
	public Transform BackgroundPieceHolder;

    private DgMaterial displacedMaterial;

    public static bool LastIndex = false;

	void Start()
    {
        // if we're in an endless game, don't bother setting this up
        if (GlobalData.gameMode == GlobalData.GameMode.ENDLESS_MODE)
        {
            // Hides the whole hierarchy by scaling its root to zero and removes only this
            // component.
            Cage.root.gameObject.transform.localScale = Vector3.zero;
            Destroy(this);
            return;
        }

        int level = GlobalData.GetCurrentLevel();

		// The level number is reduced by one before lookup.
		LevelArtSplitDecider.LevelData  levelData = LevelArtSplitDecider.getLevelData(20, 120, level-1);

        bool unlockAtStart = true;
        int lastUnlockedIndex = levelData.Index;
        if (PlayerPrefs.HasKey("artUnlockState" + levelData.Artwork))
        {
            int databaseStoredUnlockIndex = PlayerPrefs.GetInt("artUnlockState" + levelData.Artwork); 
            // A stored index at or past this level's piece means it was already unlocked, so
            // nothing goes in the cage. Index 3 with stored 5 places pieces 0–5 and hides the
            // rest. Stored 2 keeps 3, placing 0–2 and caging piece 3.
            if (databaseStoredUnlockIndex >= lastUnlockedIndex)
            {
                lastUnlockedIndex = databaseStoredUnlockIndex;
                unlockAtStart = false;
            }
        }

		JigsawGrid grid = new JigsawGrid(levelData.Width, levelData.Height, ImageWidth, ImageHeight, 0.4f, 0.1f, 0u);
        IShapeFactory factory = new JigsawShapeFactory(grid, 4, 12, 0.002f);
		BubbleShooterPieceFactory bubbleFactory = new BubbleShooterPieceFactory();

        // fetch the cached scenes
		bubbleFactory.Initialize(
			factory,
			PieceDepth, 
			ImageWidth, 
			ImageHeight, 
			new Material[]
			{
                DgArtManager.GetSceneMaterial(levelData.Artwork, MaterialType.Live),
				SideMaterial,
                DgArtManager.GetSceneMaterial(levelData.Artwork, MaterialType.Live)
			}, transform);
		
		GameObject[] result = bubbleFactory.CreatePieces(new Vector2(ImageWidth, ImageHeight));
        // True when this level's piece is the last one created for the artwork.
        LastIndex = levelData.Index == result.Length - 1;
		for (int i = 0; i < result.Length; ++i)
		{
            // Assign the scene layer
			result[i].layer = Layer;
			if (i > lastUnlockedIndex)
			{
				// not revealed yet
				result[i].SetActive(false);
			}
			else if (i < lastUnlockedIndex || !unlockAtStart)
			{
				result[i].transform.parent = BackgroundPieceHolder;
				// Every placed piece needs a GenericGamePiece supplying its offset.
				result[i].transform.localPosition = result[i].GetComponent<GenericGamePiece>().FinalPositionOffset;
				result[i].transform.localRotation = Quaternion.identity;
				result[i].transform.localScale = Vector3.one;
			}
			else
			{
				MeshRenderer rendererj = result[i].GetComponent<MeshRenderer>();
				float maxDimension = Mathf.Max(rendererj.bounds.size.x, rendererj.bounds.size.y, rendererj.bounds.size.z);
				result[i].transform.parent = Cage;
				result[i].transform.localPosition = Vector3.zero;
				// Bounds are world-space and measured before reparenting; the largest side becomes
				// 0.8 local units, e.g. size 2 gives scale 0.4.
				result[i].transform.localScale = new Vector3(.8f/maxDimension, .8f/maxDimension, .8f/maxDimension);
				result[i].transform.localRotation = Quaternion.identity;
			}
		}
		Debug.Log(levelData.Width + "x" + levelData.Height + "[" + levelData.Index + "] @ " + levelData.Artwork + ".jpg");
	}
}
