/*
 * Scales the object by a factor between MinScale and MaxScale, read from a curve over
 * AnimationTime seconds, and restarts from the curve's start each time it is enabled.
 */
using UnityEngine;

public class ScaleAnimation : MonoBehaviour {

	public AnimationCurve Animation;
	public float MinScale = 0.9f;
	public float MaxScale = 1.2f;
	public float AnimationTime = 1;
	
	public bool DisableOnComplete;
	
	private Vector3 InitialScale;
	private float CurrentPosition;
	
	void Start()
	{
		// Captured once, so later enables multiply the original scale rather than a scaled one.
		InitialScale = transform.localScale;
	}
	
	void OnEnable()
	{
		CurrentPosition = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Progress runs from 0 to 1 over AnimationTime; with 0.5 seconds it reaches 1 after half a
		// second.
		CurrentPosition += (1 / AnimationTime) * Time.deltaTime;
		
		// Without DisableOnComplete, progress keeps growing past 1 and the curve is evaluated
		// beyond its end.
		if (DisableOnComplete && CurrentPosition >= 1)
			gameObject.SetActive(false);
		
		transform.localScale = InitialScale * Mathf.Lerp(MinScale, MaxScale, Animation.Evaluate(CurrentPosition));
	}
}
