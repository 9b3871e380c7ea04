/*
 * Keeps the background AudioSource in a static field and plays every sound effect only while
 * MyAudioSettings.soundEffects is 1. BgMusicCheck plays or pauses that source according to
 * MyAudioSettings.background, and runs on Awake and on each enable.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
    public AudioClip CrowdSound;
    public AudioClip GameplaySound;

    private static int deathSoundIndex = 1;
    public static AudioSource audioEffect;

    void Awake()
    {
        // The AudioSource on this object. A later PlaySound instance overwrites this static field.
        audioEffect = transform.gameObject.audio;
        BgMusicCheck();
        instance = this;
    }

    void OnEnable()
    { BgMusicCheck(); }

    public static void PlayEffect(AudioSource audioSrc, AudioClip clip, float volume = 1)
    {
        if (MyAudioSettings.soundEffects == 1)
            audioSrc.PlayOneShot(clip, volume);
    }

    public void PlayCrowdSound()
    {
        if (MyAudioSettings.soundEffects == 1)
            AudioSource.PlayClipAtPoint(CrowdSound, transform.position, MyAudioSettings.soundEffects);
    }

    public void PlayCrashSound()
    {
        if (MyAudioSettings.soundEffects == 1)
            AudioSource.PlayClipAtPoint(CrowdSound, transform.position, MyAudioSettings.soundEffects);
    }

    public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
    {
        if (MyAudioSettings.soundEffects == 1)
            AudioSource.PlayClipAtPoint(clip, position, volume);
    }

    public static void BgMusicCheck()
    {
        if (MyAudioSettings.background == 1)
        {
            audioEffect.Play();
        }
        else
        {
            audioEffect.Pause();
        }
    }

    public static void PauseBgMusic()
    {
        audioEffect.Pause();
    }
    public static PlaySound instance;
}
