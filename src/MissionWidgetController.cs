/*
 * Animates three mission entries and a back button in and out, fills them from the current
 * missions and the player's level, and swaps the title between two localized texts. Awake
 * registers the items with the base animation. Start keeps the back-button component for the
 * current scene and destroys the other. OnEnable refreshes the content and hides the plus panel,
 * then hides it again one second later. UpdateMissions is static and takes its widget array and
 * optional header as arguments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionWidgetController : MainWidgetAnimationController
{
	public UIWidget mission1;

	public UIWidget mission2;

	public UIWidget mission3;

	public UIWidget mission1In;

	public UIWidget mission2In;

	public UIWidget mission3In;

	public UIWidget mission1Out;

	public UIWidget mission2Out;

	public UIWidget mission3Out;

	public UISprite backButtonIn;

	public UISprite backButtonOut;

	public UISprite backButton;

	public UIWidget levelHeader;

	public UIWidget missionsContainer;

	public UIWidget missionTitleConatiner;

	public UILabel missionTitle;

	public TweenScale missionTitleAnimation1;

	public MainMenuBackButton mainMenuBackButton;

	public InGameResultsBackButton inGameBackButton;

	/// <summary>
	/// When true, the next swap shows missionTitleText1; when false, it shows missionTitleText2.
	/// </summary>
	private bool missionTitleDefaultText;

	private string missionTitleText1;

	private string missionTitleText2;

	/// <summary>
	/// This is a number of seconds between title swaps, not a speed; Update adds it to Time.time.
	/// </summary>
	private float missionTitleSwapSpeed = 2f;

	private float timer;

	private void Awake()
	{
		// Both back-button components start disabled. Start enables the one for the current scene.
		this.deactiveSpecialButtons = true;
		this.isComeSounds = true;
		this.mainMenuBackButton.enabled = false;
		this.inGameBackButton.enabled = false;
		this.missionTitleAnimation1.enabled = false;
		base.Initialize();
		base.AddItem(this.mission1, this.mission1In, this.mission1Out);
		base.AddItem(this.mission2, this.mission2In, this.mission2Out);
		base.AddItem(this.mission3, this.mission3In, this.mission3Out);
		base.AddItem(this.backButton, this.backButtonIn, this.backButtonOut);
		base.SetDimensions(false, false, 1);
	}

	private void Start()
	{
		// In any other scene both back-button components stay disabled and neither is destroyed.
		if (GameUIPanels.ActualScene == SceneType.Main_Menu)
		{
			this.mainMenuBackButton.enabled = true;
			UnityEngine.Object.Destroy(this.inGameBackButton);
		}
		else if (GameUIPanels.ActualScene == SceneType.Game || GameUIPanels.ActualScene == SceneType.Game_Night)
		{
			UnityEngine.Object.Destroy(this.mainMenuBackButton);
			this.inGameBackButton.enabled = true;
		}
	}

	protected override void OnEnable()
	{
		this.mainMenuBackButton.StopBack();
		this.inGameBackButton.StopBack();
		base.OnEnable();
		// The entries and title are rebuilt each time the panel is enabled.
		this.UpdateMissionPanel();
		// If the plus panel lookup returns null, both the immediate hide and the delayed
		// HideUpgrade are skipped.
		if (GameUIPanels.GetPanel(PanelName.Main_Menu_Plus_Panel) != null)
		{
			GameUIPanels.GetPanel(PanelName.Main_Menu_Plus_Panel).GetComponent<MainMenuPlusController>().HidePanel();
			base.StartCoroutine(this.HideUpgrade());
		}
	}

	private IEnumerator HideUpgrade()
	{
		yield return new WaitForSeconds(1f);
		GameUIPanels.GetPanel(PanelName.Main_Menu_Plus_Panel).GetComponent<MainMenuPlusController>().HidePanel();
		yield break;
	}

	public void UpdateMissionPanel()
	{
		// The first swap comes 2 s after this call by default. Because the flag is false, that
		// swap shows the second text with the tween on.
		this.timer = Time.time + this.missionTitleSwapSpeed;
		this.missionTitleDefaultText = false;
		if (this.missionTitle)
		{
			// The default text is stored and shown at once, so every refresh starts on it.
			this.missionTitle.text = (this.missionTitleText1 = Localization.Get("MissionPanel.Description"));
		}
		if (PlatformChecker.PlatformType == PlatformTypes.Jeton)
		{
			this.missionTitleText2 = Localization.Get("MissionPanel.Description ATV");
		}
		else
		{
			this.missionTitleText2 = Localization.Get("MissionPanel.Description2");
		}
		MissionWidgetController.UpdateMissions(new UIWidget[]
		{
			this.mission1,
			this.mission2,
			this.mission3
		}, this.levelHeader);
	}

	/// <summary>
	/// Fills the level header if one is given, then the mission slots. The loop reads three entries
	/// of currentMissions, skips null ones, and runs MissionUpdate even when missions is null.
	/// </summary>
	public static void UpdateMissions(UIWidget[] missions, UIWidget levelHeader = null)
	{
		if (levelHeader != null)
		{
			// Example: level 4, requirement 6 and 3 completed missions give label "4", ring
			// sprites mission_ring6 and a bar value of 3 / 6 = 0.5.
			MissionWidgetController.SetLevelNumber(Profile.Instance.data.playerLevel.ToString(), Profile.getRequirementsForNextLevel(Profile.Instance.data.playerLevel), levelHeader);
			MissionWidgetController.SetLevelProgress((float)Profile.Instance.data.completedMissionsCount / (float)Profile.getRequirementsForNextLevel(Profile.Instance.data.playerLevel), levelHeader);
		}
		for (int i = 0; i < 3; i++)
		{
			if (MissionContainer.currentMissions[i] != null)
			{
				MissionWidgetController.MissionUpdate(MissionContainer.currentMissions[i]);
				if (missions != null)
				{
					// Loop index i becomes 1-based mission number i + 1, and SetMission subtracts
					// 1 again.
					MissionWidgetController.SetMission(i + 1, MissionContainer.currentMissions[i].task, MissionContainer.currentMissions[i].Progress(), MissionContainer.currentMissions[i].missionText, missions);
				}
			}
		}
	}

	private static void MissionUpdate(Mission mission)
	{
		mission.createString();
	}

	/// <summary>
	/// missionindex is 1-based and selects both the widget and the entry of currentMissions used
	/// for the label color. The child paths must match the widget hierarchy.
	/// </summary>
	private static void SetMission(int missionindex, eMissonTask type, float progress, string description, UIWidget[] missions)
	{
		UIWidget missionWidget = missions[missionindex - 1];
		string spriteName = string.Empty;
		missionWidget.transform.FindChild("MissionDetails/Label").GetComponent<UILabel>().text = description;
		missionWidget.transform.FindChild("MissionDetails/Label").GetComponent<UILabel>().color = MissionContainer.currentMissions[missionindex - 1].In1Race();
		missionWidget.transform.FindChild("MissionDetails/Progress Bar").GetComponent<UIProgressBar>().value = progress;
		// A task type not listed leaves spriteName empty, which clears the icon sprite.
		switch (type)
		{
		case eMissonTask.distance:
			spriteName = "mission_icon_distance";
			break;
		case eMissonTask.hit:
			spriteName = "mission_icon_hit";
			break;
		case eMissonTask.lane_switch:
			spriteName = "mission_icon_savvaltas";
			break;
		case eMissonTask.near_miss:
			spriteName = "mission_icon_nearmiss";
			break;
		case eMissonTask.overtake:
			spriteName = "mission_icon_overtake";
			break;
		case eMissonTask.pit_usage:
			spriteName = "mission_icon_pitlane";
			break;
		case eMissonTask.screwdriver:
			spriteName = "mission_icon_repair";
			break;
		case eMissonTask.black_car_hit:
			spriteName = "mission_icon_blackcar";
			break;
		}
		missionWidget.transform.FindChild("IconHolder/Icon").GetComponent<UISprite>().spriteName = spriteName;
	}

	private static void SetLevelNumber(string number, int progresIconType, UIWidget levelHeader)
	{
		levelHeader.transform.FindChild("LevelContainer/ProgressBar/LevelNumber").GetComponent<UILabel>().text = number;
		// The ring sprite name comes from the requirement count, so a sprite must exist for each
		// requirement value.
		levelHeader.transform.FindChild("LevelContainer/ProgressBar/Background").GetComponent<UISprite>().spriteName = "mission_ring" + progresIconType;
		levelHeader.transform.FindChild("LevelContainer/ProgressBar/Foreground").GetComponent<UISprite>().spriteName = "mission_ring" + progresIconType;
	}

	private static void SetLevelProgress(float progress, UIWidget levelHeader)
	{
		levelHeader.transform.FindChild("LevelContainer/ProgressBar").GetComponent<UIProgressBar>().value = progress;
	}

	/// <summary>
	/// Odd calls show the second text with the tween running; even calls show the default text
	/// with no scale tween and the scale reset to 1.
	/// </summary>
	private void SwapMissionTitleText()
	{
		this.missionTitle.text = ((this.missionTitleDefaultText) ? this.missionTitleText1 : this.missionTitleText2);
		this.missionTitleAnimation1.enabled = !this.missionTitleDefaultText;
		if (!this.missionTitleAnimation1.enabled)
		{
			this.missionTitle.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		this.missionTitleDefaultText = !this.missionTitleDefaultText;
	}

	private void Update()
	{
		// Example: enabled at t=10, the swaps come just after t=12, 14, 16 and so on.
		if (Time.time > this.timer)
		{
			this.timer = Time.time + this.missionTitleSwapSpeed;
			this.SwapMissionTitleText();
		}
	}
}
