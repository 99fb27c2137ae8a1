using UnityEngine;
using UnityEngine.UI;

//simplistic controller to update points with a countdown text label (usually lives)
//you can have point textfileds update by invoking PointController.GetInstance(PointType).RegisterTextField();
//you can use the PointsSetup script to automatically set up the point controller at run time
//should just be attached to a game object
//the text is put in the text component on this game object

public class TimedPointsController : MonoBehaviour
{
	//load a text component to update
	public Text CountdownText;
	public string PointType = "lives";
	
	//update the point inscance each ftrame with the current refill timer
	void Update()
	{
		PointController points = PointController.GetInstance(PointType);
		// An empty string is shown when the balance is full or no refill has ever been stamped.
		CountdownText.text = points.getRefillCountdownText();
	}
}
