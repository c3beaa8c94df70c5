/*
 * Plays level 1 and checks the bonuses: rocket buttons and their counts, the red, green and blue
 * rockets and their explosions, the bonus of small balls, and the gate bonus with its timer. A
 * rocket is aimed by a touch after its button is clicked. Contacts come only from the trigger and
 * collide lines, so an explosion happens only where a test reports one. The gate test reads a
 * static flag, which carries over from test to test unless the game resets it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BonusTests : GameTest
{
    [Fact]
    public void RedRocketWaitsForATargetExplodesAtTheFirstBrickAndFreesTheBall()
    {
        PlayLevel();
        // The ball is in flight before the pickup; the button's child Text counts rockets and
        // shows 1 after one pickup.
        Run("key Jump", "trigger Ball bonus-red", "frames 30");
        Assert.Equal("1", Obj("BtnRocketRed").GetComponentInChildren<Text>().text);
        Run("click BtnRocketRed", "frames 5");
        var ball = Get<Rigidbody2D>("Ball");
        // Clicking the rocket freezes the ball, since the stub's Rigidbody2D zeroes velocity when
        // it turns kinematic, and the launcher button is disabled while the rocket is out.
        Assert.True(ball.isKinematic);
        Assert.False(Get<Button>("BtnLauncher").interactable);
        Run("frames 100");
        // With its only rocket used, the button is hidden within 100 frames.
        Assert.False(Obj("BtnRocketRed").activeSelf);

        // Before a target is set, the rocket passes BrickMulti without exploding; the touch line
        // sets a target, and the same contact then makes the explosion.
        Run("trigger RocketRed(Clone) BrickMulti", "frames 2");
        Assert.Null(Obj("ExplosionRed(Clone)"));
        Vector3 camera = Obj("Main Camera").transform.position;
        Run("touch 360 900", "frames 40", "touch off", "trigger RocketRed(Clone) BrickMulti", "frames 2");
        GameObject explosion = Obj("ExplosionRed(Clone)");
        Assert.NotNull(explosion);
        // The explosion moves the camera off its place for under 30 frames and releases the ball
        // with velocity (2, 4).normalized * 5, about (2.236, 4.472), a value that has to be set
        // anew because the kinematic switch cleared it.
        Assert.NotEqual(camera, Obj("Main Camera").transform.position);
        Assert.False(ball.isKinematic);
        Assert.Equal(new Vector2(2, 4).normalized * 5, ball.velocity);
        Assert.True(Get<Button>("BtnLauncher").interactable);
        Assert.EndsWith("-d", Get<SpriteRenderer>("BrickMulti").sprite.name);
        Run("frames 30");
        Assert.Equal(camera, Obj("Main Camera").transform.position);
        // A radius between 0.5 and 1.8 after 30 frames shows the explosion's collider growing; 40
        // frames later both the explosion and the rocket are gone.
        Assert.InRange(explosion.GetComponent<CircleCollider2D>().radius, 0.5f, 1.8f);
        Run("frames 40");
        Assert.Null(Obj("ExplosionRed(Clone)"));
        Assert.Null(Obj("RocketRed(Clone)"));
    }

    [Fact]
    public void ABonusCollectedWhileItsButtonFadesOutBringsTheButtonBack()
    {
        PlayLevel();
        // A second red bonus is cloned so that the rocket can pick it up in flight while the used
        // button fades out.
        Object.Instantiate(Obj("bonus-red"));
        Run("trigger Ball bonus-red", "frames 30", "click BtnRocketRed", "frames 10", "trigger RocketRed(Clone) bonus-red(Clone)", "frames 100");
        // That pickup must undo the fade: the button is shown, clickable and nearly opaque again,
        // and it counts 1.
        Assert.True(Obj("BtnRocketRed").activeSelf);
        Assert.True(Get<Button>("BtnRocketRed").interactable);
        Assert.True(Get<Image>("BtnRocketRed").color.a > 0.9f);
        Assert.Equal("1", Obj("BtnRocketRed").GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void GreenRocketPassesThroughItsCountOfBricks()
    {
        PlayLevel();
        Run("trigger Ball bonus-green", "frames 30", "click BtnRocketGreen", "touch 360 900", "frames 40", "touch off");
        // Two bricks in the green rocket's path are taken, with Brick-1's collider going off,
        // without an explosion; the third contact ends the flight with one.
        Run("trigger RocketGreen(Clone) Brick-1", "trigger RocketGreen(Clone) Brick-2", "frames 1");
        Assert.Null(Obj("ExplosionGreen(Clone)"));
        Assert.False(Get<Collider2D>("Brick-1").enabled);
        Run("trigger RocketGreen(Clone) Brick-3", "frames 1");
        Assert.NotNull(Obj("ExplosionGreen(Clone)"));
    }

    [Fact]
    public void BlueRocketExplodesAtItsTarget()
    {
        PlayLevel();
        Run("trigger Ball bonus-blue", "frames 30", "click BtnRocketBlue", "touch 360 900", "frames 100", "touch off");
        // Within 100 frames the blue rocket reaches the point aimed at by the touch at (360, 900)
        // and explodes there, at a y near 1.98 give or take 0.05.
        Assert.Null(Obj("RocketBlue(Clone)"));
        Assert.InRange(Obj("ExplosionBlue(Clone)").transform.position.y, 1.93f, 2.03f);
    }

    [Fact]
    public void NoLaunchWhileARocketFlies()
    {
        PlayLevel();
        // Both ways of launching, the Jump key and the launcher button, are tried while the red
        // rocket flies, and the ball must stay still.
        Run("trigger Ball bonus-red", "frames 30", "click BtnRocketRed", "key Jump", "click BtnLauncher", "frames 1");
        Assert.Equal(Vector2.zero, Get<Rigidbody2D>("Ball").velocity);
        Run("touch 360 900", "frames 40", "touch off", "trigger RocketRed(Clone) Brick-2", "frames 5", "key Jump");
        // Once the rocket has exploded on Brick-2, Jump launches at the usual (2, 4).normalized *
        // 5.
        Assert.Equal(new Vector2(2, 4).normalized * 5, Get<Rigidbody2D>("Ball").velocity);
    }

    [Fact]
    public void FiveBonusReleasesSmallBallsThatKeepTheirSpeedAndGo()
    {
        PlayLevel();
        Run("trigger Ball bonus-five", "frames 40");
        // Small balls are read in the order AllObjects gives them, and their velocities are
        // matched in that order: (-3, 3), (3, 3) and (3, -3).
        var balls = EngineLoop.AllObjects().Where(o => o.name == "BallSmall(Clone)" && o.activeSelf).Select(o => o.GetComponent<Rigidbody2D>()).ToList();
        Assert.Equal(new[] { new Vector2(-3, 3), new Vector2(3, 3), new Vector2(3, -3) }, balls.Select(b => b.velocity));
        Assert.Equal("balls-3", Get<SpriteRenderer>("bonus-five").sprite.name);

        Run("collide BallSmall(Clone) Brick-1");
        // After the brick hit, the first ball moves at speed 3 to three decimals, where its
        // release velocity (-3, 3) had speed 4.243, and Brick-1's collider is off.
        Assert.Equal(3f, balls[0].velocity.magnitude, 3);
        Assert.False(Get<Collider2D>("Brick-1").enabled);
        Run("trigger BallSmall(Clone) Down", "frames 1");
        // A destroyed Unity object converts to false, so this checks that the ball sent through
        // Down was removed.
        Assert.False(balls[0]);

        // Ten wall hits and 100 frames leave the next ball alive; the eleventh hit starts a fade
        // that is partway after 60 frames and done, with the ball destroyed, after 60 more, by
        // which time bonus-five is gone.
        for (int hit = 0; hit < 10; hit++) Run("collide BallSmall(Clone) yelow-closes-left");
        Run("frames 100");
        Assert.True(balls[1]);
        Run("collide BallSmall(Clone) yelow-closes-left", "frames 60");
        Assert.InRange(balls[1].GetComponent<SpriteRenderer>().color.a, 0.01f, 0.9f);
        Run("frames 60");
        Assert.False(balls[1]);
        Assert.Null(Obj("bonus-five"));
    }

    [Fact]
    public void GateBonusClosesTheGatesRunsTheTimerAndOpensThemAgain()
    {
        PlayLevel();
        Run("trigger Ball bonus-gate", "frames 200");
        // After 200 frames each gate has closed to within 0.03 of x = ±2.5, and the bonus timer
        // image is visible and draining.
        Assert.InRange(Obj("yelow-closes-left").transform.position.x, -2.5f, -2.47f);
        Assert.InRange(Obj("yelow-closes-right").transform.position.x, 2.47f, 2.5f);
        Image timer = Get<Image>("Bonus-4-Timer");
        Assert.True(timer.color.a > 0.5f && timer.fillAmount < 1);
        float scale = Obj("bonus-gate").transform.localScale.x;
        // A second pickup while the gate bonus runs must not enlarge its icon.
        Run("trigger Ball bonus-gate", "frames 1");
        Assert.True(Obj("bonus-gate").transform.localScale.x <= scale);
        // After 800 more frames the gate is back out past x = -5.9, the timer is reset to
        // invisible and full, and the static flag is cleared, so the next test starts with the
        // gates open.
        Run("frames 800");
        Assert.InRange(Obj("yelow-closes-left").transform.position.x, -6f, -5.9f);
        Assert.Equal(0, timer.color.a);
        Assert.Equal(1, timer.fillAmount);
        Assert.Null(Obj("bonus-gate"));
        Assert.False(BonusCenterWork.GateStatusCloseOpen);
    }
}
