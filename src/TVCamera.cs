/*
 * Plays random camera animations for intro, outro and results, and hands control back to the chase
 * camera when a shot ends. StartCinematicCamera picks a random clip from the matching list,
 * enables the animator and disables the CarCamera on the same object. TVCameraEvent forwards Begin
 * and EndCamera calls to BeginCinematicCamera and EndCinematicCamera, and the second disables the
 * animator. Once the animator is disabled, LateUpdate acts on game state. In intro it enables
 * CarCamera, turns this component off and switches the game to ingame. In outro it calls the
 * result handler on each frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TVCamera : MonoBehaviour
{
    public static float TIME = 10;

    public Animator animator;
    public ParticleSystem speedParticles;

    private static TVCamera instance;
    /// <summary>
    /// The getter searches the scene only when nothing is stored, and each Awake overwrites the
    /// stored value.
    /// </summary>
    public static TVCamera Instance
    {
        get
        {
           if (instance == null)
            instance = FindObjectOfType<TVCamera>();
            
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    private CarControl_Player target_control;
    private Transform target;
    private Transform ActionCamera;
    private Camera cameraCache;
    private CarCamera carCam;

    public List<AnimationClip> intro_animations = new List<AnimationClip>();
    public List<AnimationClip> outro_animations = new List<AnimationClip>();
    public List<AnimationClip> results_animations = new List<AnimationClip>();
    
    void Awake()
    {
        instance = this;
    }

	void Start()
	{
        cameraCache = GetComponent<Camera>();
		target_control = FindObjectOfType<CarControl_Player>();
        target = target_control.transform;
        // The intro starts before carCam and ActionCamera are set, which is why
        // StartCinematicCamera looks up Actioncamera itself when it is null.
        StartCinematicCamera(TVCameraType.intro);
        carCam = GetComponent<CarCamera>();
        cameraCache.fieldOfView = carCam.settings.FOV;
        ActionCamera = GameObject.Find("Actioncamera").transform;

        if (!ReferenceEquals(speedParticles, null))
            speedParticles.gameObject.SetActive(false);
	}

    public void StartCinematicCamera(TVCameraType type)
    {
        if (!ReferenceEquals(speedParticles, null))
            speedParticles.gameObject.SetActive(false);

        string current_anim_name = null;
        switch (type)
        {
            case TVCameraType.intro:
                // Random.Range with int bounds excludes the maximum, so any clip can be picked,
                // and each list needs at least one clip.
                current_anim_name = intro_animations[UnityEngine.Random.Range(0, intro_animations.Count)].name;
				break;
            case TVCameraType.outro:
                current_anim_name = outro_animations[UnityEngine.Random.Range(0, outro_animations.Count)].name;
				break;
            case TVCameraType.results:
                current_anim_name = results_animations[UnityEngine.Random.Range(0, results_animations.Count)].name;
				break;
        }

        animator.enabled = true;
        animator.Play(current_anim_name);
        if (ActionCamera == null)
            ActionCamera = GameObject.Find("Actioncamera").transform;

        // The chase camera stays off while the animator drives the shot; the intro branch of
        // LateUpdate turns it back on.
        GetComponent<CarCamera>().enabled = false;
        this.enabled = true;  
    }

    public void BeginCinematicCamera()
    {
        cameraCache.transform.localPosition = Vector3.zero;
        cameraCache.transform.localRotation = Quaternion.Euler(0, 0, 0);
    }

    public void EndCinematicCamera()
    {
        animator.enabled = false;
    }

	public void LateUpdate()
	{
        // ActionCamera follows the player car on every frame, even while a clip plays.
        ActionCamera.position = target.position;

        if (!animator.enabled)
		{
			switch (GameMode.Instance.state)
			{
                case GameMode.eState.outro:
			        GameMode.Instance.thingsToDoWhenResultComes();
			        break;
                case GameMode.eState.intro:
                    CarCamera cc = GetComponent<CarCamera>();
                    // The shot's final world pose is copied into local coordinates before the
                    // ActionCamera and animator transforms are reset.
                    cameraCache.transform.localPosition = cameraCache.transform.position;
                    cameraCache.transform.localRotation = cameraCache.transform.rotation;
                    ActionCamera.localPosition = Vector3.zero;
                    animator.transform.position = Vector3.zero;
                    animator.transform.rotation = Quaternion.Euler(0, 0, 0);
                    cc.enabled = true;
                    // Disabling this component stops LateUpdate, so the switch to ingame below
                    // runs once.
                    this.enabled = false;
                    if (!ReferenceEquals(speedParticles, null))
                        speedParticles.gameObject.SetActive(true);
                    GameMode.Instance.ChangeState(GameMode.eState.ingame);
					break;
			}
		}
	}

    public void Transport(Vector3 shift)
    {
        if (this.enabled)
        {
            // Only while a cinematic is active, a world shift resets the camera's local offset to
            // zero.
            cameraCache.transform.localPosition = Vector3.zero;
        }
    }
}
