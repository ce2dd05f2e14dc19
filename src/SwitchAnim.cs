/*
 * Toggles the saved music or effect volume between 0 and 1, mutes the matching SoundManager
 * channel, saves the profile and shows the on or off sprite.
 */
using UnityEngine;

/// <summary>
/// The options' music or sound switch: volume 1 is on, 0 is off.
/// </summary>
public class SwitchAnim : MonoBehaviour
{
	public enum SwitchType
	{
		Music,
		Sound
	}

	public SwitchType type;
	public UISprite stateSprite;
	public string onSprite = "menu_content_options_on";
	public string offSprite = "menu_content_options_off";

	void Start()
	{
		ShowState();
	}

	public void Switch()
	{
		if (type == SwitchType.Music)
		{
			// Any nonzero volume, such as 0.5, counts as on and becomes 0; only 0 becomes 1.
			Profile.Instance.data.playerSetup.music_volume = Profile.Instance.data.playerSetup.music_volume == 0f ? 1f : 0f;
			SoundManager.muteMusic(Profile.Instance.data.playerSetup.music_volume == 0f);
		}
		else
		{
			Profile.Instance.data.playerSetup.effect_volume = Profile.Instance.data.playerSetup.effect_volume == 0f ? 1f : 0f;
			SoundManager.muteSFX(Profile.Instance.data.playerSetup.effect_volume == 0f);
		}
		Profile.Save();
		ShowState();
	}

	void ShowState()
	{
		float volume = type == SwitchType.Music ? Profile.Instance.data.playerSetup.music_volume : Profile.Instance.data.playerSetup.effect_volume;
		// Read from the profile, so the sprite follows the saved value rather than the
		// SoundManager flags.
		stateSprite.spriteName = volume == 0f ? offSprite : onSprite;
	}
}
