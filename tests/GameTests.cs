/*
 * Plays level 1 through host command lines and checks the core rules: the level banner and its
 * links across scenes, paddle movement and the launch, ball speed on bounces, lost lives and game
 * over, restart and menu, brick hits with the score counting up, brick effects, and group
 * explosions. Several tests set the ball's position or velocity by hand before a collide line,
 * since contacts are reported by the host and not found by physics, so each result follows from
 * the numbers set. The last test checks a static counter that survives the scene unless a restart
 * clears it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests : GameTest
{
    [Fact]
    public void LevelNumberShowsThenHidesAndTheLevelSceneGetsItsLinks()
    {
        PlayLevel();
        Assert.True(Obj("LevelText").activeSelf);
        Assert.Equal("Level 1", Get<Text>("LevelText").text);
        // GetSceneByName finds only loaded scenes, so taking the first root also shows that the
        // level scene is loaded; Assert.Same checks that its YouWin and FxForBrick fields hold the
        // very objects found by name.
        GameObject root = SceneManager.GetSceneByName("LevelAdditives-1").GetRootGameObjects()[0];
        Assert.Same(Obj("MessageYouWin"), root.GetComponent<YouWin>().MessageYouWin);
        Assert.Same(Obj("Ball"), root.GetComponent<YouWin>().Ball);
        Assert.Same(Obj("SpotLight").transform, root.GetComponent<FxForBrick>().SpotLightEffect);
        // The level banner is gone within 130 frames.
        Run("frames 130");
        Assert.False(Obj("LevelText").activeSelf);
    }

    [Fact]
    public void PaddleMovesWithinTheScreenAndLaunchesTheBall()
    {
        PlayLevel();
        Run("axis Horizontal 1", "frames 120", "axis Horizontal 0", "frames 1");
        // 120 frames of full right input leave the paddle at x ≈ 2.0125, its limit, and the ball,
        // not yet launched, has followed it.
        Assert.Equal(2.0125f, Obj("Bita").transform.position.x, 3);
        Assert.Equal(2.0125f, Obj("Ball").transform.position.x, 3);
        Run("touch 250 100", "frames 1", "touch 250 600", "frames 1", "touch off");
        Assert.Equal(-0.859f, Obj("Bita").transform.position.x, 3);

        Run("key Jump", "frames 40");
        // Jump launches the ball at (2, 4).normalized * 5, about (2.236, 4.472), and the launcher
        // button's image turns fully transparent.
        Assert.Equal(new Vector2(2, 4).normalized * 5, Get<Rigidbody2D>("Ball").velocity);
        Assert.Equal(0, Get<Image>("BtnLauncher").color.a);
        Run("axis Horizontal -1", "frames 30");
        // Once launched, the ball keeps its x through 30 frames of left input, so it no longer
        // follows the paddle.
        Assert.Equal(-0.859f, Obj("Ball").transform.position.x, 3);
    }

    [Fact]
    public void BouncesSpeedUpTheBallAndOffCentrePaddleHitsAimUpward()
    {
        PlayLevel();
        Run("key Jump");
        var rb = Get<Rigidbody2D>("Ball");
        // The ball is set moving at (3, -4), speed 5, and placed at (0.6, -4) before the paddle
        // contact.
        rb.velocity = new Vector2(3, -4);
        Obj("Ball").transform.position = new Vector3(0.6f, -4f, 0);
        Run("collide Ball Bita", "frames 1");
        // One bounce adds 0.003 to the speed, taking 5 to 5.003; with x/y = 0.45 the new
        // components are about 2.053 and 4.562 in size, and the ball's sound plays once.
        Assert.Equal(5.003f, Get<GetSpeedBall>("Ball").currentSpeedBall, 4);
        Assert.Equal(5.003f, rb.velocity.magnitude, 3);
        Assert.Equal(1.8f / 4f, rb.velocity.x / rb.velocity.y, 3);
        Assert.Equal(1, Get<AudioSource>("Ball").playCount);
    }

    [Fact]
    public void SpeedStopsAtTheMaximumAndAZeroComponentBecomesHalfTheSpeed()
    {
        PlayLevel();
        Run("key Jump");
        // A step of 10 would push the speed far past 8, so the asserted 8 shows the cap; the zero
        // x becomes 4, half of 8, and (4, 6) scaled to 8 is about (4.437, 6.656).
        Get<GetSpeedBall>("Ball").stepAddSpeed = 10;
        var rb = Get<Rigidbody2D>("Ball");
        rb.velocity = new Vector2(0, 6);
        Run("collide Ball Brick-2", "frames 1");
        Assert.Equal(8, Get<GetSpeedBall>("Ball").currentSpeedBall);
        Assert.Equal(new Vector2(4, 6).normalized * 8, rb.velocity);
    }

    [Fact]
    public void LostBallsTurnLivesOffAndTheLastOneBringsGameOver()
    {
        PlayLevel();
        Vector3 camera = Obj("Main Camera").transform.position;
        // Each of three losses puts the ball at (1, -5.6) before the Down trigger, moves the
        // camera for under 60 frames, resets the ball to (0, -3.9) with the launcher shown, and
        // turns off one more life from Life-3 down, so after loss 1 only Life-1 and Life-2 stay
        // on.
        for (int lost = 1; lost <= 3; lost++)
        {
            Run("key Jump");
            Obj("Ball").transform.position = new Vector3(1, -5.6f, 0);
            Run("trigger Ball Down", "frames 1");
            Assert.NotEqual(camera, Obj("Main Camera").transform.position);
            Run("frames 60");
            Assert.Equal(camera, Obj("Main Camera").transform.position);
            Assert.Equal(1, Get<Image>("BtnLauncher").color.a);
            Assert.Equal(new Vector3(0, -3.9f, 0), Obj("Ball").transform.position);
            Assert.Equal(Enumerable.Range(1, 3).Select(i => i <= 3 - lost ? "life-on" : "life-off"),
                Enumerable.Range(1, 3).Select(i => Get<Image>("Life-" + i).sprite.name));
            Assert.True(Obj("Ball").activeSelf);
        }
        Assert.Equal(3, Get<AudioSource>("Down").playCount);
        // The fourth loss hides the ball and the paddle within 30 frames, but the game-over
        // message appears only after 30 to 70 frames.
        Run("key Jump", "trigger Ball Down", "frames 30");
        Assert.False(Obj("Ball").activeSelf || Obj("Bita").activeSelf);
        Assert.False(Obj("MessageGameOver").activeSelf);
        Run("frames 40");
        Assert.True(Obj("MessageGameOver").activeSelf);
    }

    [Fact]
    public void GameOverMessageRestartsTheLevelOrGoesToTheMenu()
    {
        PlayLevel();
        // The message is shown by hand, so that its buttons can be clicked without losing every
        // life.
        Obj("MessageGameOver").SetActive(true);
        Run("click BtnGameOverRestart", "frames 3");
        // Restart reloads the core scene, hides the message and brings the Blocks back; the menu
        // button later makes StartGame the active scene.
        Assert.Equal("core", SceneManager.GetActiveScene().name);
        Assert.False(Obj("MessageGameOver").activeSelf);
        Assert.NotNull(Obj("Blocks"));
        Obj("MessageGameOver").SetActive(true);
        Run("click BtnGameOverMenu", "frames 1");
        Assert.Equal("StartGame", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MultiHitBrickChangesSpriteThenBreaksAndTheScoreCountsUp()
    {
        PlayLevel();
        Run("collide Ball BrickMulti", "frames 5");
        // The score text counts up over frames, showing 2 after 5 frames and 5 after 35 and ending
        // at 24 once the brick is gone, always padded to six digits.
        Assert.Equal("Score: 000002", Get<Text>("Scores").text);
        Run("frames 30");
        // The first hit turns the sprite to its -c stage and the second to -d; the third turns the
        // collider off and starts a fade that is partway at 5 frames and done by 60, when the
        // brick is removed.
        Assert.EndsWith("-c", Get<SpriteRenderer>("BrickMulti").sprite.name);
        Assert.Equal("Score: 000005", Get<Text>("Scores").text);
        Run("collide Ball BrickMulti", "frames 30");
        Assert.EndsWith("-d", Get<SpriteRenderer>("BrickMulti").sprite.name);
        Run("collide Ball BrickMulti");
        Assert.False(Get<Collider2D>("BrickMulti").enabled);
        Run("frames 5");
        Assert.InRange(Get<SpriteRenderer>("BrickMulti").color.a, 0.1f, 0.99f);
        Run("frames 55");
        Assert.Null(Obj("BrickMulti"));
        Assert.Equal("Score: 000024", Get<Text>("Scores").text);
        // Blocks' sound has played only once over the three hits.
        Assert.Equal(1, Get<AudioSource>("Blocks").playCount);
    }

    [Fact]
    public void OverlappingHitsScoreTheirSum()
    {
        PlayLevel();
        Run("collide Ball BrickMulti", "collide Ball Brick-2");
        // Scores holds the full 19 at once while the text reaches it only after 90 frames, so two
        // hits close together add up and neither replaces the other.
        Assert.Equal(19, Get<Scores>("Scores").scores);
        Run("frames 90");
        Assert.Equal("Score: 000019", Get<Text>("Scores").text);
    }

    [Fact]
    public void BrickWithAnEffectLeavesItAndGoes()
    {
        PlayLevel();
        Run("collide Ball Brick-3", "frames 5");
        // Brick-3 leaves a BrickFx clone that stays after the hit; both are gone 60 frames later.
        Assert.NotNull(Obj("BrickFx(Clone)"));
        Run("frames 60");
        Assert.Null(Obj("BrickFx(Clone)"));
        Assert.Null(Obj("Brick-3"));
    }

    [Fact]
    public void GroupBrickStartsOneGrowingExplosionOnItsLayer()
    {
        PlayLevel();
        Run("collide Ball BrickGroup-1a", "frames 1");
        GameObject explosion = Obj("GroupExplosion(Clone)");
        // The explosion takes the GDestroy-1 layer, while the group's bricks are on layer 9.
        Assert.Equal(LayerMask.NameToLayer("GDestroy-1"), explosion.layer);
        Assert.Equal(9, Obj("BrickGroup-1b").layer);
        Run("collide Ball BrickGroup-1b", "frames 30");
        // Hitting the group's second brick while the first explosion lasts must not start another:
        // exactly one clone exists, its radius has grown to between 0.5 and 1.8, and it is gone
        // after 160 more frames.
        Assert.Single(EngineLoop.AllObjects(), o => o.name == "GroupExplosion(Clone)");
        Assert.InRange(explosion.GetComponent<CircleCollider2D>().radius, 0.5f, 1.8f);
        Run("frames 160");
        Assert.Null(Obj("GroupExplosion(Clone)"));
    }

    [Fact]
    public void RocketIgnoresAnExplodingGroupAndGroupCountsClearWithTheScene()
    {
        PlayLevel();
        Run("collide Ball BrickGroup-1a", "trigger Ball bonus-red", "frames 30", "click BtnRocketRed", "frames 30");
        Run("touch 280 800", "frames 60", "touch off", "trigger RocketRed(Clone) BrickGroup-1b", "frames 30");
        Assert.NotNull(Obj("ExplosionRed(Clone)"));
        // The red rocket's explosion must not set off BrickGroup-1b, whose group is already
        // exploding: its collider stays on and the group's count stays 1.
        Assert.True(Get<Collider2D>("BrickGroup-1b").enabled);
        Assert.Equal(1, ManagerGroupDestroyer.GroupDestroyerNum[1]);
        // GroupDestroyerNum is static, so it outlives the scene; a restart through the pause menu
        // must set it back to 0.
        Run("click BtnPause", "click BtnRestart", "frames 3");
        Assert.Equal(0, ManagerGroupDestroyer.GroupDestroyerNum[1]);
    }
}
