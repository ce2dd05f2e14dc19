/*
 * Extends key navigation so that only UI buttons near the visible screen take part, and the
 * selected button shows a particle highlight. Visibility is checked on enable and again every half
 * second of unscaled time, and the button joins or leaves the shared navigation list to match.
 * SetSelectedThis removes the selection from the previous navigable button, takes
 * UICamera.selectedObject and creates or enables the effect. Update keeps the selection and the
 * effect in step. While time is slowed, the effect is advanced by hand on an unscaled timer.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameInputNavigation : UIKeyNavigation
{
	public bool effectHorizontalFlip;
	public bool effectVerticalFlip;

	[Range(1, 30)]
	public int buttonEffectType = 1;
	public ButtonSelectedEffect.SelectedEffectType effectType = ButtonSelectedEffect.SelectedEffectType.MainMenu_Mission;

	/// <summary>
	/// The auto hide particle effect.
	/// </summary>
	public bool autoHideParticleEffect;

	/// <summary>
	/// Deselected buttons are appended here and not removed by this class; each Awake replaces the
	/// list with a new empty one.
	/// </summary>
	public static LinkedList<GameInputNavigation> oldSelectedItems;
	
	/// <summary>
	/// Holds the last button that SetSelectedThis selected; it is not cleared on deselection.
	/// </summary>
	public static GameInputNavigation selectedObjectNavigation;

	bool isSelected;
	float timer;
	
	[HideInInspector]
	public ButtonSelectedEffect effect;

	Camera mainCamera = null;
	
	UIWidget widgetComponent = null;
	
	/// <summary>
	/// Holds the unscaled time of the next visibility check.
	/// </summary>
	float screenCheckTimer = 0f;
	float time = 0f;
	
	/// <summary>
	/// Screen size is read once in Awake and feeds the on-screen tolerances.
	/// </summary>
	int screenWidth = 0;
	int screenHeight = 0;
	
	[HideInInspector]
	public bool addedList;

	/// <summary>
	/// Set while timeScale is below 1; in that mode the effect is stepped by hand every
	/// simulateEffectSpeed seconds.
	/// </summary>
	bool simulateEffect;

	float simulateEffectTimer;

	float simulateEffectSpeed = 0.1f;
	
	void Awake()
	{
		oldSelectedItems = new LinkedList<GameInputNavigation>();
		// A UICamera must exist in the scene, or this line throws.
		mainCamera = FindObjectOfType<UICamera>().GetComponent<Camera>();

		widgetComponent = GetComponent<UIWidget>();
		if (widgetComponent == null)
		{
			widgetComponent = GetComponentInParent<UIWidget>();
		}
		
		screenCheckTimer = Time.unscaledTime;
		screenWidth = Screen.width;
		screenHeight = Screen.height;
	}
	
	/// <summary>
	/// The list of navigable buttons.
	/// </summary>
	/// <value>The button list.</value>
	public static BetterList<UIKeyNavigation> buttonList
	{
		get
		{
			return list;
		}
	}
	
	protected override void OnEnable()
	{
		AddThisInList();
		if (startsSelected) 
		{
			if (IsVisible()) 
			{
				SetSelectedThis();
			}
		}
		
		onClick = gameObject;
	}

	protected override void OnDisable()
	{
		RemoveThisInList();
	}

	void Update()
	{
		if (isSelected)
		{
			// Takes the selection back if another object took UICamera.selectedObject while this
			// button is marked selected.
			if (UICamera.selectedObject != gameObject)
			{
				SetSelectedThis();
			}
			if (effect != null && !effect.enableEffect)
			{
				effect.EnableEffect(true);
			}
		}
		else if(effect != null && effect.enableEffect)
		{
			effect.DisableEffect();
		}

		// Assigns and compares in one step; unscaled time keeps these checks running when
		// timeScale is 0.
		if (screenCheckTimer < (time = Time.unscaledTime))
		{
			screenCheckTimer = time + 0.5f;
			
			if (addedList && !IsVisible())
			{
				RemoveThisInList();
			}
			else if (!addedList && IsVisible())
			{
				AddThisInList();
				if (startsSelected)
				{
					SetSelectedThis();
				}
			}
		}

		// Simulation starts below timeScale 1 and stops only above 0.9, so values in between keep
		// the current mode.
		if (!simulateEffect && effect != null && Time.timeScale < 1f)
		{
			simulateEffectTimer = Time.unscaledTime + simulateEffectSpeed;
			simulateEffect = true;
		}
		else if (simulateEffect && Time.timeScale > 0.9f)
		{
			simulateEffect = false;
		}
		if (simulateEffect) {
			if (simulateEffectTimer < (time = Time.unscaledTime))
			{
				simulateEffectTimer = time + simulateEffectSpeed;
				// Each tick advances the effect by 0.2 on a 0.1 second interval.
				effect.SimulateEffect(0.2f);
			}
		}
	}
	
	void RemoveThisInList()
	{
		if (effect != null)
		{
			effect.DisableEffect();
		}
		// Removal from the navigation list goes through the base OnDisable, so losing visibility
		// drops the button just as disabling does.
		base.OnDisable();
		addedList = false;
		
		// Clears the global selection only when this button held it.
		if (isSelected) {
			UICamera.selectedObject = null;
		}
	}
	
	void AddThisInList()
	{
		list.Add(this);
		addedList = true;
	}
	
	bool InScreenWithXAxis()
	{
		Vector3 screenPos = mainCamera.WorldToScreenPoint(widgetComponent.transform.position);
		
		// The margin shrinks as the screen widens: a widget 225 wide on a 1123 wide screen gets
		// 225 / 4.5 = 50 pixels, and on a 2246 wide screen 25.
		int error = (int)(widgetComponent.width / (4.5f * (screenWidth / 1123f)));
		return (screenWidth + error > screenPos.x && screenPos.x > 0 - error);
	}
	
	bool InScreenWithYAxis()
	{
		Vector3 screenPos = mainCamera.WorldToScreenPoint(widgetComponent.transform.position);

		// Same test on y: height 100 on a 702 high screen gives 100 / 5 = 20 pixels.
		int error = (int)(widgetComponent.height / (5f * (screenHeight / 702f)));
		return (screenHeight + error > screenPos.y && screenPos.y > 0 - error);
	}
	
	void OnSelected()
	{
		// An effect that existed while time was slowed is destroyed here and built again.
		if (simulateEffect && effect != null)
		{
			Destroy(effect.gameObject);
			effect = null;
		}

		if (effect == null)
		{
			effect = ButtonSelectedEffectController.CreateButtonSelectedEffect(gameObject, buttonEffectType, effect, effectHorizontalFlip, effectVerticalFlip, false);
		}
		effect.EnableEffect(false);

		isSelected = true;
	}
	
	void OnRemoveSelection()
	{
		isSelected = false;
		if (effect != null)
		{
			effect.DisableEffect();
		}

		oldSelectedItems.AddLast(this);
	}
	
	/// <summary>
	/// Without a camera or widget the button counts as visible; otherwise its position must fall
	/// within both margins and its alpha must exceed 0.1.
	/// </summary>
	public bool IsVisible()
	{
		if (mainCamera == null || widgetComponent == null)
		{
			return true;
		}

		return (InScreenWithXAxis() && InScreenWithYAxis() && widgetComponent.alpha > 0.1f);
	}
	
	/// <summary>
	/// Each Get*Button returns null when there is no neighbour or the neighbour lacks
	/// GameInputNavigation.
	/// </summary>
	public GameInputNavigation GetLeftButton()
	{
		GameObject left = GetLeft();
		if (left != null)
		{
			return left.GetComponent<GameInputNavigation>();
		}
		return null;
	}
	
	public GameInputNavigation GetRightButton()
	{
		GameObject right = GetRight();
		if (right != null)
		{
			return right.GetComponent<GameInputNavigation>();
		}
		return null;
	}
	
	public GameInputNavigation GetUpButton()
	{
		GameObject up = GetUp();
		if (up != null)
		{
			return up.GetComponent<GameInputNavigation>();
		}
		return null;
	}
	
	public GameInputNavigation GetDownButton()
	{
		GameObject down = GetDown();
		if (down != null)
		{
			return down.GetComponent<GameInputNavigation>();
		}
		return null;
	}
	
	public void Click()
	{
		if (effect != null && autoHideParticleEffect)
		{
			effect.DisableEffect();
		}
		
		// Sends a press, its release, then a click, the same order a pointer would produce.
		SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
	
	public void SetSelectedThis()
	{
		// Hidden or unlisted buttons refuse selection, so a starting selection waits until a later
		// visibility check lists the button.
		if (!IsVisible() || !addedList)
		{
			return;
		}

		if (UICamera.selectedObject != null)
		{
			// Only GameInputNavigation buttons get OnRemoveSelection; any other selected object is
			// just replaced.
			GameInputNavigation input = UICamera.selectedObject.GetComponent<GameInputNavigation>();
			if (input != null)
			{
				input.OnRemoveSelection();
			}
		}

		UICamera.selectedObject = gameObject;
		selectedObjectNavigation = this;
		OnSelected();
	}
}
