/*
 * Renders an ordered set of cameras into one off-screen texture at a fixed resolution and saves it
 * as a PNG under the persistent data path. A capture starts on F12 or through TakeScreenshot.
 * Start puts the first scene camera that has a TVCamera or Menu3DCaneraParams component into the
 * first slot. A coroutine waits for end of frame, then captures, saves and destroys the texture,
 * and a flag makes further requests return until that run ends.
 */
using UnityEngine;
using System.Collections;

public class CameraScreenshotCreator : MonoBehaviour
{
	public Camera[] camerasInOrder;
	public int resWidth = 2550;
	public int resHeight = 3300;

	private bool isTakingScreenshot;

	void Start()
	{
		var cameras = FindObjectsOfType<Camera>();
		foreach (Camera cam in cameras)
		{
			// Only slot 0 is written, so camerasInOrder needs at least one element, and the first
			// matching camera found ends the search.
			if (cam.GetComponent<TVCamera>() != null || cam.GetComponent<Menu3DCaneraParams>() != null )
			{
				camerasInOrder[0] = cam;
				break;
			}
		}
	}

	public static string ScreenShotName(int width, int height)
	{
		// The timestamp has one-second resolution, so two captures of the same size within one
		// second get the same path, and the later write replaces the earlier file.
		return string.Format("{0}/Screenshots/Screenshot {1} {2}x{3}.png",
							 Application.persistentDataPath,
							 System.DateTime.Now.ToString("yyyyMMddHHmmss"),
							 width, height);
	}

	void LateUpdate()
	{
		if (Input.GetKeyDown(KeyCode.F12))
		{
			TakeScreenshot();
		}
	}

	public void TakeScreenshot()
	{
		if (isTakingScreenshot)
		{
			return;
		}

		StartCoroutine(TakeScreenshotCoroutine());
	}

	IEnumerator TakeScreenshotCoroutine()
	{
		isTakingScreenshot = true;
		yield return new WaitForEndOfFrame();
		Texture2D screenShot = CaptureFromAllCamera();
		SaveImage(screenShot);
		Destroy(screenShot);
		isTakingScreenshot = false;
	}

	Texture2D CaptureFromAllCamera()
	{
		RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
		// All cameras draw into the same target in array order, so later cameras draw over earlier
		// ones; clearing targetTexture sends each camera back to the screen.
		for (int i = 0; i < camerasInOrder.Length; ++i)
		{
			camerasInOrder[i].targetTexture = rt;
			camerasInOrder[i].Render();
			camerasInOrder[i].targetTexture = null;
		}
		// ReadPixels copies from the active render texture, so rt must be made active before the
		// read and unset after it.
		RenderTexture.active = rt;
		Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
		screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
		RenderTexture.active = null;
		Destroy(rt);
		return screenShot;
	}

	void SaveImage(Texture2D screenShot)
	{
		byte[] btex = screenShot.EncodeToPNG();
		string name = ScreenShotName(resWidth, resHeight);
		System.IO.Directory.CreateDirectory(string.Format("{0}/Screenshots/", Application.persistentDataPath));
		System.IO.File.WriteAllBytes(name, btex);
		Debug.Log(string.Format("Took screenshot to: {0}", name));
	}
}
