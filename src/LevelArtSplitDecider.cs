/*
 * Assigns each global level number an artwork and a grid. getLevelSplits gives artwork 0 a 2x2
 * grid and every later one a grid sized from the remaining levels per remaining artwork;
 * getLevelData subtracts each grid's cell count until the level falls inside one.
 */
using UnityEngine;

public class LevelArtSplitDecider {
    public static LevelData getLevelData(int artworkCount, int levelCount, int level) {
        IntDimensions[] level_splits = getLevelSplits(artworkCount, levelCount);

        for (int artIndex = 0; artIndex < artworkCount; ++artIndex) {
            level -= level_splits[artIndex].Width * level_splits[artIndex].Height;

            // Going negative means the level lies in this grid; adding the cell count back gives
            // its index there. E.g. grids 2x2 then 2x3, level 5: 5-4=1, 1-6=-5, index 1 of artwork
            // 1.
            if (level < 0) {
                int k = level + level_splits[artIndex].Width * level_splits[artIndex].Height;
                return new LevelData(level_splits[artIndex].Width, level_splits[artIndex].Height, k, artIndex);
            }
        }

        return new LevelData(1, 1, 0, artworkCount - 1);
    }

    public struct IntDimensions {
        public int Width, Height;
        public IntDimensions(int w, int h) {
            Width = w;
            Height = h;
        }
    }

    public struct LevelData {
        public int Width, Height;
        public int Index;
        public int Artwork;

        public LevelData(int w, int h, int index, int artwork) {
            Width = w;
            Height = h;
            Index = index;
            Artwork = artwork;
        }
    }

    public static IntDimensions[] getLevelSplits(int artworkCount, int levelCount) {
        IntDimensions[] level_splits = new IntDimensions[artworkCount];
        level_splits[0] = new IntDimensions(2, 2);
        artworkCount--;
        levelCount -= 2 * 2;
        int index = 1;

        while (artworkCount > 0) {
            level_splits[index] = nextLevelSplits(artworkCount, levelCount);
            artworkCount--;
            levelCount -= level_splits[index].Width * level_splits[index].Height;
            ++index;
        }

        return level_splits;
    }

    public static IntDimensions nextLevelSplits(int artworkCount, int levelCount) {
		float aspect = 0.7281553f;
		int levelCountPerArt = levelCount / artworkCount;
        float numberOfBubblesAcross = 2f;
        float preciseHeight = numberOfBubblesAcross * aspect;

        for (int i = 0; i < 100; ++i) {
            // Steps of 0.33 continue while the next step's rounded grid fits the quota; e.g. quota
            // 6 stops at 3.32 because 3.65 gives 4x3=12, returning Width 2 (3.32*aspect rounded)
            // and Height 3.
            if (Mathf.RoundToInt(numberOfBubblesAcross + 0.33f) * Mathf.RoundToInt((numberOfBubblesAcross + 0.33f) * aspect) > levelCountPerArt) {
                break;
            }
            numberOfBubblesAcross += 0.33f;
            preciseHeight = numberOfBubblesAcross * aspect;
        }

        return new IntDimensions(Mathf.RoundToInt(numberOfBubblesAcross * aspect), Mathf.RoundToInt(numberOfBubblesAcross));
    }
}
