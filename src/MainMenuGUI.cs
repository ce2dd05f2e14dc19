using UnityEngine;

/// <summary>
/// The main menu panel: swaps its widget (and the header) away while the options or missions panel
/// is open and back afterwards.
/// </summary>
public class MainMenuGUI : MonoBehaviour
{
	public Menu3DCaneraParams menu3DCameraParams;

	public OldMainWidgetAnimationController mainWidget;

	/// <summary>
	/// Optional; goes out with the main menu unless the other panel keeps it.
	/// </summary>
	public HeaderContainerAnim header;

	bool headerOut;

	/// <summary>
	/// The menu's 3D camera is a scene object the UI root prefab cannot point to, so it is looked up.
	/// </summary>
	void Start()
	{
		if (menu3DCameraParams == null)
		{
			menu3DCameraParams = Object.FindObjectOfType<Menu3DCaneraParams>();
		}
	}

	/// <summary>
	/// True while any panel's items are sliding in or out.
	/// </summary>
	public static bool isRunningAnimation()
	{
		foreach (MainWidgetAnimationController controller in Object.FindObjectsOfType<MainWidgetAnimationController>())
		{
			if (controller.runningAnimation)
			{
				return true;
			}
		}
		return false;
	}

	public void switchOtherPanel(bool keepHeader)
	{
		mainWidget.HideWidget();
		if (!keepHeader && header != null)
		{
			header.GoOut();
			headerOut = true;
		}
	}

	public void switchOtherPanelToMainMenu()
	{
		mainWidget.ShowWidget();
		if (headerOut)
		{
			header.ComeIn();
			headerOut = false;
		}
	}

	/// <summary>
	/// Shows the player's level and mission progress in the header.
	/// </summary>
	public void Refresh()
	{
		if (header != null)
		{
			header.SetLevel(Profile.Instance.data.playerLevel.ToString());
			header.SetLevelBar((float)Profile.Instance.data.completedMissionsCount / Profile.getRequirementsForNextLevel(Profile.Instance.data.playerLevel));
		}
	}
}
