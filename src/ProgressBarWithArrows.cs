using UnityEngine;

/// <summary>
/// A warning bar of the HUD (pit warning, fuel sign): shown and hidden by activating its object,
/// its progress bar set by GameMode.
/// </summary>
public class ProgressBarWithArrows : MonoBehaviour
{
	public UIProgressBar progressBar;

	public void Show()
	{
		Debug.Log(name + " shown at " + Time.time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " s");
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetValue(float value)
	{
		progressBar.value = value;
	}
}
