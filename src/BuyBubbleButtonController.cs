/*
 * Spends Cost of the PointType currency and swaps the loaded bubble to BubbleTypeToGive only if
 * the spend succeeds.
 */
using UnityEngine;

public class BuyBubbleButtonController : MonoBehaviour 
{
	public GameplayController GameplayController;
	public string PointType = "rubies";
	public int Cost = 5;
    public int BubbleTypeToGive = 12;
	public void Buy()
	{
		if(!PointController.GetInstance(PointType).Spend(Cost))
			return;
        GameplayController.ChangeLoadedBubbleColor(BubbleTypeToGive);
	}
}
