/*
 * Drives a car's audio from its AudioSource components, with the engine on the first source and
 * crash clips on the second, as indexed by eSfx. Start plays the engine and records its starting
 * pitch and volume. updateSound then eases the pitch toward a speed-scaled goal that drifts
 * randomly, and derives volume from that pitch.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarSound : MonoBehaviour
{
    public enum eCollisionKind
    {
        flyAway,slipAway
    }

    enum eSfx
    {
         engine,collision
    }

    public List<AudioClip> crashAndFly = new List<AudioClip>();
    public List<AudioClip> crashAndSlip = new List<AudioClip>();

    public float pitchRange = 0.01f;
    public float pitchSpeed = 0.3f;
    float pitchGoal = 1;
    float originalPitch = 1;
    float originalVolume = 1;

    AudioSource[] sounds;
    void Start()
    {
        sounds = GetComponents<AudioSource>();
        play(eSfx.engine, null);
        originalPitch = sounds[0].pitch;
        originalVolume = sounds[0].volume;
        tremolo();
    }

    void tremolo()
    {
        // The goal wanders within pitchRange around the starting pitch and is clamped to 0..1;
        // with 0.01 it stays within ±0.005.
        pitchGoal = Mathf.Clamp01(originalPitch + Random.Range(-pitchRange / 2.0f, pitchRange / 2.0f));
    }

    public void updateSound(float tankLevel, float speed, float topSpeed)
    {

        // Calls made before Start has filled sounds are ignored.
        if (ReferenceEquals(sounds, null)) return;

        // Runs from 0.5 at standstill to 1 at topSpeed; half of top speed gives 0.75.
        float volumePitchFactor = 0.5f + 0.5f * (speed / topSpeed);

        if (Mathf.Abs(pitchGoal * volumePitchFactor - sounds[0].pitch) < 0.001f)
        {
            tremolo();
        }
        float distance = pitchGoal * volumePitchFactor - sounds[0].pitch;
        float speedMax = pitchSpeed * Time.fixedDeltaTime;
        float distanceSign = Mathf.Sign(distance);

        // Pitch moves toward the target by at most pitchSpeed × fixedDeltaTime per call (0.3 ×
        // 0.02 = 0.006), and the sign keeps the step's direction. Once it is within 0.001, a new
        // goal is picked above.
        float pitch = sounds[0].pitch += Mathf.Min(distance * distanceSign, speedMax) * distanceSign;

        float volumePitchFactor2 = 0.5f + pitch * 0.5f;

        // Volume follows pitch as 0.5 + pitch/2, so pitch 0.8 gives 0.9 of the original volume; an
        // empty tank halves that.
        if (tankLevel <= 0)
        {
            sounds[0].volume = volumePitchFactor2 * 0.5f * originalVolume;
        }
        else
        {

            sounds[0].volume = volumePitchFactor2 * originalVolume;
        }

    }

    public void OnCollision(eCollisionKind kind)
    {
        var crashSounds = kind == eCollisionKind.flyAway ? crashAndFly : crashAndSlip;
        // Integer Random.Range excludes its upper bound, so any clip in the chosen list can be
        // picked; the list must not be empty.
        play(eSfx.collision, crashSounds[UnityEngine.Random.Range(0, crashSounds.Count)]);
    }


    void play(eSfx index, AudioClip clip = null)
    {
        int i = (int)index;

        // An index past the component count is skipped silently, and a null clip keeps the
        // source's current clip.
        if (sounds.Length > i)
        {
            if (clip)
            {
                sounds[i].clip = clip;
            }
            sounds[i].mute = SoundManager.sfxMuted;
            sounds[i].Play();
        }


    }
}
