// Stand-in for the ad service's events. A plain stand-in: there is no ad network here, so
// AdsorbAds raises only the "...Failed" events; nothing here raises a ready, granted or
// virtual-currency event. They are public fields so that only a test's own call can raise one.
using System;

public static class AdsorbEvents
{
	// Interstitial
	public static Action adsorbOnInterstitialAdsAvailable;
	public static Action adsorbOnInterstitialAdDismissed;
	public static Action adsorbOnInterstitialAdFailed;

	// Rewarded: success (argument: filter name)
	public static Action<string> adsorbOnSuccessRewardedAdReady;
	public static Action<string> adsorbOnSuccessRewardedAdUnavailable;
	public static Action<string> adsorbOnSuccessRewardedAdDismissed;
	public static Action<string> adsorbOnSuccessRewardedAdFailed;
	public static Action<string> adsorbOnSuccessRewardGranted;

	// Rewarded: helper
	public static Action<string> adsorbOnHelperRewardedAdReady;
	public static Action<string> adsorbOnHelperRewardedAdUnavailable;
	public static Action<string> adsorbOnHelperRewardedAdDismissed;
	public static Action<string> adsorbOnHelperRewardedAdFailed;
	public static Action<string> adsorbOnHelperRewardGranted;

	// Rewarded: neutral
	public static Action<string> adsorbOnNeutralRewardedAdReady;
	public static Action<string> adsorbOnNeutralRewardedAdUnavailable;
	public static Action<string> adsorbOnNeutralRewardedAdDismissed;
	public static Action<string> adsorbOnNeutralRewardedAdFailed;
	public static Action<string> adsorbOnNeutralRewardGranted;

	// Amount of virtual currency granted
	public static Action<int> adsorbOnVirtualCurrencyGranted;
}
