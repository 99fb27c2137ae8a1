// Stand-in for the ad service. A plain stand-in: there is no ad network here, so every Show...Ad
// raises its own "...Failed" event; the auto-mode settings and the setup call are only recorded.

public static class AdsorbAds
{
	// Recorded settings
	public static string SuccessAdAchievement;
	public static string SuccessAdReward;
	public static bool SuccessAdUsesGui;
	public static string HelperAdCaption;
	public static string HelperAdEnticement;
	public static string HelperAdReward;
	public static string HelperAdUnlockButton;
	public static bool HelperAdUsesGui;
	public static string NeutralAdCaption;
	public static string NeutralAdEnticement;
	public static bool NeutralAdUsesGui;
	public static bool RewardedSetupComplete;

	public static void ShowInterstitialAd()
	{
		AdsorbEvents.adsorbOnInterstitialAdFailed?.Invoke();
	}

	public static void ShowSuccessAd(string tag, string filterName)
	{
		AdsorbEvents.adsorbOnSuccessRewardedAdFailed?.Invoke(filterName);
	}

	public static void ShowHelperAd(string tag, string filterName)
	{
		AdsorbEvents.adsorbOnHelperRewardedAdFailed?.Invoke(filterName);
	}

	public static void ShowNeutralAd(string tag, string filterName)
	{
		AdsorbEvents.adsorbOnNeutralRewardedAdFailed?.Invoke(filterName);
	}

	public static void SetSuccessAdsAutoMode(string achievement, string reward, bool usesGui)
	{
		SuccessAdAchievement = achievement;
		SuccessAdReward = reward;
		SuccessAdUsesGui = usesGui;
	}

	public static void SetHelperAdsAutoMode(string caption, string enticement, string reward, string unlockButton, bool usesGui)
	{
		HelperAdCaption = caption;
		HelperAdEnticement = enticement;
		HelperAdReward = reward;
		HelperAdUnlockButton = unlockButton;
		HelperAdUsesGui = usesGui;
	}

	public static void SetNeutralAdsAutoMode(string caption, string enticement, bool usesGui)
	{
		NeutralAdCaption = caption;
		NeutralAdEnticement = enticement;
		NeutralAdUsesGui = usesGui;
	}

	public static void RewardedAdSetupComplete()
	{
		RewardedSetupComplete = true;
	}

	public static void ShowNewsletter()
	{
		UnityEngine.Debug.Log("Newsletter: no ad service here, nothing shown");
	}
}
