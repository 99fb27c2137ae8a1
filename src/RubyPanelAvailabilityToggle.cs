using UnityEngine;

public class RubyPanelAvailabilityToggle : MonoBehaviour {

	//defines the GameObjects to disable if the ruby panel isn't available in the current mode
	public GameObject[] ToggleObjects;
	
	void Start()
	{
		//check the current state of the monetization controller
		Check();
	}
	
	/// <summary>
	/// Runs only once from Start, so objects stay hidden even if a mode is enabled later.
	/// </summary>
	void Check()
	{
		//if any of the ad groups are enabled, show this content
		if (MonetizationController.IapEnabled || MonetizationController.NeutralEnabled || MonetizationController.NewsletterEnabled)
			return;
			
		//not in ad mode, disable the content
		foreach (GameObject obj in ToggleObjects)
		{
			obj.SetActive(false);
		}
	}
}
