using UnityEngine;

/// <summary>
/// The highlight on the button the remote control has selected: its widget's alpha pulses while
/// the effect is on.
/// </summary>
public class ButtonSelectedEffect : MonoBehaviour
{
	public enum SelectedEffectType
	{
		MainMenu_Mission
	}

	public bool enableEffect;
	public float pulseSpeed = 4f;

	UIWidget widget;
	float phase;

	void Awake()
	{
		widget = GetComponent<UIWidget>();
	}

	/// <summary>
	/// keepPhase continues the pulse where it was; otherwise it starts again from dark.
	/// </summary>
	public void EnableEffect(bool keepPhase)
	{
		if (!keepPhase)
		{
			phase = 0f;
		}
		enableEffect = true;
		gameObject.SetActive(true);
		SimulateEffect(0f);
	}

	public void DisableEffect()
	{
		enableEffect = false;
		if (widget != null)
		{
			widget.alpha = 0f;
		}
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Advances the pulse by dt seconds; used by hand while the game's time scale is slowed.
	/// </summary>
	public void SimulateEffect(float dt)
	{
		phase += dt * pulseSpeed;
		if (widget != null)
		{
			widget.alpha = 0.5f - 0.5f * Mathf.Cos(phase);
		}
	}

	void Update()
	{
		if (enableEffect)
		{
			SimulateEffect(Time.deltaTime);
		}
	}
}
