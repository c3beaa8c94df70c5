/*
 * Plays a level through command strings sent to Run, then checks scene objects, PlayerPrefs and
 * Unity's time settings. Each test starts a level with PlayLevel, so its asserts read state only
 * after the given clicks and frame counts have run. The tests cover the win screen and what it
 * saves, the end of the last level, the pause panel and the fixed physics step.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void ClearedLevelSavesScoreAndStarsAndNextLoadsTheNextLevel()
    {
        PlayLevel();
        Run("frames 10"); // so that the last hit, on Brick-3, comes shortly before YouWin's check
        ClearLevel();
        Assert.False(Obj("Ball").activeSelf);
        Assert.True(Obj("MessageYouWin").activeSelf);
        Assert.Equal("Your score: 150", Get<Text>("WinScore").text);
        Assert.Equal("stars-3", Get<Image>("WinStars").sprite.name);
        // The cleared level's score is stored under KeyScores, and the stars array then reads 3
        // for level 1, 0 for the newly opened level 2 and the -1 default for level 3.
        Assert.Equal(150, PlayerPrefs.GetInt("KeyScores"));
        Assert.Equal(new[] { 3, 0, -1 }, PlayerPrefsX.GetIntArray("starsFromLevel", -1, 100).Take(3));

        // The 125 frames give the next level time to load, and the score carries over, padded to
        // six digits.
        Run("click BtnNext", "frames 125");
        Assert.Equal("Level 2", Get<Text>("LevelText").text);
        Assert.Equal("Score: 000150", Get<Text>("Scores").text);
        Assert.NotNull(SceneManager.GetSceneByName("LevelAdditives-2").GetRootGameObjects()[0]);
    }

    [Fact]
    public void LastLevelShowsTheGameEndedMessageThatLeadsToTheMenu()
    {
        // All 100 entries are set to 0 so every level counts as open. Restart is needed so the
        // stored array is read at startup before PlayLevel(30).
        PlayerPrefsX.SetIntArray("starsFromLevel", Enumerable.Repeat(0, 100).ToArray());
        Restart();
        PlayLevel(30);
        ClearLevel();
        Run("click BtnNext", "frames 125");
        Assert.Equal("Level 30", Get<Text>("LevelText").text);
        Assert.True(Obj("MessageGameEnded").activeSelf);
        Assert.False(Obj("Stvorki").activeSelf);
        // LevelSetCurrent moves on to 31 even though the text still shows Level 30.
        Assert.Equal(31, PlayerPrefs.GetInt("LevelSetCurrent"));
        Run("click BtnGameEnded", "frames 1");
        Assert.Equal("StartGame", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PauseStopsGameTimeAndItsButtonsResumeRestartOrQuit()
    {
        PlayLevel();
        Run("click BtnPause");
        Assert.True(Obj("PausePanel").activeSelf);
        Assert.Equal(0, Time.timeScale);
        // The level text stays visible through 150 paused frames but is gone 130 frames after
        // resume.
        Run("frames 150");
        Assert.True(Obj("LevelText").activeSelf);
        Run("click BtnResume", "frames 130");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Obj("PausePanel").activeSelf);
        Assert.False(Obj("LevelText").activeSelf);

        Run("click BtnPause", "click BtnRestart", "frames 3");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Obj("LevelText").activeSelf);
        Run("click BtnPause", "click BtnQuit", "frames 1");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("StartGame", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FixedStepIsSetOnStartByTheButtonsAndRestoredWhenTheSceneGoes()
    {
        PlayLevel();
        // Level start sets the step to 0.01, and quitting to the menu puts back 0.02, Unity's
        // default.
        Assert.Equal(0.01f, Time.fixedDeltaTime);
        Run("click BtnUnSetFixedTime");
        Assert.Equal(0.02f, Time.fixedDeltaTime);
        Run("click BtnSetFixedTime");
        Assert.Equal(0.01f, Time.fixedDeltaTime);
        Run("click BtnPause", "click BtnQuit", "frames 1");
        Assert.Equal(0.02f, Time.fixedDeltaTime);
    }
}
