using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// One cached instance per point type, holding its balance, cap and refill interval; all three are
/// persisted in PlayerPrefs under keys suffixed with the type.
/// </summary>
public class PointController
{
	protected int balance;
	protected int maximumBalance;
	protected int secondsBetweenRefills;
	protected List<PointTextController> pointTexts = new List<PointTextController>();
	protected string type = string.Empty;
	
	//time at which we were last refilled
	protected DateTime lastRefillApplied = new DateTime(0);
	
	public PointController(string pointType)
	{
		type = pointType;
		
		//if we have a saved balance, use it
		if (UnityEngine.PlayerPrefs.HasKey("__pointBalance." + pointType))
			balance = UnityEngine.PlayerPrefs.GetInt("__pointBalance." + pointType);

		//if we have a stored maximum balance, use it
		if (UnityEngine.PlayerPrefs.HasKey("__pointBalanceMaximum." + pointType))
			maximumBalance = UnityEngine.PlayerPrefs.GetInt("__pointBalanceMaximum." + pointType);

		//if we have a stored refill schedule, apply it
		if (UnityEngine.PlayerPrefs.HasKey("__secondsBetweenRefills." + pointType))
		{
			secondsBetweenRefills = UnityEngine.PlayerPrefs.GetInt("__secondsBetweenRefills." + pointType);
			// Refills are applied as soon as a stored interval is loaded, so time spent away from
			// the game is credited on the first GetInstance call.
			CheckRefills();
		}
	}
	
	//manage the array of points instances in existence
	static Dictionary<string, PointController> pointControllers = new Dictionary<string, PointController>();
	/// <summary>
	/// Lazily creates and caches the controller, so every caller with the same type string shares
	/// one balance and one list of text fields.
	/// </summary>
	public static PointController GetInstance(string pointType)
	{
		if (!pointControllers.ContainsKey(pointType))
			pointControllers.Add(pointType, new PointController(pointType));
		
		return pointControllers[pointType];
	}
	
	public void SetMaximumBalance(int maximumBalance)
	{
		this.maximumBalance = maximumBalance;
		UnityEngine.PlayerPrefs.SetInt("__pointBalanceMaximum." + type, maximumBalance);
	}
	
	//default to a given balance, but only if they haven't ever had this currency before
	public void SetDefaultBalance(int defaultBalance)
	{
		//does the player have a balance for this?
		if (UnityEngine.PlayerPrefs.HasKey("__pointBalance." + type))
			return;
		
		// Goes through AdjustBalance so the default is saved and shown; it only runs when no
		// balance key exists yet.
		AdjustBalance(defaultBalance - balance);
	}
	
	public void SetTimedRefills(int secondsBetweenRefills)
	{
		this.secondsBetweenRefills = secondsBetweenRefills;
		UnityEngine.PlayerPrefs.SetInt("__secondsBetweenRefills." + type, secondsBetweenRefills);
		CheckRefills();
	}
	
	//check for timed refills
	void CheckRefills()
	{
		//start the refill clock the first time, so time before it isn't credited
		if (!PlayerPrefs.HasKey("__pointRefillDate." + type))
		{
			PlayerPrefs.SetString("__pointRefillDate." + type, DateTime.Now.Ticks.ToString());
			return;
		}

		//do we need to refill?
		int refills = GetRefillsDue();
		
		if (refills <= 0)
			return;
		
		//apply the maximum, if needed
		if (maximumBalance > 0 && refills + balance > maximumBalance)
			refills = maximumBalance - balance;
			
		if (refills <= 0)
			return;
		
		//add the refills
		Debug.Log("The player is due " + refills + " refills");
		Add(refills);
		
		//mark when we last refilled
		DateTime lastRefillTime = GetLastTimedRefill();
		// Backdates the refill stamp by the part interval left over so partial progress is kept,
		// e.g. a 300 second interval with 700 seconds elapsed stores now minus 100.
		DateTime newLastRefillTime = DateTime.Now.AddSeconds(-GetRefillRemainderSeconds());
		
		PlayerPrefs.SetString("__pointRefillDate." + type, newLastRefillTime.Ticks.ToString());
	}

