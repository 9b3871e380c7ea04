/*
 * Loads the "SFX" and "BackgroundSound" on/off flags, storing the default of 1 if a key is
 * missing, then applies background music through PlaySound. The toggles flip a flag between 0 and
 * 1 with 1 - x, save it at once and return the stored value.
 */
using UnityEngine;

public class MyAudioSettings : MonoBehaviour
{
    public static int background = 1;
    public static int soundEffects = 1;

    private void Start()
    {
        //Check for existing settings and use them, otherwise store the defaults
        if (PlayerPrefs.HasKey("SFX"))
        {
            soundEffects = PlayerPrefs.GetInt("SFX");
        }
        else
            PlayerPrefs.SetInt("SFX", soundEffects);

        if (PlayerPrefs.HasKey("BackgroundSound"))
        {
            background = PlayerPrefs.GetInt("BackgroundSound");
        }
        else
        {
            PlayerPrefs.SetInt("BackgroundSound", background);
        }

        // Depends on PlaySound.Awake having set audioEffect; Awake runs before Start for objects
        // loaded together.
        PlaySound.BgMusicCheck();
        PlaySound.audioEffect.mute = false;
    }

    public static int ToggleSaveSoundEffectsSettings()
    {
        PlayerPrefs.SetInt("SFX", 1 - soundEffects);
        PlayerPrefs.Save();
        soundEffects = 1 - soundEffects;
        return PlayerPrefs.GetInt("SFX");
    }

    public static int ToggleSaveBackgroundSoundSettings()
    {
        PlayerPrefs.SetInt("BackgroundSound", 1 - background);
        PlayerPrefs.Save();
        background = 1 - background;
        return PlayerPrefs.GetInt("BackgroundSound");
    }
}
