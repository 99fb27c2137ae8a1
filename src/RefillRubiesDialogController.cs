using UnityEngine;
using UnityEngine.UI;

public class RefillRubiesDialogController : MonoBehaviour {

	public Button EmailUsButton;
	public GameObject WheelOfFortunePanel;
	
	public GameObject[] IapParts;
	public GameObject[] WheelOfFortuneParts;
	public GameObject[] EmailParts;
	
	//handlers for the three buttons
	
	public void OnEnable()
	{
		//if the player has emailed us, don't show the ask for email button
		if (PlayerPrefs.HasKey("userEmailed"))
			EmailUsButton.gameObject.SetActive(false);
		
		//enable/disable the pieces
		if (!MonetizationController.IapEnabled)
		{
			foreach (GameObject part in IapParts)
			{
				part.SetActive(false);
			}
		}
		
		if (!MonetizationController.NeutralEnabled)
		{
			foreach (GameObject part in WheelOfFortuneParts)
			{
				part.SetActive(false);
			}
		}
			
		if (!MonetizationController.NewsletterEnabled)
		{
			foreach (GameObject part in EmailParts)
			{
				part.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Each handler rechecks its feature flag, so a disabled path grants nothing even if its button
	/// is called.
	/// </summary>
	public void Email()
	{
		if (!MonetizationController.NewsletterEnabled)
			return;
			
		//they email us!
		PlayerPrefs.SetInt("userEmailed", 1);
		EmailUsButton.gameObject.SetActive(false);
		
		//give them some rubies
		PointController points = PointController.GetInstance("rubies");
		// The 50 rubies are granted before the newsletter is shown, regardless of its outcome.
		points.Add(50);
		
		//show the adsorb dialog to get more emails
		AdsorbAds.ShowNewsletter();
	}
	
	public void WheelOfFortune()
	{
		if (!MonetizationController.NeutralEnabled)
			return;
			
		// This dialog closes before the wheel panel opens, so only one is visible.
		gameObject.SetActive(false);
		WheelOfFortunePanel.SetActive(true);
	}
}
