/*
 * Hides the mission panel's main widget when the component starts.
 */
using UnityEngine;

public class MissionPanelController : MonoBehaviour
{
	public UIWidget mainWidget;

	private void Start()
	{
		mainWidget.gameObject.SetActive(false);
	}
}
