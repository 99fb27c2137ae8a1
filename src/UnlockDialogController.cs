/*
 * Offers to unlock one level, either by spending rubies or by watching a helper ad. Opening the
 * dialog reports an analytics event once per level. If a helper ad is available, the dialog hooks
 * MonetizationController's callbacks and shows the ad. Both the grant callback and DoUnlock mark
 * the level as paid in PlayerPrefs, then call SetLevel and Select. Update keeps the price label
 * and the button's enabled state current.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UnlockDialogController : MonoBehaviour
{
	public Button UnlockButton;
	public Text UnlockButtonText;
	public SelectLevel LevelToUnlock;
	public int RubiesRequired = 10;
	
	private int RubyLabelCache = -1;
	
	void OnEnable()
	{
		// The flag is saved in PlayerPrefs, so the event is sent once per level ID across
		// sessions, not each time the dialog opens.
		if (!PlayerPrefs.HasKey("AnalyticsReported-" + LevelToUnlock.ID))
		{
			PlayerPrefs.SetInt("AnalyticsReported-" + LevelToUnlock.ID, 1);
			PlayerPrefs.Save();
			
			//dispatch an event
			string eventName = "showUnlockPanel";
			Dictionary<string, object> _params = new Dictionary<string, object>();
			// An ID of 0 is reported as "Level 1".
			_params.Add("level", "Level " + (LevelToUnlock.ID + 1));
			_params.Add("rubies", PointController.GetInstance("rubies").GetBalance());
			_params.Add("canAfford", PointController.GetInstance("rubies").CanSpend(RubiesRequired));
			UnityEngine.Analytics.Analytics.CustomEvent(eventName, _params);
		}
		
		//show a helper ad if an ad is available
		if (MonetizationController.HelperAdAvailable)
		{
			// The callbacks are set before the ad is shown so its result reaches this dialog. Both
			// handlers clear both callbacks, so a later ad will not call back into this dialog.
			MonetizationController.onHelperAdFailed = onHelperReject;
			MonetizationController.onHelperAdSuccess = onHelperGrant;
			MonetizationController.ShowHelperAd("unlockLevel");
		}
	}

	void onHelperReject()
	{
		MonetizationController.onHelperAdFailed = null;
		MonetizationController.onHelperAdSuccess = null;
	}
	
	void onHelperGrant()
	{
		MonetizationController.onHelperAdFailed = null;
		MonetizationController.onHelperAdSuccess = null;
		
		//unlock the level
		PlayerPrefs.SetInt("LevelPaidFor-" + LevelToUnlock.ID, 1);
		PlayerPrefs.Save();
		// The paid flag is written and saved before the level is set and selected.
		LevelToUnlock.SetLevel(LevelToUnlock.ID);
		
		//play the level
		LevelToUnlock.Select();
		
		//close this overlay
		gameObject.SetActive(false);
	}
	
	void Update()
	{
		//every frame, update the panel state
		if (RubiesRequired != RubyLabelCache)
		{
			// The label is rebuilt only when the price changes. The cache starts at -1, so the
			// first frame always writes it.
			UnlockButtonText.text = "Unlock for " + RubiesRequired + "   ";
			RubyLabelCache = RubiesRequired;
		}
		// This is checked every frame because the ruby balance can change elsewhere while the
		// dialog is open.
		UnlockButton.interactable = PointController.GetInstance("rubies").CanSpend(RubiesRequired);
	}
	
	/// <summary>
	/// Spend checks the balance and deducts the price in one call; if the balance is short, nothing
	/// is spent and nothing is unlocked.
	/// </summary>
	public void DoUnlock()
	{
		//try to buy the piece
		if (PointController.GetInstance("rubies").Spend(RubiesRequired))
		{
			//give the player
			PlayerPrefs.SetInt("LevelPaidFor-" + LevelToUnlock.ID, 1);
			PlayerPrefs.Save();
			LevelToUnlock.SetLevel(LevelToUnlock.ID);
			
			//play the level
			LevelToUnlock.Select();
		}
	}
}
