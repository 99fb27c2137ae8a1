/*
 * Wraps the Adsorb ad library and Unity crash reporting behind one persistent scene object and a
 * set of static flags and delegates. Awake copies the inspector settings into static runtime
 * switches. It subscribes to Adsorb events only for the ad kinds that are enabled and turns on
 * auto mode for each. Other code calls the static Show methods, and the library answers through
 * the private handlers. These update the availability flags, send Analytics events and invoke the
 * static success or failed delegate for that ad kind, while Update periodically reports the
 * availability flags as fill rates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine.CrashLog;

/// <summary>
/// Central controller for non-IAP based monetization.
/// </summary>
public class MonetizationController : MonoBehaviour {
    /// <summary>
    /// Set by the first Awake to run; any later controller finds it non-null and destroys itself,
    /// so only the first object's settings take effect.
    /// </summary>
    private static MonetizationController instance;

    // Current ad availability flags
    public static bool SuccessAdAvailable = false;
    public static bool HelperAdAvailable = false;
    public static bool NeutralAdAvailable = false;
    /// <summary>
    /// Copied from FreeInAppPurchases in Awake; when true, PaymentsManager skips store setup,
    /// credits purchases without the store and shows every price as Free.
    /// </summary>
    public static bool IapFree = false;

    // Callback delegates
    public static System.Action onSuccessAdSuccess;
    /// <summary>
    /// The failed delegates are invoked both when an ad fails and when the player dismisses it, so
    /// a handler must treat dismissal as no reward. Each holds whatever was last assigned; Pinwheel
    /// assigns with = and clears them to null after use.
    /// </summary>
    public static System.Action onSuccessAdFailed;
    public static System.Action onHelperAdSuccess;
    public static System.Action onHelperAdFailed;
    public static System.Action onNeutralAdSuccess;
    public static System.Action onNeutralAdFailed;

    // Track when we should check fill rates
    private DateTime nextUpdateCheck;

    // Settings
    public bool SuccessAdUsesGui = false;
    public bool HelperAdUsesGui = false;
    public bool NeutralAdUsesGui = false;
    public bool FreeInAppPurchases = false;
    /// <summary>
    /// Must be assigned in the inspector, because Awake writes its Enabled flag without a null
    /// check.
    /// </summary>
    public PaymentsManager IapManager;

    /// <summary>
    /// True only when at least one rewarded kind is enabled in Awake; otherwise Update does
    /// nothing.
    /// </summary>
    private bool _enableFillRateCheck;

    // Settings: Monetization
    public bool EnableInterstitials = true;
    public bool EnableRewardedSuccess = true;
    public string SuccessAdAchievement = string.Empty;
    public string SuccessAdReward = string.Empty;
    public bool EnableRewardedHelper = true;
    public string HelperAdCaption = string.Empty;
    public string HelperAdEnticement = string.Empty;
    public string HelperAdReward = string.Empty;
    public string HelperAdUnlockButton = string.Empty;
    public bool EnableRewardedNeutral = true;
    public string NeutralAdCaption = string.Empty;
    public string NeutralAdEnticement = string.Empty;

    // Settings: Unity Cloud
    public bool EnableUnityCrashReports = true;
    public string UnityCrashReportingKey = string.Empty;

    // Settings: Adsorb
    public bool EnableInAppPurchases = true;
    public bool EnableEmailNewsletter = true;

    // Runtime
    public static bool InterstitialsEnabled = true;
    /// <summary>
    /// These are copied once from the inspector settings in Awake, so editing the settings later
    /// does not change them, but code can set these directly to stop the Show methods from reaching
    /// the library.
    /// </summary>
    public static bool SuccessEnabled = true;
    public static bool HelperEnabled = true;
    public static bool NeutralEnabled = true;
    public static bool IapEnabled = true;
    public static bool NewsletterEnabled = true;

    /// <summary>
    /// Shows an interstitial ad.
    /// </summary>
    public static void ShowInterstitialAd() {
        // Returns silently when disabled, and any exception from the library call is discarded, so
        // callers get no error and learn the outcome only through the event callbacks.
        if (!InterstitialsEnabled) return;
        try {
            AdsorbAds.ShowInterstitialAd();
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Shows a success rewarded ad.
    /// </summary>
    public static void ShowSuccessAd(string tag, string filterName) {
        if (!SuccessEnabled) return;
        try {
            AdsorbAds.ShowSuccessAd(tag, filterName);
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Shows a helper rewarded ad.
    /// </summary>
    public static void ShowHelperAd(string tag, string filterName = null) {
        // Unlike the other rewarded Show methods, filterName may be left out here and defaults to
        // null.
        if (!HelperEnabled) return;
        try {
            AdsorbAds.ShowHelperAd(tag, filterName);
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Shows a neutral rewarded ad.
    /// </summary>
    public static void ShowNeutralAd(string tag, string filterName) {
        if (!NeutralEnabled) return;
        try {
            AdsorbAds.ShowNeutralAd(tag, filterName);
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Unity activation method.
    /// </summary>
	void Awake() {
        // A duplicate, for example one created when the scene holding this object is loaded again,
        // destroys itself before touching any static state or subscribing to events, so handlers
        // are not registered a second time.
        if (instance != null) {
            Destroy(gameObject);
            return;
        }
	    // Kept across scene loads so the event subscriptions below, which point at this instance,
	    // keep a live target.
	    DontDestroyOnLoad(gameObject);
        instance = this;

        // Setup monetization
        InterstitialsEnabled = EnableInterstitials;
        SuccessEnabled = EnableRewardedSuccess;
        HelperEnabled = EnableRewardedHelper;
        NeutralEnabled = EnableRewardedNeutral;
        IapEnabled = EnableInAppPurchases;
        IapFree = FreeInAppPurchases;
        NewsletterEnabled = EnableEmailNewsletter;
        // PaymentsManager.Start runs after the Awake calls of the loaded scene and reads this flag
        // to decide whether to initialise the store; while it is false, purchases are credited
        // directly.
        IapManager.Enabled = IapEnabled && !FreeInAppPurchases;

        // Start Unity Cloud
        if (EnableUnityCrashReports) {
            try {
                // Initialisation errors are discarded so that a crash-reporting failure cannot
                // stop the ad setup below.
                CrashReporting.Init(UnityCrashReportingKey, Application.bundleIdentifier, string.Empty);
            }
            catch (Exception) { }
        }

        // Setup ads
        if (EnableInterstitials) {
            AdsorbEvents.adsorbOnInterstitialAdsAvailable += adsorbOnInterstitialAdsAvailable;
            AdsorbEvents.adsorbOnInterstitialAdDismissed += adsorbOnInterstitialAdDismissed;
            AdsorbEvents.adsorbOnInterstitialAdFailed += adsorbOnInterstitialAdFailed;
        }

        // Setup success ads
        if (EnableRewardedSuccess) {
            // Receive callbacks on ad events
            AdsorbEvents.adsorbOnSuccessRewardedAdReady += adsorbOnSuccessRewardedAdReady;
            AdsorbEvents.adsorbOnSuccessRewardedAdUnavailable += adsorbOnSuccessRewardedAdUnavailable;
            AdsorbEvents.adsorbOnSuccessRewardedAdDismissed += adsorbOnSuccessRewardedAdDismissed;
            AdsorbEvents.adsorbOnSuccessRewardedAdFailed += adsorbOnSuccessRewardedAdFailed;
            AdsorbEvents.adsorbOnSuccessRewardGranted += adsorbOnSuccessRewardGranted;

            // Autoplay ads with GUI
            AdsorbAds.SetSuccessAdsAutoMode(SuccessAdAchievement, SuccessAdReward, SuccessAdUsesGui);
        }

        // Setup helper ads
        if (EnableRewardedHelper) {
            // Receive callbacks on ad events
            AdsorbEvents.adsorbOnHelperRewardedAdReady += adsorbOnHelperRewardedAdReady;
            AdsorbEvents.adsorbOnHelperRewardedAdUnavailable += adsorbOnHelperRewardedAdUnavailable;
            AdsorbEvents.adsorbOnHelperRewardedAdDismissed += adsorbOnHelperRewardedAdDismissed;
            AdsorbEvents.adsorbOnHelperRewardedAdFailed += adsorbOnHelperRewardedAdFailed;
            AdsorbEvents.adsorbOnHelperRewardGranted += adsorbOnHelperRewardGranted;

            // Autoplay ads
            AdsorbAds.SetHelperAdsAutoMode(HelperAdCaption, HelperAdEnticement, HelperAdReward, HelperAdUnlockButton, HelperAdUsesGui);
        }

        // Setup neutral ads
        if (EnableRewardedNeutral) {
            // Receive callbacks on ad events
            AdsorbEvents.adsorbOnNeutralRewardedAdReady += adsorbOnNeutralRewardedAdReady;
            AdsorbEvents.adsorbOnNeutralRewardedAdUnavailable += adsorbOnNeutralRewardedAdUnavailable;
            AdsorbEvents.adsorbOnNeutralRewardedAdDismissed += adsorbOnNeutralRewardedAdDismissed;
            AdsorbEvents.adsorbOnNeutralRewardedAdFailed += adsorbOnNeutralRewardedAdFailed;
            AdsorbEvents.adsorbOnNeutralRewardGranted += adsorbOnNeutralRewardGranted;

            // Autoplay ads
            AdsorbAds.SetNeutralAdsAutoMode(NeutralAdCaption, NeutralAdEnticement, NeutralAdUsesGui);
        }

        // RewardedAdSetupComplete is called only after every enabled kind has registered its
        // handlers and set its auto mode, and fill-rate reporting is armed to fire 60 seconds from
        // now.
        if (EnableRewardedSuccess || EnableRewardedHelper || EnableRewardedNeutral) {
            AdsorbAds.RewardedAdSetupComplete();
            _enableFillRateCheck = true;
            nextUpdateCheck = DateTime.Now.AddSeconds(60);
        }

        // Register callback for virtual currency
        AdsorbEvents.adsorbOnVirtualCurrencyGranted += adsorbOnVirtualCurrencyGranted;
    }

    private void Update() {
        // The first report comes 60 seconds after Awake and later ones every 600 seconds. Each
        // sends 1 for a kind whose last event was Ready and 0 otherwise, including disabled kinds,
        // whose flags never leave false.
        if (_enableFillRateCheck && nextUpdateCheck < DateTime.Now) {
            nextUpdateCheck = DateTime.Now.AddSeconds(600.0f);

            // Grab fill rates
            Analytics.CustomEvent("RewardedFill", new Dictionary<string, object> { { "success", SuccessAdAvailable ? 1.0f : 0.0f }, { "neutral", NeutralAdAvailable ? 1.0f : 0.0f }, { "helper", HelperAdAvailable ? 1.0f : 0.0f } });
        }
    }

    /// <summary>
    /// Adds the granted amount to the rubies counter, the same counter that PaymentsManager credits
    /// for purchases.
    /// </summary>
    private void adsorbOnVirtualCurrencyGranted(int amount) {
        //  Give user their currency
        PointController.GetInstance("rubies").Add(amount);
    }

    #region Rewarded: Neutral

    /// <summary>
    /// The Analytics call is wrapped so that a failure there cannot stop the success delegate from
    /// running; the same pattern repeats for every rewarded event below.
    /// </summary>
    private void adsorbOnNeutralRewardGranted(string filterName) {
        // Grant the neutral ad reward
        try {
            Analytics.CustomEvent("RewardGranted", new Dictionary<string, object>() { { "type", "Neutral" } });
        }
        catch (Exception) { }
        if (onNeutralAdSuccess != null) onNeutralAdSuccess.Invoke();
    }

    private void adsorbOnNeutralRewardedAdFailed(string filterName) {
        // Failed to load the neutral rewarded ad
        try {
            Analytics.CustomEvent("RewardFailed", new Dictionary<string, object>() { { "type", "Neutral" } });
        }
        catch (Exception) { }
        if (onNeutralAdFailed != null) onNeutralAdFailed.Invoke();
    }

    /// <summary>
    /// Dismissal is logged as its own Analytics event, but callers see it as a failure.
    /// </summary>
    private void adsorbOnNeutralRewardedAdDismissed(string filterName) {
        // Dismissed the neutral rewarded ad
        try {
            Analytics.CustomEvent("RewardDismissed", new Dictionary<string, object>() { { "type", "Neutral" } });
        }
        catch (Exception) { }
        if (onNeutralAdFailed != null) onNeutralAdFailed.Invoke();
    }

    /// <summary>
    /// Ready and Unavailable events only change the availability flag and never call the delegates.
    /// </summary>
    private void adsorbOnNeutralRewardedAdUnavailable(string filterName) {
        // The neutral rewarded ad is unavailable
        NeutralAdAvailable = false;
    }

    private void adsorbOnNeutralRewardedAdReady(string filterName) {
        // The neutral rewarded ad is ready
        NeutralAdAvailable = true;
    }
    #endregion

    #region Rewarded: Helper

    private void adsorbOnHelperRewardGranted(string filterName) {
        // Grant the helper ad reward
        try {
            Analytics.CustomEvent("RewardGranted", new Dictionary<string, object>() { { "type", "Helper" } });
        }
        catch (Exception) { }
        if (onHelperAdSuccess != null) onHelperAdSuccess.Invoke();
    }

    private void adsorbOnHelperRewardedAdFailed(string filterName) {
        // Failed to load the helper rewarded ad
        try {
            Analytics.CustomEvent("RewardFailed", new Dictionary<string, object>() { { "type", "Helper" } });
        }
        catch (Exception) { }
        if (onHelperAdFailed != null) onHelperAdFailed.Invoke();
    }

    private void adsorbOnHelperRewardedAdDismissed(string filterName) {
        // Dismissed the helper rewarded ad
        try {
            Analytics.CustomEvent("RewardDismissed", new Dictionary<string, object>() { { "type", "Helper" } });
        }
        catch (Exception) { }
        if (onHelperAdFailed != null) onHelperAdFailed.Invoke();
    }

    private void adsorbOnHelperRewardedAdUnavailable(string filterName) {
        // The helper rewarded ad is unavailable
        HelperAdAvailable = false;
    }

    private void adsorbOnHelperRewardedAdReady(string filterName) {
        // The helper rewarded ad is ready
        HelperAdAvailable = true;
    }
    #endregion

    #region Rewarded: Success

    private void adsorbOnSuccessRewardGranted(string filterName) {
        // Grant the success ad reward
        try {
            Analytics.CustomEvent("RewardGranted", new Dictionary<string, object>() { { "type", "Success" } });
        }
        catch (Exception) { }
        if (onSuccessAdSuccess != null) onSuccessAdSuccess.Invoke();
    }

    private void adsorbOnSuccessRewardedAdFailed(string filterName) {
        // Failed to load the success rewarded ad
        try {
            Analytics.CustomEvent("RewardFailed", new Dictionary<string, object>() { { "type", "Success" } });
        }
        catch (Exception) { }
        if (onSuccessAdFailed != null) onSuccessAdFailed.Invoke();
    }

    private void adsorbOnSuccessRewardedAdDismissed(string filterName) {
        // Dismissed the success rewarded ad
        try {
            Analytics.CustomEvent("RewardDismissed", new Dictionary<string, object>() { { "type", "Success" } });
        }
        catch (Exception) { }
        if (onSuccessAdFailed != null) onSuccessAdFailed.Invoke();
    }

    private void adsorbOnSuccessRewardedAdUnavailable(string filterName) {
        // The success rewarded ad is unavailable
        SuccessAdAvailable = false;
    }

    private void adsorbOnSuccessRewardedAdReady(string filterName) {
        // The success rewarded ad is ready
        SuccessAdAvailable = true;
    }
    #endregion

    #region Interstitial
    /// <summary>
    /// Interstitial events are only logged; no flag or delegate tracks interstitial availability.
    /// </summary>
    private void adsorbOnInterstitialAdFailed() {
        Debug.Log("Interstitial ad failed");
    }

    private void adsorbOnInterstitialAdDismissed() {
        Debug.Log("Interstitial ad dismissed");
    }

    private void adsorbOnInterstitialAdsAvailable() {
        Debug.Log("Interstitial ads available");
    }
    #endregion
}
