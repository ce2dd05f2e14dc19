using UnityEngine;

/// <summary>
/// The main menu's plus panel (the upgrade/buy buttons), hidden while another panel is open.
/// </summary>
public class MainMenuPlusController : MonoBehaviour
{
	public UIWidget mainWidget;

	public void HidePanel()
	{
		mainWidget.gameObject.SetActive(false);
	}

	public void ShowPanel()
	{
		mainWidget.gameObject.SetActive(true);
	}
}
