using UnityEngine;
using System.Collections;

/// <summary>
/// Takes a picture of the screen at the race's big moments; the results screen shows the last one.
/// </summary>
public class ScreenShotCreator : MonoBehaviour
{
	public enum ScreenShotEvent
	{
		Milestone,
		NewRecord,
		GameOver
	}

	public static ScreenShotCreator Instance { get; private set; }

	public Texture2D lastScreenshot;

	void Awake()
	{
		Instance = this;
	}

	public void CreateScreenshot(ScreenShotEvent e)
	{
		Debug.Log("Screenshot: " + e);
		StartCoroutine(Capture());
	}

	public IEnumerator CreateScreenshotAfrer(ScreenShotEvent e, float delay)
	{
		yield return new WaitForSeconds(delay);
		CreateScreenshot(e);
	}

	/// <summary>
	/// The screen is read once the frame is drawn.
	/// </summary>
	IEnumerator Capture()
	{
		yield return new WaitForEndOfFrame();
		Texture2D shot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		shot.Apply();
		lastScreenshot = shot;
	}
}
