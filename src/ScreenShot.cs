/*
 * Pressing F saves a PNG screenshot named filePath + fileName + current tick count, so each press
 * gives a new name.
 */
using UnityEngine;
using System;

public class ScreenShot : MonoBehaviour {
	public string filePath, fileName;

	void Update () {
		if(Input.GetKeyDown(KeyCode.F)) {
			string finalFileName = filePath + fileName + DateTime.Now.Ticks + ".png";
			Debug.Log(finalFileName);
			Application.CaptureScreenshot(finalFileName);
		}
	}
}
