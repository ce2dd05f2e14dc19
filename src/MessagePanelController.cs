using UnityEngine;

/// <summary>
/// Shows a message (a title and a text) on the message panel.
/// </summary>
public class MessagePanelController : MonoBehaviour
{
	public static MessagePanelController Instance { get; private set; }

	public GameObject panel;
	public UILabel title;
	public UILabel text;

	void Awake()
	{
		Instance = this;
	}

	public void ShowMessege(string title, string description)
	{
		this.title.text = title;
		text.text = description;
		panel.SetActive(true);
		Logger.Log("Message: " + title + " - " + description);
	}
}
