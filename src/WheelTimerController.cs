/*
 * Drives the wheel icon from the shared "wheel_of_fortune" timer. While the timer is pending, it
 * shows a countdown. Once the timer triggers, it hides the countdown and enables the spin
 * animation and the dragon. The currentlyClickable flag makes the switch happen only on a change
 * of state.
 */
using UnityEngine;
using UnityEngine.UI;

public class WheelTimerController : MonoBehaviour {

	public Text CountdownText;
	public WheelIconAnimation WheelIconAnimation;
	public GameObject Dragon;
	
	private TimerController timerController;
	private bool currentlyClickable;
	
	// Use this for initialization
	void Start () {
		timerController = TimerController.GetInstance("wheel_of_fortune");
		// Starts in the countdown state. If the timer has already expired, or none is saved, the
		// first Update switches it to clickable.
		setClickableStatus(false);
	}
	
	void setClickableStatus(bool clickable)
	{
		CountdownText.gameObject.SetActive(!clickable);
		WheelIconAnimation.enabled = clickable;
		Dragon.SetActive(clickable);
		currentlyClickable = clickable;
	}
	
	// Update is called once per frame
	void Update () {
		
		//check the timner
		if (timerController.timerTriggered())
		{
			//make clickable
			if (!currentlyClickable)
				setClickableStatus(true);
		}
		else
		{
			//update the countdown
			if (currentlyClickable)
				setClickableStatus(false);
				
			// Refreshed every frame while waiting; the text shows whole minutes and padded
			// seconds, such as 90:00.
			CountdownText.text = timerController.getCountdownText();
		}
	}
}
