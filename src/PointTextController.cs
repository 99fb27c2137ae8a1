/*
 * Shows one point type's balance in the Text component on this object, counting toward each new
 * value over several frames. Enabling registers with the shared PointController for PointType, and
 * registration pushes the current balance through SetBalance at once. Disabling unregisters, so
 * hidden labels stop receiving updates.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

//simple wrapper around a text component that displays the balance of the supplied point controller
public class PointTextController : MonoBehaviour {

	public int DefaultBalance = 0;
	public int Max = 0;
	public bool DisplayMax = false;
	
	protected int Balance = 0;
	protected int DisplayBalance = 0;
	
	public string PointType = "coins";
	
	// Use this for initialization
	void OnEnable () {
		// The count-up starts from DefaultBalance, because registration on the next line calls
		// SetBalance right away.
		DisplayBalance = DefaultBalance;
		PointController.GetInstance(PointType).RegisterTextField(this);
	}
	
	void OnDisable()
	{
		PointController.GetInstance(PointType).UnregisterTextField(this);
	}
	
	public void SetBalance(int newBalance)
	{
		Balance = newBalance;
		// Stopping the running animation lets a new value start from whatever number is shown now,
		// not from the old target.
		StopAllCoroutines();
		StartCoroutine(SetBalanceAnimation(DisplayBalance, Balance));
	}
	
	string MakeDisplayString()
	{
		string result = DisplayBalance.ToString();
		
		if (DisplayMax)
			result += "/" + Max.ToString();
		
		return result;
	}
	
	IEnumerator SetBalanceAnimation(int from, int to)
	{
		// Steps of 0.06 give about 17 frames (0, 0.06 … 0.96); the last step falls short of 1, so
		// the exact target is written after the loop.
		for (float i = 0; i <= 1; i += 0.06f)
		{
			DisplayBalance = Mathf.RoundToInt(Mathf.Lerp(from, to, i));
			GetComponent<Text>().text = MakeDisplayString();
			
			yield return new WaitForEndOfFrame();
		}
		
		DisplayBalance = to;
		GetComponent<Text>().text = MakeDisplayString();
	}
}
