using UnityEngine;
using Utilities;

//put this script on a gameobject to create the relevant point controller instance and set the default balance
public class PointsSetup : MonoBehaviour {

	public string PointType;
	public int DefaultBalance = 0;
	public int MaximumBalance = 0;
	public int SecondsBetweenRefills = 0;
	
	void Awake()
	{
		PointController pointController = PointController.GetInstance(PointType);
		
		// The default is set before the cap and interval, so refills are measured against the cap
		// from the inspector only on later loads.
		if (DefaultBalance > 0)
			pointController.SetDefaultBalance(DefaultBalance);
			
		if (MaximumBalance > 0)
			pointController.SetMaximumBalance(MaximumBalance);

		if (SecondsBetweenRefills > 0)
			pointController.SetTimedRefills(SecondsBetweenRefills);
	}
	
	[ContextMenu("Debug - delete all prefs")]
	void DeleteAllPrefs()
	{
		UnityEngine.PlayerPrefs.DeleteAll();
		// Clears both the Unity store and the separate Utilities store.
		Utilities.PlayerPrefs.DeleteAll();
	}
}
