using UnityEngine;
using System.Collections.Generic;
using System;

public class TimerController
{
	protected string id = string.Empty;
	
	//constructor - yields an instance which can be saved using PlayerPrefs
	public TimerController(string timerId)
	{
		id = timerId;
	}
	
	//manage the array of points instances in existence
	static Dictionary<string, TimerController> timerControllers = new Dictionary<string, TimerController>();
	/// <summary>
	/// Instances are cached per id, but state lives only in PlayerPrefs, so any instance with the
	/// same id agrees.
	/// </summary>
	public static TimerController GetInstance(string timerId)
	{
		if (!timerControllers.ContainsKey(timerId))
			timerControllers.Add(timerId, new TimerController(timerId));
		
		return timerControllers[timerId];
	}
	
	//set the timer time
	public void SetTimer(DateTime whenFor)
	{
		UnityEngine.PlayerPrefs.SetString("__timerDate." + id, whenFor.Ticks.ToString());
	}
	
	//a time span in the future instead
	public void SetTimer(TimeSpan howLong)
	{
		// Uses local time, as PointController does, so the same clock is used for comparisons.
		UnityEngine.PlayerPrefs.SetString("__timerDate." + id, DateTime.Now.Add(howLong).Ticks.ToString());
	}
	
	//see if our timer has expired
	public bool timerTriggered()
	{
		// A timer that was never set counts as already triggered.
		return (getTimeUntilTimer().TotalSeconds <= 0);
	}
	
	//find the difference between now and the future point for the next refill
	public TimeSpan getTimeUntilTimer()
	{
		if (!PlayerPrefs.HasKey("__timerDate." + id))
			return new TimeSpan(0);
		
		DateTime dueDate = new DateTime(long.Parse(PlayerPrefs.GetString("__timerDate." + id)));
		return dueDate - DateTime.Now;
	}
	
	//a long countdown
	public string getCountdownText()
	{
		TimeSpan elapsed = getTimeUntilTimer();
		// Whole minutes and seconds, so a timer over an hour shows e.g. 90:00.
		return ((int)elapsed.TotalMinutes).ToString() + ":" + elapsed.Seconds.ToString().PadLeft(2, '0');
	}
}
