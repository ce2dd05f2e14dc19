using UnityEngine;

/// <summary>
/// Sits on the results screen's screenshot UITexture.
/// </summary>
public class ScreenShotToFinsh : MonoBehaviour
{
	public void Refresh()
	{
		GetComponent<UITexture>().mainTexture = ScreenShotCreator.Instance.lastScreenshot;
	}
}
