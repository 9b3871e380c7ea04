/*
 * Checks the sound settings in a fresh game. Each test calls the audio statics directly and reads
 * the saved prefs or the console text that Output captures. A1 covers the first-run defaults, the
 * toggles and reading the values back on reload. A2 counts effect calls by the clip name each one
 * prints.
 */
using UnityEngine;
using Xunit;

public class AudioTests : Game
{
    [Fact]
    public void A1_SettingsAreStoredOnFirstRunToggledAndReadBack()
    {
        Start();
        Assert.Equal(1, PlayerPrefs.GetInt("SFX"));
        Assert.Equal(1, PlayerPrefs.GetInt("BackgroundSound"));
        Assert.True(PlaySound.audioEffect.isPlaying);

        // Both settings start at 1, so each toggle returns the new value 0.
        Assert.Equal(0, MyAudioSettings.ToggleSaveBackgroundSoundSettings());
        Assert.Equal(0, MyAudioSettings.ToggleSaveSoundEffectsSettings());
        // The statics are set back to 1 before the reload, so the zeros asserted below can only
        // come from the saved prefs.
        MyAudioSettings.background = MyAudioSettings.soundEffects = 1;
        Host.Start("MainMenu");
        Assert.Equal(0, MyAudioSettings.background);
        Assert.Equal(0, MyAudioSettings.soundEffects);
        Assert.False(PlaySound.audioEffect.isPlaying);
    }

    [Fact]
    public void A2_EffectsPlayOnlyWhileOnAndMusicPauses()
    {
        Start();
        var clip = PlaySound.instance.CrowdSound;
        string Effects() => Output(() =>
        {
            PlaySound.PlayEffect(PlaySound.audioEffect, clip);
            PlaySound.PlayClipAtPoint(clip, new Vector3());
            PlaySound.instance.PlayCrowdSound();
            PlaySound.instance.PlayCrashSound();
        });
        // Splitting on the clip name and subtracting one counts its occurrences. The test expects
        // each of the four calls to print it once, giving five pieces.
        Assert.Equal(4, Effects().Split("CrowdSound").Length - 1);
        MyAudioSettings.ToggleSaveSoundEffectsSettings();
        // Once effects are toggled off, the same four calls print nothing at all.
        Assert.Equal("", Effects());
        PlaySound.PauseBgMusic();
        Assert.False(PlaySound.audioEffect.isPlaying);
    }
}
