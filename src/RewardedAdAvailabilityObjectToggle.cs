/*
 * Each frame, shows ToggleObject only while MonetizationController reports the selected kind of
 * rewarded ad as available, and hides it otherwise.
 */
using UnityEngine;

public class RewardedAdAvailabilityObjectToggle : MonoBehaviour {

	public GameObject ToggleObject;
	
	public enum AdType
	{
		Success,
		Neutral,
		Helper
	}
	
	public AdType RewardedAdRequired = AdType.Neutral;
	
	void Update()
	{
		// Stays false for any AdType value outside the three cases, which hides the object.
		bool visible = false;
		
		//check if the required ad is available
		switch (RewardedAdRequired)
		{
			case AdType.Helper:
				visible = MonetizationController.HelperAdAvailable;
				break;
				
			case AdType.Success:
				visible = MonetizationController.SuccessAdAvailable;
				break;
				
			case AdType.Neutral:
				visible = MonetizationController.NeutralAdAvailable;
				break;
		}
		
		//toggl the visibility
		if (visible && !ToggleObject.activeSelf)
			ToggleObject.SetActive(true);
		else if (!visible && ToggleObject.activeSelf)
			ToggleObject.SetActive(false);
	}
}
