/*
 * Holds the prefab references that GameController instantiates, set in the inspector, and exposes
 * a static Instance. The getter searches the scene when nothing is registered. Awake registers
 * only the first copy, and the setter can replace it.
 */
using UnityEngine;

public class GameComponents : MonoBehaviour
{
    public Missions missionsPrefabs;
    public GameMode gameLogicPrefab;
    public GameObject actionCameraPrefab;
    public CarClasses carClassesPrefab;
    public Profile playerProfilePrefab;
    public SoundManager soundManagerPrefab;
    public GuiRootPanelLoader uiRoot3D;
    public GuiRootPanelLoader landscapeUiRoot3D;
    public GameObject lightRotatorPrefab;
    public ThemeSwitcher textureSwitcherPrefab;
    public DailyEventController dailyEventControllerPrefab;
    public RoadGenerator roadGenerator;
    public CarSound carSoundPlayerPrefab;
    public CarSound carSoundAIPrefab;

    private static GameComponents instance;

    public static GameComponents Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameComponents>();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    void Awake()
    {
        // A later copy leaves the registered instance in place.
        if (instance == null)
        {
            instance = this;
        }
    }

}
