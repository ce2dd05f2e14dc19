using UnityEngine;

/// <summary>
/// The arrows pointing to the service lane while a refuel section is on. Its widget starts hidden.
/// </summary>
public class FuelSignArrowsController : MonoBehaviour
{
	public static FuelSignArrowsController Instance { get; private set; }

	public UIWidget widget;

	void Awake()
	{
		Instance = this;
		widget.gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public bool ActiveWidget()
	{
		return widget.gameObject.activeSelf;
	}

	public void Show()
	{
		widget.gameObject.SetActive(true);
	}

	public void Hide()
	{
		widget.gameObject.SetActive(false);
	}
}
