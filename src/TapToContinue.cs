using UnityEngine;
using UnityEngine.Events;

public class TapToContinue : MonoBehaviour
{
	
	public UnityEvent Callback;

	void Update ()
	{
		// Fires every frame while a touch is held, not once per tap.
		if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
			Callback.Invoke();
	}
}
