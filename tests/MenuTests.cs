/*
 * Drives the main menu, level selection and settings with scripted clicks and slider moves, then
 * reads the active scene, button interactability, mixer values and label text. Level locks follow
 * PlayerPrefs keys named after each level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PlayOpensLevelSelectionWithLaterLevelsLockedAndBackReturns()
    {
        Play.From("Main Menu", "wait 0.1", "click Play", "wait 0.1");
        Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
        Assert.True(Play.Get<Button>("Level1").interactable);
        // On a fresh start only Level1 is open, and the later levels stay locked until their keys
        // are set.
        Assert.False(Play.Get<Button>("Level2").interactable);
        Assert.False(Play.Get<Button>("Level3").interactable);
        Play.Do("click Back", "wait 0.1");
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Play.From("Main Menu", "wait 0.1", "click Quit");
        // Quitting is seen only through Engine.quitRequested.
        Assert.True(Engine.quitRequested);
    }
}

public class SettingsTests
{
    [Fact]
    public void VolumeSlidersSetTheMixerInDecibelsShowFiftyTimesAndComeBack()
    {
        Play.From("Main Menu", "wait 0.1", "slide MusicVolume 0.5", "slide SFXVolume 2");
        AudioManager audio = Play.Get<AudioManager>("Canvas");
        audio.audioMixer.GetFloat("MusicVolume", out float music);
        audio.audioMixer.GetFloat("SFXVolume", out float effects);
        // A slider value maps to 20·log10 of itself in decibels, so 0.5 gives −6.02 and 2 gives
        // +6.02. The labels show 50 times the value, 25 and 100.
        Assert.Equal(-6.02f, music, 2);
        Assert.Equal(6.02f, effects, 2);
        Assert.Equal("25", Play.Get<TMPro.TextMeshProUGUI>("MusicText").text);
        Assert.Equal("100", Play.Get<TMPro.TextMeshProUGUI>("SFXText").text);
        Assert.Equal(1, Play.Heard("MusicVolumePreview"));
        Play.Do("click Play", "wait 0.1", "click Back", "wait 0.1");
        // After a trip to level selection and back, the slider is still 0.5 and its label still
        // reads 25.
        Assert.Equal(0.5f, Play.Get<Slider>("MusicVolume").value, 3);
        Assert.Equal("25", Play.Get<TMPro.TextMeshProUGUI>("MusicText").text);
    }

    [Fact]
    public void UnlockedLevelsTurnWhiteAndEachButtonOpensItsLevel()
    {
        // Clicking the locked Level2 button leaves the scene unchanged.
        Play.From("LevelSelection", "click Level2", "wait 0.1");
        Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
        PlayerPrefs.SetInt("Level3", 1);
        Play.Do("click Back", "wait 0.1", "click Play", "wait 0.1");
        // Setting only the Level3 key opens Level3 but not Level2, so each button reads its own
        // key, and an open button's image turns white.
        Assert.False(Play.Get<Button>("Level2").interactable);
        Assert.True(Play.Get<Button>("Level3").interactable);
        Assert.Equal(Color.white, Play.Find("Level3").transform.Find("Image").GetComponent<Image>().color);
        Play.Do("click Level3", "wait 0.1");
        Assert.Equal("Level 3", SceneManager.GetActiveScene().name);
    }
}
