/*
 * Boots the game scene. Awake picks a quality level and instantiates every manager prefab listed
 * in GameComponents as a child of this object. Start registers an ad provider and schedules a
 * rewarded-video load. Prefabs come from the components field, falling back to a GameComponents on
 * the same object when that field is unset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Per-platform ad service identifiers; SetupAds reads only the Android app id and security
    /// token.
    /// </summary>
    public static string UnityAdsIos = "YOUR_UNITY_ADS_IOS_GAME_ID";
    public static string UnityAdsAndroid = "YOUR_UNITY_ADS_ANDROID_GAME_ID";

    public static string RevardVideoPlace = "rewardedVideoZone";

    public static string AdColonyIos = "YOUR_ADCOLONY_IOS_APP_ID";
    public static string AdColonyZoneIdIos = "YOUR_ADCOLONY_IOS_ZONE_ID";

    public static string AdColonyAndroid = "YOUR_ADCOLONY_ANDROID_APP_ID";
    public static string AdColonyZoneIdAndroid = "YOUR_ADCOLONY_ANDROID_ZONE_ID";

    public static string FyberAppIdAndroid = "YOUR_FYBER_ANDROID_APP_ID";
    public static string FyberSecurityTokenAndroid = "YOUR_FYBER_ANDROID_SECURITY_TOKEN";

    public static string FyberAppIdIos = "YOUR_FYBER_IOS_APP_ID";
    public static string FyberSecurityTokenIos = "YOUR_FYBER_IOS_SECURITY_TOKEN";

    public GameComponents components;

    private void Awake()
    {
        // Must be resolved before LoadPrefabs, which reads every prefab field from it.
        if(components == null)
        {
            components = GetComponent<GameComponents>();
        }
        SetQuality();
        LoadPrefabs();

        
        
    }

    void Start()
    {
        SetupAds();



    }

    private void SetupAds()
    {
        // The cast throws if AddAdprovider returns an object of another type.
        FyberAdProvider provider = (FyberAdProvider)AdvertManager.Instance.AddAdprovider(typeof(FyberAdProvider));

        provider.appId = FyberAppIdAndroid;
        provider.securityToken = FyberSecurityTokenAndroid;
        provider.userId = null;


        provider.Initialize();


        // WaitForSeconds uses scaled time, so this wait stretches while Time.timeScale is 0.
        StartCoroutine(LoadRewardVideoAfter(5f));
    }

    IEnumerator LoadRewardVideoAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        AdvertManager.Instance.LoadRewardVideo("reward_video");

    }


    private void SetQuality()
    {
        // Runs before any prefab is created, so every object instantiated below starts under the
        // chosen level.
        int calculatedQuality = QualityManager.CalculateQualityLevel();
        QualityManager.SetQuality(calculatedQuality);
    }
    private void LoadPrefabs()
    {
        // Each prefab is cloned at the origin with this object's rotation and parented here.
        // Instantiate runs an active clone's Awake before returning, so objects made earlier
        // already exist when later ones wake.
        CarClasses carClasses = (CarClasses)Instantiate(components.carClassesPrefab, Vector3.zero, gameObject.transform.rotation);
        carClasses.transform.parent = gameObject.transform;
        carClasses.name = "CarClasses";

        Missions missions = (Missions)Instantiate(components.missionsPrefabs, Vector3.zero, gameObject.transform.rotation);
        missions.transform.parent = gameObject.transform;
        missions.name = "Missions";

        Profile profile = (Profile)Instantiate(components.playerProfilePrefab, Vector3.zero, gameObject.transform.rotation);
        profile.transform.parent = gameObject.transform;
        profile.name = "PlayerProfile";

        GameObject lightRotator = (GameObject)Instantiate(components.lightRotatorPrefab, Vector3.zero, gameObject.transform.rotation);
        lightRotator.transform.parent = gameObject.transform;
        lightRotator.name = "LightRotator";

        GameMode gameLogic = (GameMode)Instantiate(components.gameLogicPrefab, Vector3.zero, gameObject.transform.rotation);
        gameLogic.transform.parent = gameObject.transform;
        gameLogic.name = "GameLogic";

        // Tablets get the landscape UI root and other devices the default one; both are moved to x
        // = -200 and given the same name.
        if (PlatformChecker.PlatformType == PlatformTypes.TABLET)
        {
            GuiRootPanelLoader uiRoot = (GuiRootPanelLoader)Instantiate(components.landscapeUiRoot3D, Vector3.zero, gameObject.transform.rotation);
            uiRoot.transform.parent = gameObject.transform;
            uiRoot.transform.position = new Vector3(-200, 0, 0);
            uiRoot.name = "UI Root(3D)";
        }
        else
        {
            GuiRootPanelLoader uiRoot = (GuiRootPanelLoader)Instantiate(components.uiRoot3D, Vector3.zero, gameObject.transform.rotation);
            uiRoot.transform.parent = gameObject.transform;
            uiRoot.transform.position = new Vector3(-200, 0, 0);
            uiRoot.name = "UI Root(3D)";
        }


        SoundManager soundManager = (SoundManager)Instantiate(components.soundManagerPrefab, Vector3.zero, gameObject.transform.rotation);
        soundManager.transform.parent = gameObject.transform;
        soundManager.name = "SoundManager";

        // Unlike the others, these two are not renamed, so they keep Unity's clone names.
        ThemeSwitcher tsw = (ThemeSwitcher)Instantiate(components.textureSwitcherPrefab, Vector3.zero, gameObject.transform.rotation);
        tsw.transform.parent = gameObject.transform;
        DailyEventController dec = (DailyEventController)Instantiate(components.dailyEventControllerPrefab, Vector3.zero, gameObject.transform.rotation);
        dec.transform.parent = gameObject.transform;

        Logger.Log("Game Controller sikeresen betöltötte a prefabokat.");

    }
}
