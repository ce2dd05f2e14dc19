/*
 * Plays audio by name, giving each distinct name one AudioSource on a child object made the first
 * time that name is played. Two static mute flags are seeded in Awake from the saved volumes. They
 * set each source's mute on every Play and are pushed to existing sources when changed. Play, Stop
 * and the mute updates of sources do nothing until an instance has woken.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the named clips, each through its own AudioSource child made on first use. Clips whose
/// name starts with "music" follow the music mute, the others the sound-effect mute; names with
/// "loop" loop.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static bool sfxMuted;
	public static bool musicMuted;

	private static SoundManager instance;

	public List<AudioClip> clips = new List<AudioClip>();

	private Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();

	void Awake()
	{
		instance = this;
		PlayerSetup setup = Profile.Instance.data.playerSetup;
		// Only a saved volume of exactly 0 mutes; no other volume level is applied to the sources.
		musicMuted = setup.music_volume == 0f;
		sfxMuted = setup.effect_volume == 0f;
	}

	public static void Play(string name)
	{
		if (instance == null)
		{
			return;
		}
		AudioSource source = instance.GetSource(name);
		// Reapplied on each play, so a source made after a mute change matches the current flag.
		source.mute = IsMusic(name) ? musicMuted : sfxMuted;
		source.Play();
	}

	public static void Stop(string name)
	{
		if (instance == null)
		{
			return;
		}
		AudioSource source;
		if (instance.sources.TryGetValue(name, out source))
		{
			source.Stop();
		}
	}

	public static void muteMusic(bool mute)
	{
		musicMuted = mute;
		SetMute(true, mute);
	}

	public static void muteSFX(bool mute)
	{
		sfxMuted = mute;
		SetMute(false, mute);
	}

	public static void PlayButtonTapSound()
	{
		Play("gui button tap");
	}

	public static void PlayGuiComeInSound(int variant)
	{
		Play("gui come in " + variant);
	}

	public static void PlayGuiGoOutSound(int variant)
	{
		Play("gui go out " + variant);
	}

	private static bool IsMusic(string name)
	{
		return name.StartsWith("music");
	}

	private static void SetMute(bool music, bool mute)
	{
		if (instance == null)
		{
			return;
		}
		foreach (KeyValuePair<string, AudioSource> pair in instance.sources)
		{
			if (IsMusic(pair.Key) == music)
			{
				pair.Value.mute = mute;
			}
		}
	}

	private AudioSource GetSource(string name)
	{
		AudioSource source;
		if (!sources.TryGetValue(name, out source))
		{
			GameObject child = new GameObject(name);
			child.transform.parent = transform;
			source = child.AddComponent<AudioSource>();
			source.clip = clips.Find(delegate(AudioClip clip) { return clip != null && clip.name == name; });
			// Contains is case-sensitive, so "Loop" in a name does not make it loop.
			source.loop = name.Contains("loop");
			sources.Add(name, source);
		}
		return source;
	}
}
