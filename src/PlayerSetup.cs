using System;

[Serializable]
public class PlayerSetup
{
	public float music_volume = 1f;
	public float effect_volume = 1f;
	// 0 tap, 1 swipe, 2 not chosen yet: the chooser opens at the start of the next race.
	public int swipe_control = 2;
}
