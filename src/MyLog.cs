/*
 * Mirrors Unity log messages onto the screen while the component is enabled. Each message is
 * formatted with its type and stack trace, only the four newest are kept, and OnGUI draws them as
 * white wrapped text over the whole screen.
 */
using UnityEngine;
using System.Collections.Generic;


public class MyLog : MonoBehaviour {

	string myLog;
	List<string> myLogQueue = new List<string>();

	GUIStyle logTextStyle = new GUIStyle();

	private void OnEnable()
	{
		Application.logMessageReceived += HandleLog;
	}
	
	private void OnDisable()
	{
		Application.logMessageReceived -= HandleLog;
	}

	void HandleLog(string logString, string stackTrace, LogType type)
	{
		myLogQueue.Add("\n [" + type + "] : " + logString + "\n" + stackTrace);

		if(myLogQueue.Count > 4) {
			myLogQueue.RemoveAt(0);
		}

		myLog = string.Empty;
		foreach (string mylog in myLogQueue) {
			myLog += mylog;
		}
	}

	void OnGUI () {
		logTextStyle.fontSize = 20;
		logTextStyle.normal.textColor = Color.white;
		logTextStyle.alignment = TextAnchor.UpperLeft;
		logTextStyle.wordWrap = true;
		GUI.Box (new Rect(0, 0, Screen.width, Screen.height), myLog, logTextStyle);
	}
}
