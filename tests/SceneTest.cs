using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh scene, fresh PlayerPrefs in a new folder, and the scripts' static
/// state as at the start of the program.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected SceneTest()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
		FrameLoop.Reset();
		ClearStatics(typeof(PointController), "pointControllers");
		ClearStatics(typeof(TimerController), "timerControllers");
		foreach (Type t in new[] { typeof(AdsorbEvents), typeof(OnePF.OpenIABEventManager) })
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Static))
				f.SetValue(null, null);
		MonetizationController.SuccessAdAvailable = MonetizationController.HelperAdAvailable = MonetizationController.NeutralAdAvailable = false;
		MonetizationController.onHelperAdFailed = MonetizationController.onHelperAdSuccess = null;
		MonetizationController.onNeutralAdFailed = MonetizationController.onNeutralAdSuccess = null;
		MonetizationController.onSuccessAdFailed = MonetizationController.onSuccessAdSuccess = null;
		MonetizationController.InterstitialsEnabled = MonetizationController.SuccessEnabled = MonetizationController.HelperEnabled = true;
		MonetizationController.NeutralEnabled = MonetizationController.IapEnabled = MonetizationController.NewsletterEnabled = true;
		MonetizationController.IapFree = false;
		PaymentsManager.LogFunction = null;
		ClearStatics(typeof(PaymentsManager), "QueuedLogs");
		GlobalData.SetCurrentLevel(1);
		GlobalData.SetCurrentPicture(-1);
		GlobalData.gameMode = GlobalData.GameMode.LEVEL_MODE;
		Input.touches = new Touch[0];
		Input.mouseButtonDown[0] = false;
		Input.acceleration = Vector3.zero;
	}

	static void ClearStatics(Type type, string field)
	{
		object value = type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		value.GetType().GetMethod("Clear").Invoke(value, null);
	}

	public void Dispose()
	{
		FrameLoop.Reset();
		if (Directory.Exists(DataPath))
			Directory.Delete(DataPath, true);
	}

	/// <summary>
	/// Builds an object as a scene holds it: its components are added while it is inactive, set
	/// up by <paramref name="setup"/>, then it becomes active (Awake and OnEnable run then).
	/// </summary>
	protected static T Make<T>(string name, Action<T> setup = null, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null)
			go.transform.parent = parent;
		T component = go.AddComponent<T>();
		setup?.Invoke(component);
		go.SetActive(true);
		return component;
	}

	protected static void Frames(int count, float step = 0.1f)
	{
		for (int i = 0; i < count; i++)
			FrameLoop.Step(step);
	}

	// What the action writes to the log (standard output)
	protected static string Out(Action action)
	{
		TextWriter was = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(was); }
		return log.ToString();
	}

	protected static int Rubies
	{
		get { return PointController.GetInstance("rubies").GetBalance(); }
	}
}