	//when we last refilled
	DateTime GetLastTimedRefill()
	{
		if (!PlayerPrefs.HasKey("__pointRefillDate." + type))
			return new DateTime(0);
		
		// Ticks are stored as a string because PlayerPrefs has no long type; an unparsable value
		// throws here.
		return new DateTime(long.Parse(PlayerPrefs.GetString("__pointRefillDate." + type)));
	}

	int GetRefillRemainderSeconds()
	{
		TimeSpan elapsed = DateTime.Now - GetLastTimedRefill();
		
		if (elapsed.TotalSeconds < secondsBetweenRefills)
			return 0;
		
		// Seconds left over after whole intervals, e.g. 700 seconds elapsed with a 300 second
		// interval gives 100.
		return Mathf.RoundToInt((float)elapsed.TotalSeconds - (Mathf.Floor((float)elapsed.TotalSeconds / secondsBetweenRefills) * secondsBetweenRefills));
	}
	
	int GetRefillsDue()
	{
		TimeSpan elapsed = DateTime.Now - GetLastTimedRefill();
		
		if (elapsed.TotalSeconds < secondsBetweenRefills)
			return 0;
		
		// CheckRefills stores a refill date before it asks, so the elapsed time never runs from
		// tick zero.
		return Mathf.FloorToInt((float)elapsed.TotalSeconds / secondsBetweenRefills);
	}
	
	//get the remainder time
	//pull from the prefs
	public string getRefillCountdownText()
	{
		if (!PlayerPrefs.HasKey("__pointRefillDate." + type))
			return string.Empty;
		
		//dont update when the balance is full
		if (balance >= maximumBalance)
			return string.Empty;
			
		//see if we have time to refill
		TimeSpan elapsed = (GetLastTimedRefill().AddSeconds(secondsBetweenRefills)) - DateTime.Now;

		// Whole minutes and seconds, so an interval over an hour shows e.g. 90:00; an overdue
		// refill shows negative parts.
		return ((int)elapsed.TotalMinutes).ToString() + ":" + elapsed.Seconds.ToString().PadLeft(2, '0');
	}
	
	//register instances of PointTextController on this
	public void RegisterTextField(PointTextController text)
	{
		if (pointTexts.Contains(text))
			return;
		
		pointTexts.Add(text);
		// A new field gets the current balance at once instead of waiting for the next change.
		text.SetBalance(balance);
	}
	
	public void UnregisterTextField(PointTextController text)
	{
		if (!pointTexts.Contains(text))
			return;
		
		pointTexts.Remove(text);
	}
	
	public void UpdateTextFields()
	{
		foreach (PointTextController text in pointTexts)
		{
			text.SetBalance(balance);
		}
	}
	
	//get the balance
	public int GetBalance()
	{
		return balance;
	}
	
	//get the maximum balance, 0 when there is none
	public int GetMaximumBalance()
	{
		return maximumBalance;
	}
	
	//see if we can spend a number of points
	public bool CanSpend(int howMany)
	{
		return (balance >= howMany);
	}

	//adjust the number, cap at 0, save and keep the pointTexts updates
	void AdjustBalance(int adjustment)
	{
		//if we're changing the current amount to < maximum, change the refill date
		if (secondsBetweenRefills > 0 && maximumBalance > 0 && balance >= maximumBalance && adjustment < 0)
		{
			UnityEngine.PlayerPrefs.SetString("__pointRefillDate." + type, DateTime.Now.Ticks.ToString());
		}

		//continue with applying the changes
		balance += adjustment;

		// The balance never goes below zero, even for an adjustment larger than the balance.
		if (balance < 0)
			balance = 0;
		
		UpdateTextFields();

		Debug.Log("Set balance to " + balance);
		
		UnityEngine.PlayerPrefs.SetInt("__pointBalance." + type, balance);
		// Saved on every change so a crash or kill does not lose a spend or a refill.
		UnityEngine.PlayerPrefs.Save();
	}
	
	//add
	public void Add(int howMany)
	{
		AdjustBalance(howMany);
	}
	
	//see if we can spend
	public bool Spend(int howMany)
	{
		//make sure we have enough
		if (!CanSpend(howMany))
			return false;
			
		AdjustBalance(-howMany);

		return true;
	}
}
