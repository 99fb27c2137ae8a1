using UnityEngine;
using UnityEngine.UI;

public class RefillLivesDialogController : MonoBehaviour {

	public Button RefillOneButton;
	public Button RefillAllButton;
	
	public Text RefillOneButtonText;
	public Text RefillAllButtonText;
	
	public int RubiesPerLife = 5;
	public int RubiesPerRefill = 16;
	
	private int RubyOneLivesCache = -1;
	private int RubyAllLivesCache = -1;
	
	void OnEnable()
	{
		//if the player doesn't have enough rubies to buy a life, show a rewarded-video ad so they can get one 
		if (!PointController.GetInstance("rubies").CanSpend(RubiesPerLife))
			MonetizationController.ShowHelperAd("unlockLives");
	}
	
	void Update()
	{
		PointController points = PointController.GetInstance("rubies");
		
		//update the panel state
		if (RubiesPerLife != RubyOneLivesCache)
		{
			RefillOneButtonText.text = RubiesPerLife.ToString();
			RubyOneLivesCache = RubiesPerLife;
		}
		
		if (RubiesPerRefill != RubyAllLivesCache)
		{
			RefillAllButtonText.text = RubiesPerRefill.ToString();
			RubyAllLivesCache = RubiesPerRefill;
		}
		
		//update the buttons
		RefillOneButton.interactable = points.CanSpend(RubiesPerLife);
		RefillAllButton.interactable = points.CanSpend(RubiesPerRefill);
	}
	
	public void BuyOneLife()
	{
		PointController points = PointController.GetInstance("rubies");
		if (points.Spend(RubiesPerLife))
		{
			//give the player a life
			PointController lives = PointController.GetInstance("lives");
			lives.Add(1);
		}
	}
	
	public void BuyAllLives()
	{
		PointController points = PointController.GetInstance("rubies");
		//give the player all lives, up to the cap; nothing is spent when they are full
		PointController lives = PointController.GetInstance("lives");
		int missingLives = lives.GetMaximumBalance() - lives.GetBalance();
		if (missingLives > 0 && points.Spend(RubiesPerRefill))
		{
			lives.Add(missingLives);
		}
	}
}
