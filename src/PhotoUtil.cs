// Stands in for the device part of the game's photo helper: the screen capture, the camera and
// album, and the picture storage. None of them exists here, so every request answers "not done".
using System;
using UnityEngine;

/// <summary>
/// Screenshots for sharing, and pictures from the camera or album stored for upload.
/// </summary>
public class PhotoUtil
{
	/// <summary>
	/// Captures the screen into Application.persistentDataPath/fileName. False: nothing was saved
	/// (there is no screen to capture here).
	/// </summary>
	public static bool CaptureAndSaveScreenshot(string fileName)
	{
		Debug.Log("PhotoUtil: no screen to capture into " + fileName);
		return false;
	}

	/// <summary>
	/// Lets the player take (fromCamera) or choose a picture, stores it under fileName and calls
	/// onStored with its address. False: there is no camera or album, and onStored is never called.
	/// </summary>
	public static bool PickAndStorePicture(bool fromCamera, string fileName, Action<string> onStored)
	{
		Debug.Log("PhotoUtil: no " + (fromCamera ? "camera" : "album") + " for " + fileName);
		return false;
	}
}
