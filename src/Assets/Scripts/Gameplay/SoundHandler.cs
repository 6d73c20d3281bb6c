/*
 * Plays the game's sound effects through one shared AudioSource. Awake stores the component as the
 * static Instance, and a later Awake replaces it. Each Play method fires its clip once with
 * PlayOneShot, so overlapping effects don't cut each other off. Muting goes through the same
 * source, so it silences every effect.
 */
using UnityEngine;

public class SoundHandler : MonoBehaviour
{
    private static SoundHandler mInstance = null;
    public AudioSource _AudioSource;
    public AudioClip _ThrowSound;
    public AudioClip _PropertyHitSound;
    public AudioClip _WaterSound;
    public AudioClip _ScoreSound;
    public AudioClip _UpgradeSound;

    public static SoundHandler Instance
    {
        get { return mInstance; }
    }

    void Awake()
    {
        mInstance = this;
    }

    public void OnSoundMute(bool value)
    {
        _AudioSource.mute = value;
    }

    public void PlayThrowSound()
    {
        _AudioSource.PlayOneShot(_ThrowSound);
    }

    public void PlayPropertyHitSound()
    {
        _AudioSource.PlayOneShot(_PropertyHitSound);
    }

    public void PlayWaterSound()
    {
        _AudioSource.PlayOneShot(_WaterSound);
    }

    public void PlayScoreSound()
    {
        _AudioSource.PlayOneShot(_ScoreSound);
    }

    public void PlayUpgradeSound()
    {
        _AudioSource.PlayOneShot(_UpgradeSound);
    }
}
