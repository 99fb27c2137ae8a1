/*
 * Redirects PaymentsManager log output into a UI text field, one line per message, starting with
 * the app version.
 */
using UnityEngine;

public class DebugText : MonoBehaviour {

	public UnityEngine.UI.Text TextField;


	// Use this for initialization
	void Start () {
		PaymentsManager.LogFunction = Log;
		Log("Version " + Application.version);
	}

	void Log (string text)
	{
		TextField.text += text + "\n";
	}
}
