using UnityEngine;
using UnityEngine.Events;

public class TapToContinue : MonoBehaviour
{
	
	public UnityEvent Callback;

	void Update ()
	{
		// Fires once per tap: on the frame a touch begins, not while it is held.
		if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
			Callback.Invoke();
	}
}
