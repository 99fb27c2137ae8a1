/*
 * Switches the wheel panel between a spin button and a countdown overlay, using the shared
 * "wheel_of_fortune" timer. The wheel counts as enabled once the timer has triggered, which also
 * holds when no timer date has been saved yet.
 */
using UnityEngine;
using UnityEngine.UI;

public class WheelPanelController : MonoBehaviour {

	public Text CountdownText;
	public GameObject DisabledOverlay;
	public GameObject SpinButton;
	
	private bool WheelEnabled;
	private TimerController WheelTimer;
	
	void OnEnable()
	{
		//load the wheel state
		WheelTimer = TimerController.GetInstance("wheel_of_fortune");
		WheelEnabled = !WheelTimer.timerTriggered();
		// The flag is set to the opposite state first, so the change guard cannot skip this call
		// and the objects are refreshed.
		setWheelEnabled(!WheelEnabled);
	}
	
	void setWheelEnabled(bool enabled)
	{
		// Skips redundant SetActive calls when the state has not changed.
		if (WheelEnabled == enabled)
			return;
			
		WheelEnabled = enabled;
		
		DisabledOverlay.SetActive(!enabled);
		CountdownText.gameObject.SetActive(!enabled);
		SpinButton.SetActive(enabled);
	}
	
	void Update()
	{
		setWheelEnabled(WheelTimer.timerTriggered());
		
		if (!WheelEnabled)
		{
			// The countdown text is refreshed only while the wheel is locked.
			CountdownText.text = WheelTimer.getCountdownText();
		}
	}
}
