using UnityEngine;

internal static class AutomationConstants {
	//Google play public key for IAPs
	//Remember to fill this in by looking in Google Play developer console...
	//Keep it secret, keep it safe!
	internal const string GooglePublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	//Number of levels to limit available artwork to
	//Remember to update this value in the game WITHOUT updating the level pack
	internal const int ArtworkNumLevels = 20;
}
