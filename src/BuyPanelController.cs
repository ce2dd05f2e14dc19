using UnityEngine;

/// <summary>
/// The buy pop-up (night race entry, restore result). Stays active itself and shows or hides its
/// window. The scene's buttons call Buy and Close.
/// </summary>
public class BuyPanelController : MonoBehaviour
{
	public static BuyPanelController Instance { get; private set; }

	public GameObject window;
	public UILabel titleLabel;
	public UILabel descriptionLabel;
	public UILabel buttonLabel;
	public UIWidget buyButton;
	public GameObject priceIcon;

	BuyPanelType panelType;
	bool buttonDisabled;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// A disabled button is dimmed and does nothing; textButton hides the price icon when the
	/// button shows a word rather than a price.
	/// </summary>
	public void ShowPanel(bool disabled, BuyPanelType type, string buttonText, string description, string title, bool textButton)
	{
		buttonDisabled = disabled;
		panelType = type;
		titleLabel.text = title;
		descriptionLabel.text = description;
		buttonLabel.text = buttonText;
		buyButton.alpha = disabled ? 0.5f : 1f;
		priceIcon.SetActive(!textButton);
		window.SetActive(true);
	}

	/// <summary>
	/// Night race: a ticket is used when there is one, else the entry cost is paid from the coins
	/// the results screen checked; then the night race starts.
	/// </summary>
	public void Buy()
	{
		if (buttonDisabled)
		{
			return;
		}
		if (panelType == BuyPanelType.NightRace)
		{
			if (Profile.Instance.data.total.tickets > 0)
			{
				Profile.Instance.data.total.tickets--;
			}
			else
			{
				Profile.Instance.data.total.coins -= GameMode.nightRaceEntryCost;
			}
			Profile.Instance.data.nightRace.nightRace = true;
			Profile.Save();
			window.SetActive(false);
			LevelLoader.LoadLevel(3, false);
		}
		else
		{
			Close();
		}
	}

	public void Close()
	{
		window.SetActive(false);
	}
}
