/*
 * Runs the end-of-race results screen: it fills the result labels from the finished day race or
 * night race, then moves the panels in and out with chained tweens. ComeIn waits until each of the
 * eleven layout anchors has reported a size change, then runs Step1 to Step10, each starting the
 * next from a one-shot onFinished callback. After SetMissionDoneGUI, Step3 detours through the
 * mission-done chain, which rejoins at Step4. GoOut runs RStep1 to RStep9 in reverse, then
 * executes and clears onFinishedAnimation, which tapTapToProceed and RestartGame fill with the
 * level load. The advert button, a rewarded video, a purchase or an automatic bonus each pay the
 * race reward a second time and count the income label up to double; isAnimating keeps sequences
 * from overlapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FinishedGUI : MonoBehaviour
{
    /// <summary>
    /// Number of grow-and-shrink pulses TweenScaleAnimation plays for a completed mission. It also
    /// scales the duration passed to the level-up animation.
    /// </summary>
    private const int tweenScaleAnimationRound = 3;

    public GameMode gameMode;
    public UIWidget mainWidget;
    public UILabel distance;
    public UILabel distanceLabel;
    public UILabel income;
    public UILabel bestDistance;
    public UILabel totalIncome;
    public RecordAnimation recordAnimation;
    public UIWidget backGround;
    public UIWidget top;
    public UIWidget topIn;
    public UIWidget topOut;
    public UIWidget bottom;
    public UIWidget bottomIn;
    public UIWidget bottomOut;
    public UIWidget logo;
    public UIWidget distContainer;
    public UIWidget distContainerIn;
    public UIWidget distContainerOut;
    public UIWidget distContainerBG;
    public UIWidget cashContainer;
    public UIWidget cashContainerIn;
    public UIWidget cashContainerOut;
    public UIWidget cashContainerBG;
    public UIWidget advertContainer;
    public UIWidget advertContainerIn;
    public UIWidget advertContainerOut;
    public UIWidget friendContainer;
    public UIWidget friendContainerIn;
    public UIWidget friendContainerOut;
    public UIWidget friendContainerBG;
    public UILabel friendDistance;
    public UILabel friendDistanceLabel;
    public UILabel friendName;
    public UITexture friendImage;
    public UIWidget bottomButtonsBG;
    public UIWidget bottomButtonsBGIn;
    public UIWidget bottomButtonsBGOut;
    public UIWidget raceButton;
    public UIWidget proceedButton;
    public UIWidget proceedButtonIn;
    public UIWidget proceedButtonOut;
    public UIWidget ourGamesButton;
    public UIWidget ourGamesButtonIn;
    public UIWidget ourGamesButtonOut;
    public UIWidget gamecenterButton;
    public UIWidget gamecenterButtonIn;
    public UIWidget gamecenterButtonOut;
    public UIWidget mission_resultsButton;
    public UIWidget mission_resultsButtonIn;
    public UIWidget mission_resultsButtonOut;
    public UIWidget bottomButtonsContainer;
    public UIWidget missionDoneContainer;
    public Collider missionDoneContainerCollider;
    public UIWidget screenshotBorder;
    public UITexture screenshot;
    public GameObject moneyParticles;
    public UIWidget resultsContainer;
    /// <summary>
    /// Mission-done widgets are looked up by child path in SetMissionDoneGUI, so they stay null
    /// until that method runs. Step3 only touches them when needMissionDoneGUI is set, and
    /// SetMissionDoneGUI is what sets it.
    /// </summary>
    UIWidget mission1_Done, mission2_Done, mission3_Done;
    UIWidget mission1Out_Done, mission2Out_Done, mission3Out_Done;
    UIWidget mission1Out2_Done, mission2Out2_Done, mission3Out2_Done;
    UIWidget mission1In_Done, mission2In_Done, mission3In_Done;
    UIWidget levelHeader_Done;

    /// <summary>
    /// Callbacks to run once the current in or out sequence ends. RStep9 and Step10 execute the
    /// list and then replace it with an empty one, so each callback fires once.
    /// </summary>
    public List<EventDelegate> onFinishedAnimation = new List<EventDelegate>();

    /// <summary>
    /// Every step duration is divided by this value. With 5, a 0.5 base gives 0.1 s per step, 1
    /// gives 0.2 s and 4.5 gives 0.9 s.
    /// </summary>
    private float animSpeed = 5f;

    /// <summary>
    /// One flag per layout anchor, indices 0 to 10, each set by one of the eleven onChange handlers
    /// wired in Start.
    /// </summary>
    bool[] isDimensionsChangedArray = new bool[11];

    /// <summary>
    /// Holds a ComeIn request that arrived before the layout was ready. Update replays it once
    /// isDimensionChanged turns true.
    /// </summary>
    myActions nextAction = myActions.None;
    enum myActions : int
    {
        None,
        ComeIn
    }

    /// <summary>
    /// True once isAllChanged finds every entry of isDimensionsChangedArray set. ComeIn refuses to
    /// animate until then.
    /// </summary>
    bool isDimensionChanged = false;

    /// <summary>
    /// Set at the start of ComeIn and GoOut, and cleared in Step10 and RStep9. While it is set, new
    /// sequences and the proceed and restart buttons are ignored.
    /// </summary>
    bool isAnimating = false;

    /// <summary>
    /// Set by SetMissionDoneGUI. It makes Step3 play the mission-done chain instead of going
    /// straight to the result containers.
    /// </summary>
    bool needMissionDoneGUI = false;
    /// <summary>
    /// Checked as each mission-done step begins. When true, the remaining mission steps are skipped
    /// and the chain jumps to MissionDoneAnim_OutAnim.
    /// </summary>
    bool playNextAnimation = false;
    /// <summary>
    /// Once true, RefreshGUI shows twice the race income. StartCoinAnimation sets it after its
    /// count-up ends.
    /// </summary>
    bool doubleCoin = false;

    public static FinishedGUI instance;

    private double minAdvertCoins = 100;

    /// <summary>
    /// Set after a rewarded video reports back. From then on OnApplicationPause no longer calls
    /// AdvertInitialize again.
    /// </summary>
    private bool clickedAdvert = false;

    /// <summary>
    /// On Android TV the logo and screenshot swap is skipped, the race button keeps its scale, and
    /// the back action comes from GameInputController instead of the Escape key.
    /// </summary>
    private bool androidTV = false;

    /// <summary>
    /// Lets the back key trigger tapTapToProceed from Update. OnEnable and OnDisable keep it in
    /// step with the component, and ActiveResultsBack sets it again after a delay.
    /// </summary>
    public bool _activeMenu = true;

    public bool activeMenu
    {
        get { return _activeMenu; }
        set
        {
            this._activeMenu = value;
        }
    }

    /// <summary>
    /// Sets up the static instance and cached references. These must exist before Start and before
    /// any button callback that uses finishedPanelController.
    /// </summary>
    void Awake()
    {
        instance = this;
        gameMode = GameMode.Instance;
        this.androidTV = PlatformChecker.PlatformType == PlatformTypes.AndroidTV;
        finishedPanelController = base.GetComponentInParent<FinishedPanelController>();
    }

    /// <summary>
    /// Puts the screen into its hidden starting state. Every moving part sits on its Out anchor and
    /// the mission container is transparent, so ComeIn can tween everything from there.
    /// </summary>
    void Start()
    {
        // Asks for an interstitial ad to load now, so Step10 can launch one later without waiting.
        AdvertManager.Instance.LoadInterstitial();

        missionDoneContainerCollider.enabled = false;

        ScreenshotDeactiveAndLogoActive(true);

        missionDoneContainer.gameObject.SetActive(true);

        RefreshGUI();

        // Parts are placed on their Out anchors here; the In anchors are the targets the Step
        // methods tween toward.
        top.transform.localPosition = topOut.transform.localPosition;
        bottom.transform.localPosition = bottomOut.transform.localPosition;

        screenshot.GetComponent<UIWidget>().alpha = 0;

        distContainer.transform.localPosition = distContainerOut.transform.localPosition;
        cashContainer.transform.localPosition = cashContainerOut.transform.localPosition;
        advertContainer.transform.localPosition = advertContainerOut.transform.localPosition;
        friendContainer.transform.localPosition = friendContainerOut.transform.localPosition;
        bottomButtonsBG.transform.localPosition = bottomButtonsBGOut.transform.localPosition;
        // Outside Android TV the race button starts at a tenth of its size; Step7 scales it up to
        // 1.
        if (!this.androidTV)
        {
            raceButton.transform.localScale = new Vector3(0.1f, 0.1f);
        }
        proceedButton.transform.localPosition = proceedButtonOut.transform.localPosition;

        mission_resultsButton.transform.localPosition = mission_resultsButtonOut.transform.localPosition;
        gamecenterButton.transform.localPosition = gamecenterButtonOut.transform.localPosition;
        ourGamesButton.transform.localPosition = ourGamesButtonOut.transform.localPosition;


        // Each Out anchor's onChange copies its rect onto the matching moving widget and marks one
        // slot in isDimensionsChangedArray. ComeIn can only run after all eleven have fired.
        bottomOut.onChange = () => { OnBottomOutChanged(); };
        topOut.onChange = () => { OnTopOutChanged(); };
        distContainerOut.onChange = () => { OnDistContainerChanged(); };
        cashContainerOut.onChange = () => { OnCashContainerChanged(); };
        friendContainerOut.onChange = () => { OnFriendContainerChanged(); };
        proceedButtonOut.onChange = () => { OnProceedButton(); };
        ourGamesButtonOut.onChange = () => { OnOurGamesButtonOut(); };
        gamecenterButtonOut.onChange = () => { OnGamecenterButtonOut(); };
        bottomButtonsBGOut.onChange = () => { OnBottomButtonsBGOut(); };
        mission_resultsButtonOut.onChange = () => { OnMissionResultsButtonOut(); };
        advertContainerOut.onChange = () => { OnAdvertButtonOut(); };

        // The mission container is kept active but fully transparent. MissionDoneAnim1 fades it in
        // from alpha 0.
        missionDoneContainer.gameObject.SetActive(true);
        missionDoneContainer.alpha = 0f;

        // The moving-elements panel is hidden here; Step1 hides its main widget again before the
        // results slide in.
        GameUIPanels.GetMainWitget(GameUIPanels.GetPanel(PanelName.Moving_Elements_Panel)).gameObject.SetActive(false);

        GameUIPanels.GetPanel(PanelName.Moving_Elements_Panel).gameObject.SetActive(false);
    }

    /// <summary>
    /// value true shows the logo and hides the screenshot and its border; false does the reverse.
    /// timeActive switches from instant alpha changes to tweens, which last 0.2 s when showing the
    /// screenshot and 0.1 s when showing the logo.
    /// </summary>
    private void ScreenshotDeactiveAndLogoActive(bool value, bool timeActive = false)
    {
        // On Android TV the logo and screenshot alphas are left as they are.
        if (this.androidTV)
        {
            return;
        }
        if (!value)
        {
            if (!timeActive)
            {
                logo.alpha = 0f;
                screenshot.alpha = 1f;
                screenshotBorder.alpha = 1f;
            }
            else
            {
                TweenAlpha.Begin(logo.gameObject, 1 / this.animSpeed, 0f);
                TweenAlpha.Begin(screenshot.gameObject, 1 / this.animSpeed, 1f);
                TweenAlpha.Begin(screenshotBorder.gameObject, 1 / this.animSpeed, 1f);
            }
        }
        else
        {
            if (!timeActive)
            {
                logo.alpha = 1f;
                screenshot.alpha = 0f;
                screenshotBorder.alpha = 0f;
            }
            else
            {
                // When the logo returns, only the logo fades; the screenshot and border vanish at
                // once so they don't overlap it.
                TweenAlpha.Begin(logo.gameObject, 0.5f / this.animSpeed, 1f);
                screenshot.alpha = 0f;
                screenshotBorder.alpha = 0f;
            }
        }
    }

    /// <summary>
    /// Sets the alpha of the main widget and the five buttons together. ComeIn uses 0 to hide them
    /// before the fade, and Step10 uses 1 to force them fully visible when the sequence ends.
    /// </summary>
    void SetAlphaWithButtons(float alpha)
    {
        mainWidget.alpha = alpha;
        raceButton.alpha = alpha;
        proceedButton.alpha = alpha;
        mission_resultsButton.alpha = alpha;
        gamecenterButton.alpha = alpha;
        ourGamesButton.alpha = alpha;
    }

    /// <summary>
    /// Fills the mission-done panel with the player level, the level progress ring and the three
    /// current missions. It also sets needMissionDoneGUI so the next Step3 plays the mission chain.
    /// MissionDoneAnim_Step4 calls it again after UpdateMissions to show the replacement missions.
    /// It needs MissionContainer.currentMissions to hold at least three entries.
    /// </summary>
    public void SetMissionDoneGUI()
    {
        needMissionDoneGUI = true;

        // Widgets are found by child path under missionDoneContainer. A renamed child makes
        // FindChild return null and the GetComponent call throw.
        mission1_Done = missionDoneContainer.transform.FindChild("ActualMissionsForDone/Mission1").GetComponent<UIWidget>();
        mission2_Done = missionDoneContainer.transform.FindChild("ActualMissionsForDone/Mission2").GetComponent<UIWidget>();
        mission3_Done = missionDoneContainer.transform.FindChild("ActualMissionsForDone/Mission3").GetComponent<UIWidget>();

        mission1Out_Done = missionDoneContainer.transform.FindChild("ActualMissionsForDone/Mission1Out").GetComponent<UIWidget>();
        mission2Out_Done = missionDoneContainer.transform.FindChild("ActualMissionsForDone/Mission2Out").GetComponent<UIWidget>();
        mission3Out_Done = missionDoneContainer.transform.FindChild("ActualMissionsForDone/Mission3Out").GetComponent<UIWidget>();
        mission1Out2_Done = missionDoneContainer.transform.FindChild("ActualMissionsForDone/Mission1Out2").GetComponent<UIWidget>();
        mission2Out2_Done = missionDoneContainer.transform.FindChild("ActualMissionsForDone/Mission2Out2").GetComponent<UIWidget>();
        mission3Out2_Done = missionDoneContainer.transform.FindChild("ActualMissionsForDone/Mission3Out2").GetComponent<UIWidget>();

        mission1In_Done = missionDoneContainer.transform.FindChild("ActualMissionsForDone/Mission1In").GetComponent<UIWidget>();
        mission2In_Done = missionDoneContainer.transform.FindChild("ActualMissionsForDone/Mission2In").GetComponent<UIWidget>();
        mission3In_Done = missionDoneContainer.transform.FindChild("ActualMissionsForDone/Mission3In").GetComponent<UIWidget>();

        levelHeader_Done = missionDoneContainer.transform.FindChild("LevelHeaderResults").GetComponent<UIWidget>();

        // características beállítása
        levelHeader_Done.transform.FindChild("LevelContainer/ProgressBar/LevelNumber").GetComponent<UILabel>().text = Profile.Instance.data.playerLevel.ToString();
        // The ring sprite name ends in the number of missions needed for the next level, so each
        // requirement count needs a matching sprite.
        levelHeader_Done.transform.FindChild("LevelContainer/ProgressBar/Background").GetComponent<UISprite>().spriteName = "mission_ring" + Profile.getRequirementsForNextLevel(Profile.Instance.data.playerLevel);
        levelHeader_Done.transform.FindChild("LevelContainer/ProgressBar/Foreground").GetComponent<UISprite>().spriteName = "mission_ring" + Profile.getRequirementsForNextLevel(Profile.Instance.data.playerLevel);
        levelHeader_Done.transform.FindChild("LevelContainer/ProgressBar").gameObject.SetActive(true);

        UIProgressBar levelBar = levelHeader_Done.transform.FindChild("LevelContainer/ProgressBar").GetComponent<UIProgressBar>();
        // The bar fills by completed missions over required missions. For example, 2 completed of
        // 5 required gives 0.4.
        levelBar.value = (float)(Profile.Instance.data.completedMissionsCount) / (float)(Profile.getRequirementsForNextLevel(Profile.Instance.data.playerLevel));

        // Indices 0 to 2 map to mission1_Done to mission3_Done. The same index picks the mission
        // from MissionContainer.currentMissions.
        for (int f = 0; f < 3; f++)
        {
            UIWidget currentMissionContainerPart = mission1_Done;
            string spriteName = string.Empty;

            switch (f)
            {
                case 0: currentMissionContainerPart = mission1_Done;
                    break;
                case 1: currentMissionContainerPart = mission2_Done;
                    break;
                case 2: currentMissionContainerPart = mission3_Done;
                    break;
            }

            // leírás és color felirat beállítása
            currentMissionContainerPart.transform.FindChild("MissionDetails/Label").GetComponent<UILabel>().text = MissionContainer.currentMissions[f].missionText;

            currentMissionContainerPart.transform.FindChild("MissionDetails/Label").GetComponent<UILabel>().color = MissionContainer.currentMissions[f].In1Race();

            // progressBar beállítása
            currentMissionContainerPart.transform.FindChild("MissionDetails/Progress Bar").GetComponent<UIProgressBar>().value = MissionContainer.currentMissions[f].Progress();

            // Ikon beállítása
            switch (MissionContainer.currentMissions[f].task)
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
            currentMissionContainerPart.transform.FindChild("IconHolder/Icon").GetComponent<UISprite>().spriteName = spriteName;

            // Ikonholder
            if (MissionContainer.currentMissions[f].Progress() >= 1)
            {
                currentMissionContainerPart.transform.FindChild("IconHolder").GetComponent<UISprite>().spriteName = "menu_content_upgrade_iconholder_green";
            }
            else
            {
                currentMissionContainerPart.transform.FindChild("IconHolder").GetComponent<UISprite>().spriteName = "menu_content_upgrade_iconholder_red";
            }
        }
    }

    /// <summary>
    /// Writes the result labels for the scene that is running. In the day scene it shows distance
    /// in yards, coin income and best distance, with the '$' unit. In the night scene it shows
    /// overtake progress in percent, the night reward and the best progress, with the '§' unit. It
    /// then adds a lap suffix, the total and the friend's best record for the car's tier. It is
    /// called again after a reward animation so that doubleCoin is shown.
    /// </summary>
    public void RefreshGUI()
    {
        SurvivalStats survivalStats = GameMode.Instance.raceStats as SurvivalStats;

        // The in-game panel is hidden here once the game has left the ingame and intro states.
        if (this.gameMode.state != GameMode.eState.ingame && this.gameMode.state != GameMode.eState.intro)
        {

            UIWidget ingamePanel = GameUIPanels.GetMainWitget(GameUIPanels.GetPanel(PanelName.Ingame_Panel));
            if (ingamePanel.gameObject.activeInHierarchy)
            {
                ingamePanel.gameObject.SetActive(false);
            }
        }

        // The '$' unit and a zero total are kept when the scene is neither Game nor Game_Night.
        char unit = '$';
        int total = 0;
        if (GameUIPanels.ActualScene == SceneType.Game)
        {
            unit = '$';
            total = Mathf.FloorToInt(Profile.Data.total.coins);

            // The raw distance is converted with GameMode.YARD and rounded down before it is
            // shown.
            var lastYardDistance = Mathf.FloorToInt(survivalStats.distance * GameMode.YARD);

            if (distance)
            {
                distance.text = lastYardDistance + " " + Localization.Get("ResultsPanel.FinishWidget.Yard String");
            }
            if (income)
            {
                // With doubleCoin set, the shown income is twice the race coins. For example, 150
                // coins show as $300.
                income.text = unit + Mathf.FloorToInt(doubleCoin ? survivalStats.coins * 2 : survivalStats.coins).ToString();
            }
            if (bestDistance)
            {
                bestDistance.text = Localization.Get("ResultsPanel.FinishWidget.Best String") + ": " + Mathf.FloorToInt(Profile.Data.survivalBest.YardDistance).ToString() + " " + Localization.Get("ResultsPanel.FinishWidget.Yard String");
            }
        }
        else
        {
            if (GameUIPanels.ActualScene == SceneType.Game_Night)
            {
                // The car count for 100 % is looked up by the tier of the selected car tuning.
                int carCount = GameMode.Instance.nightRaceConfig.numberOfCars[TierCalculator.GetTier(Profile.Instance.selectedPlayerCarTuning)];
                unit = '§';
                total = Mathf.FloorToInt((float)Profile.Data.currentGold);

                // InverseLerp clamps to 0–1, so progress caps at 100 %. For example, 10 overtakes
                // of 40 cars gives 25, and 50 overtakes gives 100.
                int progress = Mathf.RoundToInt(Mathf.InverseLerp(0f, carCount, (float)(survivalStats.overtakes)) * 100);
                int bestProgress = Mathf.RoundToInt(Mathf.InverseLerp(0f, carCount, Profile.Instance.data.nightRace.overtakesToday) * 100);

                if (distance)
                {
                    distance.text = progress + "%";
                }
                if (income)
                {
                    income.text = unit + Mathf.FloorToInt(doubleCoin ? GameMode.Instance.GetNightraceReward() * 2 : GameMode.Instance.GetNightraceReward()).ToString();
                }
                if (bestDistance)
                {
                    bestDistance.text = Localization.Get("ResultsPanel.FinishWidget.Best String") + ": " + Mathf.FloorToInt((float)bestProgress).ToString() + "%";
                }
            }
        }

        if (totalIncome)
        {
            totalIncome.text = Localization.Get("ResultsPanel.FinishWidget.Total String") + ": " + unit + System.Convert.ToString(total);
        }
        // Appended after the scene-specific text. For example, lap 3 gives a distance text
        // followed by " - 3 " and the localized laps word.
        if (distance)
        {
            int lap = GameMode.Instance.lap;
            if (lap > 1)
            {
                distance.text = distance.text + " - " + lap + " " + Localization.Get("ResultsPanel.FinishWidget.Laps String");
            }
        }

        // The friend shown is the best record for the tier of the currently selected car tuning.
        int bestTier = TierCalculator.GetTier(Profile.Instance.selectedPlayerCarTuning);
        FriendRecord friendRecord = Profile.Instance.social.myFriends.GetBestByTier(bestTier);

        if (friendRecord != null)
        {
            friendDistance.text = friendRecord.value.ToString();
            friendName.text = friendRecord.friend.name.ToUpperInvariant();
            if (friendRecord.friend.photoData != null)
            {
                friendImage.mainTexture = friendRecord.friend.photoData;
            }
        }
        else
        {
            // Hiding the friend container also changes the animation path: Step5 and RStep4 check
            // activeSelf and skip the friend steps.
            friendContainer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns true only when each of the eleven anchor flags has been set at least once.
    /// </summary>
    bool isAllChanged()
    {
        for (int i = 0; i < this.isDimensionsChangedArray.Length; i++)
        {
            if (!this.isDimensionsChangedArray[i])
                return false;
        }
        return true;
    }

    void OnBottomOutChanged()
    {
        // SetRect takes the bottom-left corner, so half the size is subtracted from the anchor's
        // centre. For example, an anchor at x 100 with width 200 gives a rect starting at x 0.
        bottom.SetRect(bottomOut.transform.localPosition.x - bottomOut.localSize.x / 2, bottomOut.transform.localPosition.y - bottomOut.localSize.y / 2, bottomOut.localSize.x, bottomOut.localSize.y);
        this.isDimensionsChangedArray[0] = true;
        // The last of the eleven handlers to fire turns isDimensionChanged true. Update then
        // replays a deferred ComeIn.
        this.isDimensionChanged = this.isAllChanged();
    }

    void OnTopOutChanged()
    {
        top.SetRect(topOut.transform.localPosition.x - topOut.localSize.x / 2, topOut.transform.localPosition.y - topOut.localSize.y / 2, topOut.localSize.x, topOut.localSize.y);
        this.isDimensionsChangedArray[1] = true;
        this.isDimensionChanged = this.isAllChanged();
    }

    void OnDistContainerChanged()
    {
        distContainer.SetRect(distContainerOut.transform.localPosition.x - distContainerOut.localSize.x / 2, distContainerOut.transform.localPosition.y - distContainerOut.localSize.y / 2, distContainerOut.localSize.x, distContainerOut.localSize.y);
        this.isDimensionsChangedArray[2] = true;
        this.isDimensionChanged = this.isAllChanged();
    }

    void OnCashContainerChanged()
    {
        cashContainer.SetRect(cashContainerOut.transform.localPosition.x - cashContainerOut.localSize.x / 2, cashContainerOut.transform.localPosition.y - cashContainerOut.localSize.y / 2, cashContainerOut.localSize.x, cashContainerOut.localSize.y);
        this.isDimensionsChangedArray[3] = true;
        this.isDimensionChanged = this.isAllChanged();
    }

    void OnFriendContainerChanged()
    {
        friendContainer.SetRect(friendContainerOut.transform.localPosition.x - friendContainerOut.localSize.x / 2, friendContainerOut.transform.localPosition.y - friendContainerOut.localSize.y / 2, friendContainerOut.localSize.x, friendContainerOut.localSize.y);
        this.isDimensionsChangedArray[4] = true;
        this.isDimensionChanged = this.isAllChanged();
    }

    void OnProceedButton()
    {
        proceedButton.SetRect(proceedButtonOut.transform.localPosition.x - proceedButtonOut.localSize.x / 2, proceedButtonOut.transform.localPosition.y - proceedButtonOut.localSize.y / 2, proceedButtonOut.localSize.x, proceedButtonOut.localSize.y);
        this.isDimensionsChangedArray[5] = true;
        this.isDimensionChanged = this.isAllChanged();
    }

    void OnOurGamesButtonOut()
    {
        ourGamesButton.SetRect(ourGamesButtonOut.transform.localPosition.x - ourGamesButtonOut.localSize.x / 2, ourGamesButtonOut.transform.localPosition.y - ourGamesButtonOut.localSize.y / 2, ourGamesButtonOut.localSize.x, ourGamesButtonOut.localSize.y);
        this.isDimensionsChangedArray[6] = true;
        this.isDimensionChanged = this.isAllChanged();
    }

    void OnGamecenterButtonOut()
    {
        gamecenterButton.SetRect(gamecenterButtonOut.transform.localPosition.x - gamecenterButtonOut.localSize.x / 2, gamecenterButtonOut.transform.localPosition.y - gamecenterButtonOut.localSize.y / 2, gamecenterButtonOut.localSize.x, gamecenterButtonOut.localSize.y);
        this.isDimensionsChangedArray[7] = true;
        this.isDimensionChanged = this.isAllChanged();
    }

    void OnBottomButtonsBGOut()
    {
        bottomButtonsBG.SetRect(bottomButtonsBGOut.transform.localPosition.x - bottomButtonsBGOut.localSize.x / 2, bottomButtonsBGOut.transform.localPosition.y - bottomButtonsBGOut.localSize.y / 2, bottomButtonsBGOut.localSize.x, bottomButtonsBGOut.localSize.y);
        this.isDimensionsChangedArray[8] = true;
        this.isDimensionChanged = this.isAllChanged();
    }

    void OnMissionResultsButtonOut()
    {
        mission_resultsButton.SetRect(mission_resultsButtonOut.transform.localPosition.x - mission_resultsButtonOut.localSize.x / 2, mission_resultsButtonOut.transform.localPosition.y - mission_resultsButtonOut.localSize.y / 2, mission_resultsButtonOut.localSize.x, mission_resultsButtonOut.localSize.y);
        this.isDimensionsChangedArray[9] = true;
        this.isDimensionChanged = this.isAllChanged();
    }

    void OnAdvertButtonOut()
    {
        advertContainer.SetRect(advertContainerOut.transform.localPosition.x - advertContainerOut.localSize.x / 2, advertContainerOut.transform.localPosition.y - advertContainerOut.localSize.y / 2, advertContainerOut.localSize.x, advertContainerOut.localSize.y);
        this.isDimensionsChangedArray[10] = true;
        this.isDimensionChanged = this.isAllChanged();
    }

    void OnEnable()
    {
        this.activeMenu = true;
    }

    void OnDisable()
    {
        this.activeMenu = false;
    }
    /// <summary>
    /// Turns the back key on again after a short pause, so the tap that triggered this does not
    /// also count as a back press.
    /// </summary>
    public void ActiveResultsBack()
    {
        StartCoroutine(ActiveBack());
    }
    /// <summary>
    /// WaitForSeconds counts scaled game time, so the 0.5 s delay follows Time.timeScale.
    /// </summary>
    IEnumerator ActiveBack()
    {
        yield return new WaitForSeconds(0.5f);
        this.activeMenu = true;
    }

    /// <summary>
    /// Runs on both pause and resume, because paused is ignored. Until a rewarded video has
    /// reported back, each call re-evaluates the advert button and may pay the automatic bonus
    /// once.
    /// </summary>
    public void OnApplicationPause(bool paused)
    {
        if (this.clickedAdvert)
        {
            return;
        }

        this.AdvertInitialize();
    }

    /// <summary>
    /// Handles a tap on the advert button according to the type FinishedPanelController chose. The
    /// show-advert type logs an analytics event, hides the button and plays a rewarded video, which
    /// AdvertResult handles. Any other visible type starts an in-app purchase of a permanent boost.
    /// </summary>
    public void ClickAdvert()
    {
        Logger.Log("Advert gomb megnyomva.");
        AdvertButtonType advertButtonType = this.finishedPanelController.advertButtonType;

        // Hidden and None types have no button action; None is paid automatically in
        // AdvertInitialize.
        if (advertButtonType == AdvertButtonType.ABT_Hide || advertButtonType == AdvertButtonType.ABT_None)
        {
            return;
        }

        SoundManager.PlayButtonTapSound();

        if (advertButtonType == AdvertButtonType.ABT_ShowAdvertButton)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("CAR_ID", Profile.Instance.selectedPlayerCarTuning.carID.ToString());
            float totalCoins = Profile.Instance.data.total.coins;
            // Coins are rounded down to thousands for the analytics event. For example, 12345
            // coins are sent as 12000.
            dictionary.Add("COIN", ((int)totalCoins - totalCoins % 1000f).ToString());
            if (GameUIPanels.ActualScene == SceneType.Game_Night)
            {
                dictionary.Add("RACE_TYPE", "NIGHT RACE");
            }
            else
            {
                if (GameUIPanels.ActualScene == SceneType.Game)
                {
                    dictionary.Add("RACE_TYPE", "NORMAL RACE");
                }
            }
            FlurryEventManager.LogEvent("ADVERT_BUTTON_CLICK", dictionary);
            // The button is hidden before the video starts so it cannot be tapped twice.
            HideAdvertButton();
            if (AdvertManager.Instance.IsRewardVideoLoaded(GameController.RevardVideoPlace))
            {
                Logger.Log("Video betöltve");
                // Music and effects are muted for the video. AdvertResult restores them from the
                // player's volume settings, unmuting a channel only when its volume is not 0.
                SoundManager.muteMusic(true);
                SoundManager.muteSFX(true);
                AdvertManager.Instance.ShowRewardVideo(GameController.RevardVideoPlace, new Action<AdProvider.VideoFinishedResult>(this.AdvertResult));
            }
            else
            {
                // When no video is loaded yet, nothing is paid; the button stays hidden after
                // HideAdvertButton.
                Logger.Log("Video nem lett még betöltve.");
            }
        }
        else
        {
            // The purchase callback runs later, when the store answers. Cancel only logs, and
            // other results are ignored.
            InAppManager.Instance.PurchaseProduct("com.zalderex.daytonarush.moneyboost", delegate (PurchaseResponse result)
            {
                switch (result)
                {
                    case PurchaseResponse.RESULT_OK:
                    case PurchaseResponse.RESULT_ITEM_ALREADY_OWNED:
                        {
                            // A successful or already-owned purchase sets PermanentBoost, which
                            // stops Step10 from counting interstitials. It also pays the current
                            // race reward a second time, once.
                            Profile.Instance.data.PermanentBoost = true;
                            SceneType? actualScene2 = GameUIPanels.ActualScene;
                            if ((actualScene2 == SceneType.Game_Night) && actualScene2.HasValue)
                            {
                                int nightraceReward = GameMode.Instance.GetNightraceReward();
                                // AddGold pays the night reward again. The count-up then runs from
                                // the reward to twice the reward, for example § 40 to § 80.
                                Profile.Instance.AddGold(nightraceReward, true);
                                base.StartCoroutine(StartCoinAnimation(Time.time, 1f, (float)nightraceReward, (float)(nightraceReward * 2), '§'));
                            }
                            else
                            {
                                SceneType? aSceneType3 = GameUIPanels.ActualScene;
                                if ((aSceneType3 == SceneType.Game) && aSceneType3.HasValue)
                                {
                                    SurvivalStats survivalStats = GameMode.Instance.raceStats as SurvivalStats;
                                    float coins = survivalStats.coins;
                                    Profile.Instance.data.total.coins += survivalStats.coins;
                                    base.StartCoroutine(StartCoinAnimation(Time.time, 1f, coins, coins * 2f, '$'));
                                }
                            }
                            // The profile is saved once after either scene's payout.
                            // SetupAdvertButton then recomputes the button for the new boost
                            // state.
                            Profile.Save();
                            finishedPanelController.SetupAdvertButton();
                            break;
                        }
                    case PurchaseResponse.RESULT_USER_CANCEL:
                        UnityEngine.Debug.Log("User Cancel");
                        break;
                }
            });
        }
    }

    /// <summary>
    /// Counts mission tweens started in MissionDoneAnim_Step3. FinishMoveMission decrements it as
    /// each one lands.
    /// </summary>
    int movingMissions = 0;

    /// <summary>
    /// Callback for the rewarded video. Only a completed video pays the race reward a second time.
    /// Every result hides the button, sets clickedAdvert and restores the sound settings.
    /// </summary>
    private void AdvertResult(AdProvider.VideoFinishedResult result)
    {
        if (result == AdProvider.VideoFinishedResult.Completed)
        {
            FlurryEventManager.LogEvent("ADVERT_VIDEO_FINISHED", "RESULT", "COMPLETED");
            SoundManager.PlayButtonTapSound();
            if (GameUIPanels.ActualScene == SceneType.Game_Night)
            {
                int nightraceReward = GameMode.Instance.GetNightraceReward();
                Profile.Instance.AddGold(nightraceReward, true);
                base.StartCoroutine(this.StartCoinAnimation(Time.time, 1f, (float)nightraceReward, (float)(nightraceReward * 2), '§'));
            }
            else
            {
                if (GameUIPanels.ActualScene == SceneType.Game)
                {
                    SurvivalStats survivalStats = GameMode.Instance.raceStats as SurvivalStats;
                    float coins = survivalStats.coins;
                    // In the day scene the coins are added straight to the profile total and saved
                    // here. In the night scene the payout goes through AddGold.
                    Profile.Instance.data.total.coins += survivalStats.coins;
                    Profile.Save();
                    base.StartCoroutine(this.StartCoinAnimation(Time.time, 1f, coins, coins * 2f, '$'));
                }
            }
        }
        else
        {
            FlurryEventManager.LogEvent("ADVERT_VIDEO_FINISHED", "RESULT", "DISSMISSED");
        }
        this.HideAdvertButton();
        this.clickedAdvert = true;
        SoundManager.muteMusic(Profile.Instance.data.playerSetup.music_volume == 0f);
        SoundManager.muteSFX(Profile.Instance.data.playerSetup.effect_volume == 0f);
    }

    /// <summary>
    /// Counts the income label from coin to maxCoin over animTime seconds of Time.time. For
    /// example, 150 to 300 over 1 s shows $225 halfway through. Once done, it starts the money
    /// particles and sets doubleCoin. The RefreshGUI call then writes the labels again with doubled
    /// income and the new total.
    /// </summary>
    IEnumerator StartCoinAnimation(float startTime, float animTime, float coin, float maxCoin, char unit)
    {
        // Skips the first frame, so Time.time has moved past startTime before the first value is
        // drawn.
        yield return null;
        float endTime = startTime + animTime;
        while (true)
        {
            yield return null;
            // InverseLerp clamps t to 1 at endTime, so coins reaches maxCoin exactly and the loop
            // ends.
            float t = Mathf.InverseLerp(startTime, endTime, Time.time);
            float coins = Mathf.Lerp(coin, maxCoin, t);
            this.income.text = unit + Mathf.FloorToInt(coins).ToString();
            if (coins >= maxCoin) { break; }
        }
        moneyParticles.SetActive(true);
        this.income.text = unit + Mathf.FloorToInt(maxCoin).ToString();
        // Must be set before RefreshGUI, which reads it to keep showing the doubled income.
        doubleCoin = true;
        RefreshGUI();
    }


    /// <summary>
    /// Found in a parent object in Awake; it decides which advert button type is offered.
    /// </summary>
    FinishedPanelController finishedPanelController;

    /// <summary>
    /// Shows or hides the advert button from the type SetupAdvertButton returns. When the type is
    /// None, the race reward is paid a second time without any ad; addedCoin limits that to once
    /// per screen. It runs from Step1 and from OnApplicationPause.
    /// </summary>
    private void AdvertInitialize()
    {
        AdvertButtonType advertButtonType = this.finishedPanelController.SetupAdvertButton();
        if (advertButtonType != AdvertButtonType.ABT_Hide)
        {
            this.ShowAdvertButton();
        }
        else
        {
            this.HideAdvertButton();
        }
        // addedCoin must be set before paying, because later pause and resume events call this
        // method again.
        if (!this.addedCoin && advertButtonType == AdvertButtonType.ABT_None)
        {
            this.addedCoin = true;
            if (GameUIPanels.ActualScene == SceneType.Game_Night)
            {
                int nightraceReward = GameMode.Instance.GetNightraceReward();
                Profile.Instance.AddGold(nightraceReward, true);
                base.StartCoroutine(this.StartCoinAnimation(Time.time, 1f, (float)nightraceReward, (float)(nightraceReward * 2), '§'));
            }
            else
            {
                if (GameUIPanels.ActualScene == SceneType.Game)
                {
                    SurvivalStats survivalStats = GameMode.Instance.raceStats as SurvivalStats;
                    float coins = survivalStats.coins;
                    Profile.Instance.data.total.coins += survivalStats.coins;
                    base.StartCoroutine(this.StartCoinAnimation(Time.time, 1f, coins, coins * 2f, '$'));
                }
            }
            Profile.Save();
        }
    }

    /// <summary>
    /// Hides the advert container and logs the state change as an analytics event.
    /// </summary>
    private void HideAdvertButton()
    {
        this.advertContainer.gameObject.SetActive(false);
        FlurryEventManager.LogEvent("ADVERT_BUTTON", "STATE", "DISABLED");
    }

    private void ShowAdvertButton()
    {
        this.advertContainer.gameObject.SetActive(true);
        FlurryEventManager.LogEvent("ADVERT_BUTTON", "STATE", "ENABLED");
    }

    /// <summary>
    /// Set when AdvertInitialize pays the automatic bonus, so later calls skip it.
    /// </summary>
    private bool addedCoin = false;

    /// <summary>
    /// Proceeds to the menu: plays the out sequence and queues FinishLoadingMenuScene, which RStep9
    /// runs when that sequence ends. It is ignored while any sequence is running, and Update also
    /// calls it on the back key.
    /// </summary>
    public void tapTapToProceed()
    {//ingame tap to continue
        if (this.isAnimating)
        {
            return;
        }
        // Sets isRate and saves when the player has car 21, has not turned off rating requests and
        // isRate is not yet set.
        if (!this.androidTV && !Profile.Instance.data.dontAskRate && Profile.Instance.data.playerCars.HasCar(21) && !Profile.Instance.data.isRate)
        {
            Profile.Instance.data.isRate = true;
            Profile.Save();
        }
        SoundManager.PlayButtonTapSound();
        this.GoOut();
        // Adding after GoOut still works, because the tweens finish on later frames and the list
        // is only executed in RStep9.
        EventDelegate.Add(this.onFinishedAnimation, FinishLoadingMenuScene);
    }

    /// <summary>
    /// Restarts from the results screen. The day scene plays the out sequence and reloads the race
    /// level once it ends. The night scene instead opens the buy panel, worded by availability,
    /// tickets and coins, and does not animate here.
    /// </summary>
    public void RestartGame()
    {
        if (this.isAnimating)
        {
            return;
        }
        SoundManager.PlayButtonTapSound();
        SoundManager.PlayGuiGoOutSound(1);
        if (GameUIPanels.ActualScene == SceneType.Game)
        {
            this.GoOut();
            EventDelegate.Add(this.onFinishedAnimation, new EventDelegate.Callback(this.ResetRaceAndStart));
        }
        else
        {
            if (GameUIPanels.ActualScene == SceneType.Game_Night)
            {
                float entryCost = GameMode.nightRaceEntryCost;
                bool isAvailable = DailyEventController.Instance.IsNightRaceAvailable();
                bool canStart = false;
                string description = string.Empty;
                if (isAvailable)
                {
                    description = Localization.Get("BuyPanel.Start Night Race.Description");
                }
                else
                {
                    description = Localization.Get("BuyPanel.Not Available Night Race.Description");
                }
                bool hasTicket = Profile.Instance.data.total.tickets > 0;
                // A night race can start with a ticket or enough coins, and only while the daily
                // event reports it available.
                canStart = (hasTicket || Profile.Instance.data.total.coins >= entryCost) && isAvailable;
                if (!canStart && isAvailable)
                {
                    description = Localization.Get("BuyPanel.Disabled Start Night Race.Description");
                    string[] parts = description.Split('|');
                    // The localized text is split at '|' and the missing coin amount is inserted.
                    // For example, 300 coins against a cost of 500 inserts 200. The text needs
                    // exactly one '|', or parts[1] does not exist.
                    description = parts[0] + Mathf.Abs(Profile.Instance.data.total.coins - entryCost) + parts[1];
                }
                // The first argument is true when the race cannot start. With a ticket, the button
                // shows the localized start text; otherwise it shows the entry cost as a whole
                // number.
                BuyPanelController.Instance.ShowPanel(!canStart, BuyPanelType.NightRace, hasTicket ? Localization.Get("BuyPanel.Start Night Race.Start") : ((int)entryCost).ToString(), description, Localization.Get("BuyPanel.Start Night Race.Title"), hasTicket);
            }
        }
    }

    private void ResetRaceAndStart()
    {
        if (GameUIPanels.ActualScene == SceneType.Game)
        {
            LevelLoader.LoadLevel(3, false);
        }
    }

    /// <summary>
    /// Runs as an onFinishedAnimation callback after the out sequence. It restores normal time
    /// scale and resets CarClasses.loadClass before loading level 1.
    /// </summary>
    private void FinishLoadingMenuScene()
    {
        Time.timeScale = 1f;
        CarClasses.loadClass = -1;
        LevelLoader.LoadLevel(1, true);
    }

    /// <summary>
    /// Starts the in sequence. It hides the main widget and buttons first. When the layout anchors
    /// have not all reported yet, it stores the request for Update to replay. Otherwise it fades in
    /// the main widget and dims the background to 0.7, and Step1 follows when the background tween
    /// ends.
    /// </summary>
    public void ComeIn()
    {
        // MissionDoneContainerLevelUpAnimation.Init runs while the container is briefly active,
        // and the container is hidden again right after.
        this.missionDoneContainer.gameObject.SetActive(true);
        MissionDoneContainerLevelUpAnimation.Instance.Init();
        missionDoneContainer.gameObject.SetActive(false);

        // Alpha is cleared before the readiness check, so a deferred call also leaves the screen
        // hidden until it replays.
        this.SetAlphaWithButtons(0f);

        if (!this.isDimensionChanged)
        {
            this.nextAction = myActions.ComeIn;
            return;
        }
        if (this.isAnimating)
        {
            return;
        }
        this.isAnimating = true;
        SoundManager.PlayGuiComeInSound(1);
        TweenAlpha.Begin(this.mainWidget.gameObject, 0.5f / this.animSpeed, 1f);
        TweenAlpha step = TweenAlpha.Begin(this.backGround.gameObject, 0.5f / this.animSpeed, 0.7f);
        // The callback is one-shot, so it runs once and is removed; the later steps chain the same
        // way.
        EventDelegate.Add(step.onFinished, new EventDelegate.Callback(this.Step1),true);
    }

    /// <summary>
    /// Starts the out sequence, which mirrors ComeIn: buttons slide out and fade, the race button
    /// shrinks, then the friend, result and top and bottom parts leave. RStep9 ends it.
    /// </summary>
    public void GoOut()
    {
        if (this.isAnimating)
        {
            return;
        }

        this.isAnimating = true;

        // The screenshot and border vanish at once; RStep7 fades the screenshot widget again,
        // which is already at 0.
        screenshotBorder.alpha = 0f;

        screenshot.alpha = 0f;

        SoundManager.PlayGuiGoOutSound(1);
        // The record confetti stops before anything moves, if it was turned on by Step10.
        if (this.recordAnimation.gameObject.activeSelf)
        {
            this.recordAnimation.StopConfettiFx();
            this.recordAnimation.gameObject.SetActive(false);
        }

        TweenPosition.Begin(this.ourGamesButton.gameObject, 0.5f / this.animSpeed, this.ourGamesButtonOut.transform.localPosition);
        TweenPosition.Begin(this.gamecenterButton.gameObject, 0.5f / this.animSpeed, this.gamecenterButtonOut.transform.localPosition);
        TweenPosition.Begin(this.mission_resultsButton.gameObject, 0.5f / this.animSpeed, this.mission_resultsButtonOut.transform.localPosition);

        var step = TweenPosition.Begin(this.proceedButton.gameObject, 0.5f / this.animSpeed, this.proceedButtonOut.transform.localPosition);
        // Only the proceed button's tween drives RStep1. The other three buttons use the same
        // duration and finish at the same time.
        EventDelegate.Add(step.onFinished, RStep1, true);
    }

    public void RStep1()
    {
        TweenAlpha.Begin(this.ourGamesButton.gameObject, 0.5f / this.animSpeed, 0f);
        TweenAlpha.Begin(this.gamecenterButton.gameObject, 0.5f / this.animSpeed, 0f);
        TweenAlpha.Begin(this.mission_resultsButton.gameObject, 0.5f / this.animSpeed, 0f);
        var step = TweenAlpha.Begin(this.proceedButton.gameObject, 0.5f / this.animSpeed, 0f);
        EventDelegate.Add(step.onFinished, RStep2, true);
    }
    /// <summary>
    /// Deactivates the proceed button, then fades and shrinks the race button back to its 0.1
    /// starting scale.
    /// </summary>
    public void RStep2()
    {
        proceedButton.gameObject.SetActive(false);
        // On Android TV the button's navigation highlight is turned off and cleared before it
        // shrinks.
        if (this.androidTV && this.raceButton != null)
        {
            if (this.raceButton.GetComponent<GameInputNavigation>() != null)
            {
                this.raceButton.GetComponent<GameInputNavigation>().effect.DisableEffect();
                this.raceButton.GetComponent<GameInputNavigation>().effect = null;
            }
        }
        var step = TweenAlpha.Begin(this.raceButton.gameObject, 0.5f / this.animSpeed, 0f);
        TweenScale.Begin(this.raceButton.gameObject, 0.5f / this.animSpeed, new Vector3(0.1f, 0.1f, 0.1f));

        EventDelegate.Add(step.onFinished, RStep3, true);
    }
    public void RStep3()
    {
        TweenAlpha.Begin(this.friendContainerBG.gameObject, 0.5f / this.animSpeed, 0f);
        TweenAlpha.Begin(this.friendDistance.gameObject, 0.5f / this.animSpeed, 0f);
        TweenAlpha.Begin(this.friendDistanceLabel.gameObject, 0.5f / this.animSpeed, 0f);
        TweenAlpha.Begin(this.friendName.gameObject, 0.5f / this.animSpeed, 0f);

        var step = TweenPosition.Begin(this.bottomButtonsBG.gameObject, 0.5f / this.animSpeed, this.bottomButtonsBGOut.transform.localPosition);
        EventDelegate.Add(step.onFinished, RStep4, true);
    }
    /// <summary>
    /// RStep5 is skipped when RefreshGUI hid the friend container; the income fade then leads
    /// straight to RStep6.
    /// </summary>
    public void RStep4()
    {
        TweenAlpha.Begin(this.bestDistance.gameObject, 0.5f / this.animSpeed, 0f);
        TweenAlpha.Begin(this.totalIncome.gameObject, 0.5f / this.animSpeed, 0f);

        if (this.friendContainer.gameObject.activeSelf)
        {
            var step = TweenPosition.Begin(this.friendContainer.gameObject, 0.5f / this.animSpeed, this.friendContainerOut.transform.localPosition);
            EventDelegate.Add(step.onFinished, RStep5, true);
        }
        else
        {
            var step = TweenAlpha.Begin(this.income.gameObject, 0.5f / this.animSpeed, 0f);
            EventDelegate.Add(step.onFinished, RStep6, true);
        }
    }
    /// <summary>
    /// Fades the distance and cash result parts; the income fade drives RStep6.
    /// </summary>
    public void RStep5()
    {
        TweenAlpha.Begin(this.cashContainerBG.gameObject, 0.5f / this.animSpeed, 0f);
        TweenAlpha.Begin(this.distContainerBG.gameObject, 0.5f / this.animSpeed, 0f);
        TweenAlpha.Begin(this.distance.gameObject, 0.5f / this.animSpeed, 0f);
        TweenAlpha.Begin(this.distanceLabel.gameObject, 0.5f / this.animSpeed, 0f);

        var step = TweenAlpha.Begin(this.income.gameObject, 0.5f / this.animSpeed, 0f);
        EventDelegate.Add(step.onFinished, RStep6, true);
    }

    /// <summary>
    /// Slides the advert, cash and distance containers back to their Out anchors.
    /// </summary>
    public void RStep6()
    {
        TweenPosition.Begin(this.advertContainer.gameObject, 0.5f / this.animSpeed, this.advertContainerOut.transform.localPosition);
        TweenPosition.Begin(this.cashContainer.gameObject, 0.5f / this.animSpeed, this.cashContainerOut.transform.localPosition);

        var step = TweenPosition.Begin(this.distContainer.gameObject, 0.5f / this.animSpeed, this.distContainerOut.transform.localPosition);
        EventDelegate.Add(step.onFinished, RStep7, true);
    }

    public void RStep7()
    {
        var step = TweenAlpha.Begin(this.screenshot.gameObject, 0.5f / this.animSpeed, 0f);
        EventDelegate.Add(step.onFinished, RStep8, true);
    }

    /// <summary>
    /// Moves the top and bottom bars out; the bottom tween ends the sequence in RStep9.
    /// </summary>
    public void RStep8()
    {
        TweenPosition.Begin(this.top.gameObject, 0.5f / this.animSpeed, this.topOut.transform.localPosition);

        var step = TweenPosition.Begin(this.bottom.gameObject, 0.5f / this.animSpeed, this.bottomOut.transform.localPosition);
        EventDelegate.Add(step.onFinished, RStep9, true);
    }

    /// <summary>
    /// Runs the queued callbacks, such as a level load, then clears the list and the isAnimating
    /// guard.
    /// </summary>
    public void RStep9()
    {
        if (this.onFinishedAnimation != null)
        {
            EventDelegate.Execute(this.onFinishedAnimation);
            this.onFinishedAnimation = new List<EventDelegate>();
        }
        this.isAnimating = false;
    }

    /// <summary>
    /// First step after the background fade. It sets up the advert button and any automatic bonus,
    /// refreshes the screenshot texture, and slides the top and bottom bars in.
    /// </summary>
    public void Step1()
    {

        this.AdvertInitialize();
        GameUIPanels.GetMainWitget(GameUIPanels.GetPanel(PanelName.Moving_Elements_Panel)).gameObject.SetActive(false);
        screenshot.GetComponent<ScreenShotToFinsh>().Refresh();

        TweenPosition.Begin(this.top.gameObject, 0.5f / this.animSpeed, this.topIn.transform.localPosition);
        TweenPosition step = TweenPosition.Begin(this.bottom.gameObject, 0.5f / this.animSpeed, this.bottomIn.transform.localPosition);
        EventDelegate.Add(step.onFinished, new EventDelegate.Callback(this.Step2), true);

    }

    /// <summary>
    /// Turns on the race button, still at alpha 0 and scale 0.1 outside Android TV, and fades the
    /// screenshot in before Step3.
    /// </summary>
    public void Step2()
    {
        this.raceButton.gameObject.SetActive(true);


        TweenAlpha step = TweenAlpha.Begin(this.screenshot.gameObject, 0.5f / this.animSpeed, 1f);

        EventDelegate.Add(step.onFinished, new EventDelegate.Callback(this.Step3), true);


    }

    /// <summary>
    /// Chooses between the mission-done chain and the plain result slide-in. Both paths reach
    /// Step4.
    /// </summary>
    public void Step3()
    {
        if (this.needMissionDoneGUI)
        {

            // In the mission branch the logo replaces the screenshot, the missions go to their Out
            // anchors and the bottom buttons are hidden. The collider is turned on for the mission
            // panel.
            this.ScreenshotDeactiveAndLogoActive(true);

            mission1_Done.transform.localPosition = mission1Out_Done.transform.localPosition;
            mission2_Done.transform.localPosition = mission2Out_Done.transform.localPosition;
            mission3_Done.transform.localPosition = mission3Out_Done.transform.localPosition;

            bottomButtonsContainer.gameObject.SetActive(false);

            missionDoneContainer.gameObject.SetActive(true);
            missionDoneContainer.alpha = 0f;

            missionDoneContainerCollider.enabled = true;

            MissionDoneAnim1();
        }
        else
        {
            // Without mission results, the advert, cash and distance containers slide in directly;
            // the distance tween drives Step4.
            TweenPosition.Begin(this.advertContainer.gameObject, 0.5f / this.animSpeed, this.advertContainerIn.transform.localPosition);

            TweenPosition.Begin(this.cashContainer.gameObject, 0.5f / this.animSpeed, this.cashContainerIn.transform.localPosition);

            var move_step = TweenPosition.Begin(this.distContainer.gameObject, 0.5f / this.animSpeed, this.distContainerIn.transform.localPosition);
            EventDelegate.Add(move_step.onFinished, Step4, true);
        }
    }

    /// <summary>
    /// Common point after either branch. It clears the skip flag and turns off the mission panel
    /// collider. It then fades in the result backgrounds at 0.8 and the result text at 1.
    /// </summary>
    public void Step4()
    {
        playNextAnimation = false;

        missionDoneContainerCollider.enabled = false;

        TweenAlpha.Begin(this.cashContainerBG.gameObject, 0.5f / this.animSpeed, 0.8f);
        TweenAlpha.Begin(this.distContainerBG.gameObject, 0.5f / this.animSpeed, 0.8f);

        TweenAlpha.Begin(this.distance.gameObject, 0.5f / this.animSpeed, 1f);
        TweenAlpha.Begin(this.distanceLabel.gameObject, 0.5f / this.animSpeed, 1f);

        var alpha_step = TweenAlpha.Begin(this.income.gameObject, 0.5f / this.animSpeed, 1f);
        EventDelegate.Add(alpha_step.onFinished, Step5, true);
    }

    /// <summary>
    /// Shows best and total. It then slides in the friend container when it is active (Step6 next),
    /// or goes straight to the bottom button background (Step7 next).
    /// </summary>
    public void Step5()
    {
        TweenAlpha.Begin(this.bestDistance.gameObject, 0.5f / this.animSpeed, 1f);
        TweenAlpha.Begin(this.totalIncome.gameObject, 0.5f / this.animSpeed, 1f);

        if (this.friendContainer.gameObject.activeSelf)
        {
            var step = TweenPosition.Begin(this.friendContainer.gameObject, 0.5f / this.animSpeed, this.friendContainerIn.transform.localPosition);
            EventDelegate.Add(step.onFinished, Step6, true);
        }
        else
        {
            var step = TweenPosition.Begin(this.bottomButtonsBG.gameObject, 0.5f / this.animSpeed, this.bottomButtonsBGIn.transform.localPosition);
            EventDelegate.Add(step.onFinished, Step7, true);
        }
    }

    /// <summary>
    /// Fades in the friend details, then slides in the bottom button background before Step7.
    /// </summary>
    public void Step6()
    {
        TweenAlpha.Begin(this.friendContainerBG.gameObject, 0.5f / this.animSpeed, 0.8f);
        TweenAlpha.Begin(this.friendDistance.gameObject, 0.5f / this.animSpeed, 1f);
        TweenAlpha.Begin(this.friendDistanceLabel.gameObject, 0.5f / this.animSpeed, 1f);
        TweenAlpha.Begin(this.friendName.gameObject, 0.5f / this.animSpeed, 1f);

        var step = TweenPosition.Begin(this.bottomButtonsBG.gameObject, 0.5f / this.animSpeed, this.bottomButtonsBGIn.transform.localPosition);
        EventDelegate.Add(step.onFinished, Step7, true);
    }

    /// <summary>
    /// Fades the race button in and scales it from its starting size to 1.
    /// </summary>
    public void Step7()
    {
        TweenAlpha.Begin(this.raceButton.gameObject, 0.5f / this.animSpeed, 1f);

        var step = TweenScale.Begin(this.raceButton.gameObject, 0.5f / this.animSpeed, new Vector3(1f, 1f, 1f));
        EventDelegate.Add(step.onFinished, Step8, true);
    }

    /// <summary>
    /// Fades in the four bottom buttons while they are still at their Out anchors; Step9 slides
    /// them in.
    /// </summary>
    public void Step8()
    {
        TweenAlpha.Begin(this.ourGamesButton.gameObject, 0.5f / this.animSpeed, 1f);
        TweenAlpha.Begin(this.gamecenterButton.gameObject, 0.5f / this.animSpeed, 1f);
        TweenAlpha.Begin(this.mission_resultsButton.gameObject, 0.5f / this.animSpeed, 1f);

        var step = TweenAlpha.Begin(this.proceedButton.gameObject, 0.5f / this.animSpeed, 1f);
        EventDelegate.Add(step.onFinished, Step9, true);
    }

    /// <summary>
    /// Slides the four bottom buttons to their In anchors; the proceed button's tween drives
    /// Step10.
    /// </summary>
    public void Step9()
    {
        TweenPosition.Begin(this.ourGamesButton.gameObject, 0.5f / this.animSpeed, this.ourGamesButtonIn.transform.localPosition);
        TweenPosition.Begin(this.gamecenterButton.gameObject, 0.5f / this.animSpeed, this.gamecenterButtonIn.transform.localPosition);
        TweenPosition.Begin(this.mission_resultsButton.gameObject, 0.5f / this.animSpeed, this.mission_resultsButtonIn.transform.localPosition);

        var step = TweenPosition.Begin(this.proceedButton.gameObject, 0.5f / this.animSpeed, this.proceedButtonIn.transform.localPosition);
        EventDelegate.Add(step.onFinished, Step10, true);
    }

    /// <summary>
    /// Final step of the in sequence. It starts the confetti, runs and clears queued callbacks,
    /// releases the isAnimating guard, and forces the main widget and buttons to full alpha. It
    /// then hides the mission panel and fades the screenshot back in.
    /// </summary>
    public void Step10()
    {
        this.recordAnimation.gameObject.SetActive(true);
        this.recordAnimation.PlayConfettiFx();
        if (this.onFinishedAnimation != null)
        {
            EventDelegate.Execute(this.onFinishedAnimation);
            this.onFinishedAnimation = new List<EventDelegate>();
        }
        this.isAnimating = false;

        SetAlphaWithButtons(1f);

        this.missionDoneContainer.gameObject.SetActive(false);

        ScreenshotDeactiveAndLogoActive(false, true);

        if (!Profile.Instance.data.PermanentBoost)
        {
            // Without PermanentBoost, a saved counter decides interstitials. It starts at -2, so
            // the ad plays on the fifth finished screen. After that the counter resets to 0, and
            // the ad plays on every third screen.
            int interstitialCount = UnityEngine.PlayerPrefs.GetInt("interstitial", -2);
            if (interstitialCount >= 2)
            {
                UnityEngine.PlayerPrefs.SetInt("interstitial", 0);
                AdvertManager.Instance.LaunchInterstitial();
            }
            else
            {
                UnityEngine.PlayerPrefs.SetInt("interstitial", interstitialCount + 1);
            }
            UnityEngine.PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Fades the results out over 0.8 s and shows the logo; ClickMissionsBack reverses both.
    /// </summary>
    public void ClickMissions()
    {
        ScreenshotDeactiveAndLogoActive(true, true);

        SoundManager.PlayGuiGoOutSound(1);

        TweenAlpha.Begin(resultsContainer.gameObject, 0.8f, 0);
    }

    public void ClickMissionsBack()
    {
        ScreenshotDeactiveAndLogoActive(false, true);

        SoundManager.PlayGuiComeInSound(1);

        TweenAlpha.Begin(resultsContainer.gameObject, 0.8f, 1);
    }

    /// <summary>
    /// Asks the running mission-done chain to skip ahead. The next step that starts sees the flag
    /// and jumps to MissionDoneAnim_OutAnim.
    /// </summary>
    public void PlayNextAnimation()
    {
        playNextAnimation = true;
    }

    /// <summary>
    /// For a mission with progress of 1 or more, pulses its widget to 1.1 scale and back, round
    /// times. Each pulse takes 2 × 0.35 = 0.7 s, so three rounds take 2.1 s. The last round calls
    /// callback; lower progress calls callback at once.
    /// </summary>
    private void TweenScaleAnimation(float Progress, GameObject gameObject, EventDelegate.Callback callback, int round = tweenScaleAnimationRound, bool firstRun = true)
    {
        if (Progress >= 1)
        {
            // Only the first round starts the level-up animation. Its duration, 2 × 0.35 × 3 = 2.1
            // s, covers all three default pulses.
            if (firstRun)
                MissionDoneContainerLevelUpAnimation.Instance.LevelUp(2 * missionXDoneAnim2Speed * tweenScaleAnimationRound, 1);
            var step = TweenScale.Begin(gameObject, missionXDoneAnim2Speed, new Vector3(1.1f, 1.1f, 1.1f));
            EventDelegate.Add(step.onFinished, () =>
            {
                var step2 = TweenScale.Begin(gameObject, missionXDoneAnim2Speed, new Vector3(1f, 1f, 1f));
                EventDelegate.Add(step2.onFinished, () =>
                {
                    // round counts down inside the closure. With 3 it recurses twice with firstRun
                    // false, then calls callback after the third pulse.
                    if (--round < 1)
                        callback();
                    else
                        TweenScaleAnimation(Progress, gameObject, callback, round, false);
                }, true);
            }, true);
        }
        else
            callback();
    }

    /// <summary>
    /// Anim1 speed is the slide time for a mission moving in; Anim2 speed is one half-pulse and the
    /// slide-out time of a completed mission.
    /// </summary>
    float missionXDoneAnim1Speed = 0.3f;
    float missionXDoneAnim2Speed = 0.35f;

    /// <summary>
    /// Starts the mission-done chain by fading the container in from 0 over 0.1 s. The level header
    /// stays hidden until MissionDone1Anim1.
    /// </summary>
    private void MissionDoneAnim1()
    {
        // The next step is fixed when this step starts. A skip requested during the tween takes
        // effect at the following step.
        EventDelegate.Callback nextCallback = playNextAnimation ? MissionDoneAnim_OutAnim : new EventDelegate.Callback(MissionDone1Anim1);
        levelHeader_Done.alpha = 0f;
        missionDoneContainer.alpha = 0;


        TweenAlpha tween = TweenAlpha.Begin(missionDoneContainer.gameObject, 0.5f / this.animSpeed, 1f);
        EventDelegate.Add(tween.onFinished, nextCallback, true);
    }
    /// <summary>
    /// Fades the level header in and slides mission 1 in; its pulse follows in MissionDone1Anim2.
    /// </summary>
    private void MissionDone1Anim1()
    {
        SoundManager.PlayGuiComeInSound(2);
        EventDelegate.Callback nextCallback = playNextAnimation ? MissionDoneAnim_OutAnim : new EventDelegate.Callback(MissionDone1Anim2);

        TweenAlpha.Begin(levelHeader_Done.gameObject, missionXDoneAnim1Speed, 1f);
        TweenPosition tween = TweenPosition.Begin(mission1_Done.gameObject, missionXDoneAnim1Speed, mission1In_Done.transform.localPosition);

        EventDelegate.Add(tween.onFinished, nextCallback, true);
    }
    /// <summary>
    /// Pulses mission 1 when it is complete, then moves on to mission 2.
    /// </summary>
    private void MissionDone1Anim2()
    {
        EventDelegate.Callback nextCallback = playNextAnimation ? MissionDoneAnim_OutAnim : new EventDelegate.Callback(MissionDone2Anim1);

        TweenScaleAnimation(MissionContainer.currentMissions[0].Progress(), mission1_Done.gameObject, nextCallback);
    }

    /// <summary>
    /// Slides mission 2 in from its Out anchor.
    /// </summary>
    private void MissionDone2Anim1()
    {
        SoundManager.PlayGuiComeInSound(2);
        EventDelegate.Callback nextCallback = playNextAnimation ? MissionDoneAnim_OutAnim : new EventDelegate.Callback(MissionDone2Anim2);

        TweenPosition tween = TweenPosition.Begin(mission2_Done.gameObject, missionXDoneAnim1Speed, mission2In_Done.transform.localPosition);
        EventDelegate.Add(tween.onFinished, nextCallback, true);
    }

    /// <summary>
    /// Pulses mission 2 when it is complete, then moves on to mission 3.
    /// </summary>
    private void MissionDone2Anim2()
    {
        EventDelegate.Callback nextCallback = playNextAnimation ? MissionDoneAnim_OutAnim : new EventDelegate.Callback(MissionDone3Anim1);

        TweenScaleAnimation(MissionContainer.currentMissions[1].Progress(), mission2_Done.gameObject, nextCallback);
    }

    /// <summary>
    /// Slides mission 3 in from its Out anchor.
    /// </summary>
    private void MissionDone3Anim1()
    {
        SoundManager.PlayGuiComeInSound(2);
        EventDelegate.Callback nextCallback = playNextAnimation ? MissionDoneAnim_OutAnim : new EventDelegate.Callback(MissionDone3Anim2);

        TweenPosition tween = TweenPosition.Begin(mission3_Done.gameObject, missionXDoneAnim1Speed, mission3In_Done.transform.localPosition);
        EventDelegate.Add(tween.onFinished, nextCallback, true);
    }

    /// <summary>
    /// Pulses mission 3 when it is complete, then moves to sending completed missions out.
    /// </summary>
    private void MissionDone3Anim2()
    {
        EventDelegate.Callback nextCallback = playNextAnimation ? MissionDoneAnim_OutAnim : new EventDelegate.Callback(MissionDoneAnim_Step3);

        TweenScaleAnimation(MissionContainer.currentMissions[2].Progress(), mission3_Done.gameObject, nextCallback);
    }

    /// <summary>
    /// Marks which missions slid out in MissionDoneAnim_Step3, so MissionDoneAnim_Step4 brings
    /// those slots back in with new content.
    /// </summary>
    bool[] needBackmove = new bool[3];

    void FinishMoveMission()
    {
        movingMissions--;
    }

    /// <summary>
    /// Slides each completed mission to its second Out anchor. The next step runs once, when the
    /// first of these tweens finishes, because step4 is shared by the closures.
    /// </summary>
    private void MissionDoneAnim_Step3()
    {
        bool step4 = false;
        EventDelegate.Callback nextCallback = playNextAnimation ? MissionDoneAnim_OutAnim : new EventDelegate.Callback(MissionDoneAnim_Step4);

        SoundManager.PlayGuiGoOutSound(2);

        if (MissionContainer.currentMissions[0].Progress() >= 1)
        {
            needBackmove[0] = true;
            var tween = TweenPosition.Begin(mission1_Done.gameObject, missionXDoneAnim2Speed, mission1Out2_Done.transform.localPosition);
            movingMissions++;
            // step4 is set after nextCallback, so later tweens that finish see it true and only
            // decrement movingMissions.
            EventDelegate.Add(tween.onFinished, () => { FinishMoveMission(); if (!step4) nextCallback(); step4 = true; }, true);
        }
        if (MissionContainer.currentMissions[1].Progress() >= 1)
        {
            needBackmove[1] = true;
            var tween = TweenPosition.Begin(mission2_Done.gameObject, missionXDoneAnim2Speed, mission2Out2_Done.transform.localPosition);
            movingMissions++;
            EventDelegate.Add(tween.onFinished, () => { FinishMoveMission(); if (!step4) nextCallback(); step4 = true; }, true);
        }
        if (MissionContainer.currentMissions[2].Progress() >= 1)
        {
            needBackmove[2] = true;
            var tween = TweenPosition.Begin(mission3_Done.gameObject, missionXDoneAnim2Speed, mission3Out2_Done.transform.localPosition);
            movingMissions++;
            EventDelegate.Add(tween.onFinished, () => { FinishMoveMission(); if (!step4) nextCallback(); step4 = true; }, true);
        }
    }

    /// <summary>
    /// Replaces completed missions with UpdateMissions(true) and redraws the panel with
    /// SetMissionDoneGUI. Each cleared slot then jumps to its first Out anchor and slides in over
    /// 0.9 s.
    /// </summary>
    private void MissionDoneAnim_Step4()
    {
        EventDelegate.Callback nextCallback = playNextAnimation ? MissionDoneAnim_OutAnim : new EventDelegate.Callback(MissionDoneAnim_LevelAnimAfterUpdate);

        MissionContainer.UpdateMissions(true);
        SetMissionDoneGUI();

        TweenPosition tween = null;

        SoundManager.PlayGuiComeInSound(2);

        // When several slots move, tween ends up as the last one started. All have the same
        // duration, so its finish stands for all of them.
        if (needBackmove[0])
        {
            mission1_Done.transform.localPosition = mission1Out_Done.transform.localPosition;
            tween = TweenPosition.Begin(mission1_Done.gameObject, 4.5f / this.animSpeed, mission1In_Done.transform.localPosition);
        }
        if (needBackmove[1])
        {
            mission2_Done.transform.localPosition = mission2Out_Done.transform.localPosition;
            tween = TweenPosition.Begin(mission2_Done.gameObject, 4.5f / this.animSpeed, mission2In_Done.transform.localPosition);
        }
        if (needBackmove[2])
        {
            mission3_Done.transform.localPosition = mission3Out_Done.transform.localPosition;
            tween = TweenPosition.Begin(mission3_Done.gameObject, 4.5f / this.animSpeed, mission3In_Done.transform.localPosition);
        }

        // When no slot moved, no tween exists and the chain continues at once.
        if (tween)
            EventDelegate.Add(tween.onFinished, nextCallback, true);
        else
            nextCallback();
    }

    /// <summary>
    /// Plays the come-in sound, then leaves the mission chain through MissionDoneAnim_OutAnim.
    /// </summary>
    private void MissionDoneAnim_LevelAnimAfterUpdate()
    {
        SoundManager.PlayGuiComeInSound(2);

        MissionDoneAnim_OutAnim();
    }

    /// <summary>
    /// Exit of the mission chain, reached normally or by a skip. It clears the skip flag and the
    /// collider before the fade-out.
    /// </summary>
    private void MissionDoneAnim_OutAnim()
    {
        playNextAnimation = false;

        missionDoneContainerCollider.enabled = false;

        MissionDoneAnim_LastStep();
    }

    /// <summary>
    /// Waits 2 s, fades the mission container out over 0.2 s and hides it. It then brings back the
    /// bottom buttons and slides the result containers in, rejoining the normal path at Step4.
    /// </summary>
    private void MissionDoneAnim_LastStep()
    {
        TweenAlpha tween = TweenAlpha.Begin(missionDoneContainer.gameObject, 1f / this.animSpeed, 0f);
        tween.delay = 2f;
        EventDelegate.Add(tween.onFinished, () =>
        {
            missionDoneContainer.gameObject.SetActive(false);

            bottomButtonsContainer.gameObject.SetActive(true);

            TweenPosition.Begin(this.cashContainer.gameObject, 0.5f / this.animSpeed, this.cashContainerIn.transform.localPosition);
            TweenPosition.Begin(this.advertContainer.gameObject, 0.5f / this.animSpeed, this.advertContainerIn.transform.localPosition);

            var move_step = TweenPosition.Begin(this.distContainer.gameObject, 0.5f / this.animSpeed, this.distContainerIn.transform.localPosition);
            EventDelegate.Add(move_step.onFinished,Step4, true);
        }, true);
    }

    /// <summary>
    /// Replays a ComeIn deferred until layout was ready. It also treats the platform's back input
    /// as a proceed tap while the menu is active.
    /// </summary>
    private void Update()
    {
        // nextAction is cleared after the replay. A ComeIn that still finds isAnimating set is
        // then dropped rather than retried.
        if (this.nextAction != myActions.None && this.isDimensionChanged)
        {
            if (this.nextAction == myActions.ComeIn)
                this.ComeIn();
            this.nextAction = myActions.None;
        }
        // Android TV reads the Back button from GameInputController; other platforms use Escape.
        // Both are ignored while activeMenu is false.
        if (((this.androidTV && GameInputController.Instance.InputActive(GameInputController.ButtunType.Back, 0)) || (!this.androidTV && Input.GetKeyDown(KeyCode.Escape))) && this.activeMenu)
        {
            this.tapTapToProceed();
        }
    }
}
