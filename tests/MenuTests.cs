/*
 * Drives the start menu through Run commands, then checks panel visibility, the level grid, the
 * page scroll, the audio mixer and PlayerPrefs. Tests that need saved values write PlayerPrefs
 * first and call Restart, so the menu starts up with those values. The tests cover Escape
 * handling, building the level pages from the stars array, loading an open level, paging by arrows
 * and drag, the settings panel, and the title figures and magnet.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void EscapeClosesSettingsThenTheSelectorThenAsksToQuit()
    {
        Run("click BtnSetting");
        Assert.True(Obj("SettingsPanel").activeSelf);
        Assert.False(Obj("BtnStart").activeSelf);
        Run("key Escape");
        Assert.False(Obj("SettingsPanel").activeSelf);
        Assert.True(Obj("BtnStart").activeSelf && Obj("BtnSetting").activeSelf && Obj("Figures").activeSelf);
        Assert.False(Obj("MessageExit").activeSelf);

        // With the selector open, Escape returns LevelSelect to y 600 and brings back the main
        // buttons instead of opening the exit prompt.
        Run("click BtnStart", "key Escape");
        Assert.Equal(600, Get<RectTransform>("LevelSelect").anchoredPosition.y);
        Assert.True(Obj("BtnStart").activeSelf && Obj("Figures").activeSelf);
        Assert.False(Obj("MessageExit").activeSelf);

        // Only with nothing open does Escape show MessageExit. No hides it again, and Yes requests
        // an application quit.
        Run("key Escape", "click BtnExitNo");
        Assert.False(Obj("MessageExit").activeSelf);
        Run("key Escape", "click BtnExitYes");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void SavedStarsBuildThePagesAndAnOpenLevelLoadsTheGame()
    {
        // Level 1 has 3 stars, level 2 has 1, and -1 marks every other level as locked.
        int[] stars = Enumerable.Repeat(-1, 100).ToArray();
        stars[0] = 3;
        stars[1] = 1;
        PlayerPrefsX.SetIntArray("starsFromLevel", stars);
        Restart();
        // The 30 levels are split 24 on the first page and 6 on the second.
        Assert.Equal(24, Obj("Levels-1").transform.childCount);
        Assert.Equal(6, Obj("Levels-2").transform.childCount);
        Assert.Equal("stars-3", Obj("level1").transform.GetChild(1).GetComponent<Image>().sprite.name);
        Assert.Equal("stars-1", Obj("level2").transform.GetChild(1).GetComponent<Image>().sprite.name);
        // Child 1 of a level button holds the stars image, and the locked level 3 shows its number
        // text at child 2.
        Assert.Equal("3", Obj("level3").transform.GetChild(2).GetComponent<Text>().text);

        // Clicking locked level 3 leaves the menu scene active. Clicking level 2 loads core and
        // stores 2 as LevelSetCurrent.
        Run("click BtnStart", "click level3", "frames 3");
        Assert.Equal("StartGame", SceneManager.GetActiveScene().name);
        Run("click level2", "frames 3");
        Assert.Equal("core", SceneManager.GetActiveScene().name);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelSetCurrent"));
        Assert.Equal("Level 2", Get<Text>("LevelText").text);
    }

    [Fact]
    public void FirstRunOpensOnlyLevelOne()
    {
        Assert.True(Obj("level1").GetComponentInChildren<Button>().interactable);
        Assert.False(Obj("level2").GetComponentInChildren<Button>().interactable);
        // On a fresh run, level 1's entry is written as 0, so only its button is interactable.
        Assert.Equal(0, PlayerPrefsX.GetIntArray("starsFromLevel", -1, 100)[0]);
    }

    [Fact]
    public void ArrowsAndDraggingMoveBetweenPages()
    {
        Transform panel = Obj("ScrollPanel").transform;
        Run("click BtnStart", "click BtnRight", "frames 120");
        // The second page sits at about -318 on x. A second BtnRight click on that last page keeps
        // it there, and a drag of -250 snaps to the same page.
        Assert.InRange(panel.localPosition.x, -321f, -315f);
        Run("click BtnRight", "frames 60");
        Assert.InRange(panel.localPosition.x, -321f, -315f);
        Run("click BtnLeft", "frames 120");
        Assert.InRange(panel.localPosition.x, -1f, 1f);
        Run("drag ScrollPanel -250", "frames 120");
        Assert.InRange(panel.localPosition.x, -321f, -315f);
    }

    [Fact]
    public void SettingsShowSavedValuesSetTheMixerAndSaveOnClose()
    {
        PlayerPrefs.SetInt("KeyMusicVol", -20);
        PlayerPrefs.SetInt("KeySfxVol", -30);
        PlayerPrefs.SetInt("cbMute", 1);
        Restart();
        Run("click BtnSetting", "frames 1");
        var panel = Get<SettingsPanel>("SettingsPanel");
        AudioSource preview = Obj("UI_audio").GetComponents<AudioSource>()[1];
        // The saved values of -20, -30 and mute 1 appear on the controls once the panel opens.
        Assert.Equal(-20, Get<Slider>("SliderMusic").value);
        Assert.Equal(-30, Get<Slider>("SliderSfx").value);
        Assert.True(Get<Toggle>("ToggleMute").isOn);
        Assert.Equal("Mute", panel.mainMixer.snapshot.name);
        Assert.Equal(-30, panel.mainMixer.parameters["SfxVol"]);
        // Loading the saved values into the sliders plays no preview sound.
        Assert.Equal(0, preview.playCount);

        Run("slider SliderMusic -50", "slider SliderSfx -10", "toggle ToggleMute off");
        // A music slider value of -50 reaches the mixer as -80, while the sfx value of -10 passes
        // through unchanged. Only the sfx change plays the preview, once, and turning mute off
        // selects the Max snapshot.
        Assert.Equal(-80, panel.mainMixer.parameters["MusicVol"]);
        Assert.Equal(-10, panel.mainMixer.parameters["SfxVol"]);
        Assert.Equal(1, preview.playCount);
        Assert.Equal("Max", panel.mainMixer.snapshot.name);

        Run("key Escape");
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        // Closing with Escape saves the mixer's -80 for music, not the slider's -50.
        Assert.Equal(-80, PlayerPrefs.GetInt("KeyMusicVol"));
        Assert.Equal(-10, PlayerPrefs.GetInt("KeySfxVol"));
        Assert.Equal(0, PlayerPrefs.GetInt("cbMute"));
    }

    [Fact]
    public void FirstSfxMoveAfterASavedLevelAtTheSliderStartIsSavedWithAPreview()
    {
        // This value is written without Restart. The first sfx move away from it must still be
        // saved and play the preview once.
        PlayerPrefs.SetInt("KeySfxVol", 0);
        Run("click BtnSetting", "frames 1", "slider SliderSfx -25", "key Escape");
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        Assert.Equal(-25, PlayerPrefs.GetInt("KeySfxVol"));
        Assert.Equal(1, Obj("UI_audio").GetComponents<AudioSource>()[1].playCount);
    }

    [Fact]
    public void TitleFiguresSpawnInTurnsAndTheMagnetFollowsTheTouch()
    {
        // After 400 frames there are 99 figures, spawned in turn as triangle, circle and quad.
        Host.Frames(400);
        Transform figures = Obj("Figures").transform;
        Assert.Equal(99, figures.childCount);
        Assert.Equal(new[] { "Triangle(Clone)", "Circle(Clone)", "Quad(Clone)" }, Enumerable.Range(0, 3).Select(i => figures.GetChild(i).name));
        Run("touch 540 960", "frames 1");
        // A touch at screen point (540, 960) moves the magnet to world point (1.40625, 2.5).
        Assert.Equal(new Vector2(1.40625f, 2.5f), (Vector2)Obj("Magnet").transform.position);
    }
}
