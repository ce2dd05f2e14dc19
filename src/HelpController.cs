/*
 * Switches between the options widget and the tutorial widget, and records in the static
 * activeTutorial flag which one is shown.
 */
using UnityEngine;

public class HelpController : MonoBehaviour
{
	public UIWidget optionsWidget;
	public UIWidget tutorialWidget;
	public static bool activeTutorial = false;

	public void ActiveTutorial()
	{
		optionsWidget.gameObject.SetActive(false);
		tutorialWidget.gameObject.SetActive(true);
		activeTutorial = true;
	}

	public void DeactiveTutorial()
	{
		optionsWidget.gameObject.SetActive(true);
		tutorialWidget.gameObject.SetActive(false);
		activeTutorial = false;
	}
}
