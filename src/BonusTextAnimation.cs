/*
 * Pops up a text label. SetText fills every child TextMesh, and AttachTo parents the label under a
 * target at a fixed offset. Update waits out Delay, then scales the label by the curve over
 * AnimationTime and destroys it.
 */
using UnityEngine;

public class BonusTextAnimation : MonoBehaviour 
{
	public AnimationCurve PopupAnimation;
	public float AnimationTime = 2f;
	public float MinScale = 0f;
	public float MaxScale = 0.35f;
	public float Delay = 0f;
	float CurrentTime = 0f;
	public  void SetText (string text)
	{
		TextMesh[] pointText = GetComponentsInChildren<TextMesh>();
		foreach( TextMesh textMeshComponent in pointText)
		{
			textMeshComponent.text = text;
		}
	}
	public void AttachTo( Transform transform)
	{
		this.transform.parent = transform;
		this.transform.localPosition = new Vector3(0, -.4f, -1);
	}
	void Update()
	{
		if(Delay > 0f)
		{
			Delay -= Time.deltaTime;
		}
		else
		{
			CurrentTime += Time.deltaTime;
			if(CurrentTime >= AnimationTime)
			{
				Destroy(gameObject);
				return;
			}
		}
		// During the delay CurrentTime stays 0, so the scale holds the curve's start value; e.g.
		// at 1 of 2 seconds the curve is sampled at 0.5.
		transform.localScale = Vector3.one*Mathf.Lerp(MinScale, MaxScale, PopupAnimation.Evaluate(CurrentTime/AnimationTime));
	}
}
