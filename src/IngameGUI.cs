using UnityEngine;

/// <summary>
/// The race HUD on the Ingame panel: brings in the fuel and damage gauges, asks for tap or swipe
/// control when the profile has not chosen yet, and shows the milestone and near-miss banners.
/// </summary>
public class IngameGUI : MonoBehaviour
{
	public static IngameGUI Instance { get; private set; }

	public FuelAnim fuelAnim;
	public DamageAnim damageAnim;
	public ControlPanelController controlPanel;
	public UILabel milestoneLabel;
	public UILabel nearMissLabel;
	public float bannerTime = 2f;

	private bool activeInagmeGui = true;
	private bool resumeGame;
	private float milestoneHideTime = -1f;
	private float nearMissHideTime = -1f;

	/// <summary>
	/// Set false while the control chooser freezes the race; set true, the race goes on from the
	/// end of that frame, so the choosing tap does not also steer.
	/// </summary>
	public bool ActiveInagmeGui
	{
		get { return activeInagmeGui; }
		set
		{
			activeInagmeGui = value;
			resumeGame = value;
		}
	}

	void Awake()
	{
		Instance = this;
		if (milestoneLabel != null)
			milestoneLabel.gameObject.SetActive(false);
		if (nearMissLabel != null)
			nearMissLabel.gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public void StartGuiAnimations()
	{
		fuelAnim.ComeIn();
		damageAnim.ComeIn();
		controlPanel.StartContolPanel();
	}

	public void ShowMileStoneGUI(int lap)
	{
		Debug.Log("Milestone lap " + lap + ", multiplier x" + GameMode.Instance.currentMultiplier);
		if (milestoneLabel != null)
		{
			milestoneLabel.text = lap.ToString();
			milestoneLabel.gameObject.SetActive(true);
			milestoneHideTime = Time.time + bannerTime;
		}
	}

	public void ShowNearMissGUI()
	{
		Debug.Log("Near miss");
		if (nearMissLabel != null)
		{
			nearMissLabel.gameObject.SetActive(true);
			nearMissHideTime = Time.time + bannerTime;
		}
	}

	public void GoOut()
	{
		fuelAnim.GoOut();
		damageAnim.GoOut();
		HideBanner(milestoneLabel);
		HideBanner(nearMissLabel);
	}

	void HideBanner(UILabel label)
	{
		if (label != null)
			label.gameObject.SetActive(false);
	}

	void Update()
	{
		if (milestoneHideTime >= 0f && Time.time >= milestoneHideTime)
		{
			milestoneHideTime = -1f;
			HideBanner(milestoneLabel);
		}
		if (nearMissHideTime >= 0f && Time.time >= nearMissHideTime)
		{
			nearMissHideTime = -1f;
			HideBanner(nearMissLabel);
		}
	}

	void LateUpdate()
	{
		if (resumeGame)
		{
			resumeGame = false;
			if (GameMode.Instance != null && GameMode.Instance.state == GameMode.eState.pause)
				GameMode.Instance.state = GameMode.eState.ingame;
		}
	}
}
