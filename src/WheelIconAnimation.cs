using UnityEngine;

public class WheelIconAnimation : MonoBehaviour {

	//don't want it bouncing all accross, just want to make it feel alive
	//a zero-one curve used to do an even spinning range
	public AnimationCurve SpinAnimation;
	
	//track an internal counter
	private float CurrentTime;
	public float SpinTime = 1; //time taken to spin around in seconds
	public float LoopTime = 2; //time spent looping in seconds
	
	//update
	void Update () {
		
		CurrentTime += Time.deltaTime;
		
		//limit to loop
		float loopTime = (CurrentTime % LoopTime) / SpinTime;
		// Clamped so the spin runs for SpinTime and then holds for the rest of LoopTime.
		if (loopTime < 0)
			loopTime = 0;
		if (loopTime > 1)
			loopTime = 1;
			
		//get the wheel position
		loopTime = SpinAnimation.Evaluate(loopTime);
		// The 22.5 degree offset is applied in every frame, including at rest.
		transform.localRotation = Quaternion.Euler(0,0,360 * loopTime + 22.5f); 
	}
}
