/*
 * Plays level 1 through host command lines and checks the level's animated objects: the cluster
 * that opens on contact, a mover with a set number of trips, flyers that arrive after a delay or
 * once a brick goes, a spinner, a circler, a turret, objects removed, faded or shown as bricks go,
 * sparkles with a sweeping spotlight, and sorting layers. Each check waits a set count of frames,
 * so those counts decide how long a behaviour has to act before it is asserted.
 */
using UnityEngine;
using Xunit;

public class AnimationTests : GameTest
{
    [Fact]
    public void ClusterExpandsOnContactAndGoesWhenOnlyItsIconIsLeft()
    {
        PlayLevel();
        // Before any contact the cluster is folded: the first brick waits at (1.5, 1), the third
        // is inactive and the colliders are off, so the ball can't hit them yet.
        Assert.Equal(new Vector3(1.5f, 1, 0), Obj("ClusterBrick-1").transform.position);
        Assert.False(Obj("ClusterBrick-3").activeSelf);
        Assert.False(Get<Collider2D>("ClusterBrick-1").enabled);
        // The 250 frames give the opening time to finish; after them the fourth brick has reached
        // (2, 0.7), the icon is hidden and the Cluster object itself has no collider left.
        Run("trigger Ball Cluster", "frames 250");
        Assert.Equal(new Vector3(2, 0.7f, 0), Obj("ClusterBrick-4").transform.position);
        Assert.True(Obj("ClusterBrick-3").activeSelf);
        Assert.True(Get<Collider2D>("ClusterBrick-4").enabled);
        Assert.False(Obj("ClusterIcon").activeSelf);
        Assert.Null(Get<Collider2D>("Cluster"));
        // Each brick gets a hit and 40 frames to go; the Cluster object must outlive its bricks
        // and be gone only after 300 more frames.
        for (int i = 1; i <= 4; i++) Run("collide Ball ClusterBrick-" + i, "frames 40");
        Assert.NotNull(Obj("Cluster"));
        Run("frames 300");
        Assert.Null(Obj("Cluster"));
    }

    [Fact]
    public void MoverLeavesAndComesBackTheSetNumberOfTimes()
    {
        PlayLevel();
        Vector3 home = Obj("Mover").transform.position;
        Run("frames 150");
        // Being more than one unit from home within 150 frames shows that a trip has started.
        Assert.True(Vector3.Distance(home, Obj("Mover").transform.position) > 1);
        Run("frames 1000");
        // The mover is back exactly at home after 1000 more frames and still there after 400
        // further, so its trips have stopped rather than a new one begun.
        Assert.Equal(home, Obj("Mover").transform.position);
        Run("frames 400");
        Assert.Equal(home, Obj("Mover").transform.position);
    }

    [Fact]
    public void FlyersComeInAfterTheirDelayOrOnceABrickGoes()
    {
        PlayLevel();
        // Until its delay passes, the flyer is off its target (-2.5, -1.5) with its collider off;
        // 400 frames are enough for it to land and become hittable.
        Assert.NotEqual(new Vector3(-2.5f, -1.5f, 0), Obj("Flyer").transform.position);
        Assert.False(Get<Collider2D>("Flyer").enabled);
        Run("frames 400");
        Assert.Equal(new Vector3(-2.5f, -1.5f, 0), Obj("Flyer").transform.position);
        Assert.True(Get<Collider2D>("Flyer").enabled);
        // FlyerOnDestroy is still away after those 400 frames, so it waits for the collide line to
        // take Brick-1 and then arrives within 600 frames.
        Assert.NotEqual(new Vector3(2.5f, -1.5f, 0), Obj("FlyerOnDestroy").transform.position);
        Run("collide Ball Brick-1", "frames 600");
        Assert.Equal(new Vector3(2.5f, -1.5f, 0), Obj("FlyerOnDestroy").transform.position);

        // A mover made on the spot with ReactOnDestroy set but no rootObject must log an error,
        // naming the object Lost and rootObject, within one frame.
        var lost = new GameObject("Lost").AddComponent<MovingFromRandomPos>();
        lost.ReactOnDestroy = true;
        Run("frames 1");
        Assert.Contains("[error] В GameObject name: Lost - Не указан родительский объект (rootObject)", log.ToString());
    }

    [Fact]
    public void SpinnerSpins()
    {
        PlayLevel();
        float spin = Obj("Spinner").transform.rotation.eulerAngles.z;
        Run("frames 30");
        // This NotEqual rounds both angles to one decimal, so 30 frames must turn the spinner far
        // enough that the rounded angles differ.
        Assert.NotEqual(spin, Obj("Spinner").transform.rotation.eulerAngles.z, 1);
    }

    [Fact]
    public void CirclerCirclesItsStartPoint()
    {
        PlayLevel();
        Vector3 circler = Obj("Circler").transform.position;
        Run("frames 30");
        Assert.NotEqual(circler, Obj("Circler").transform.position);
        // The circler leaves its spot yet stays 0.8 from (2, -2.2), to three decimals, so it moves
        // on a circle of that radius around that point.
        Assert.Equal(0.8f, Vector3.Distance(new Vector3(2, -2.2f, 0), Obj("Circler").transform.position), 3);
    }

    [Fact]
    public void TurretTurnsTowardTheBall()
    {
        PlayLevel();
        Run("frames 30");
        Vector3 toBall = (Obj("Ball").transform.position - Obj("Turret").transform.position).normalized;
        // The turret's transform.up must match the normalized line from turret to ball, so its
        // local y axis is the one aimed.
        Assert.Equal(toBall, Obj("Turret").transform.up);
    }

    [Fact]
    public void DestroyAutoRemovesOffScreenAtOnceAndFadesWhenItsBricksAreGone()
    {
        PlayLevel();
        // The Comet must already be gone after the three startup frames of PlayLevel, with no
        // brick hit.
        Assert.Null(Obj("Comet"));
        Run("collide Ball Brick-1", "collide Ball Brick-2", "collide Ball Brick-3", "frames 220");
        // After the three bricks go and 220 frames pass, Decor's alpha has dropped below 1, so it
        // fades before it is removed 100 frames later.
        Assert.True(Get<SpriteRenderer>("Decor").color.a < 1);
        Run("frames 100");
        Assert.Null(Obj("Decor"));
    }

    [Fact]
    public void EnabledAutoSwitchesItsObjectOnOnceItsBricksAreGone()
    {
        PlayLevel();
        Run("collide Ball Brick-1", "collide Ball Brick-2", "frames 120");
        // Two of the three bricks are not enough: Hidden stays off until Brick-3 goes too.
        Assert.False(Obj("Hidden").activeSelf);
        Run("collide Ball Brick-3", "frames 150");
        Assert.True(Obj("Hidden").activeSelf);
    }

    [Fact]
    public void SparklesPlayOnABrickAndTheSpotlightSweeps()
    {
        PlayLevel();
        Transform sparkles = Obj("Sparkles(Clone)").transform;
        // One Sparkles clone exists, and it has played once by the time the level starts.
        Assert.Equal(1, sparkles.GetComponent<ParticleSystem>().playCount);
        // The sparkles sit on the border of some brick: inside its bounds grown by 0.001 but not
        // inside them shrunk by 0.001.
        Assert.Contains(Obj("Blocks").GetComponentsInChildren<Collider2D>(), c => Within(c.bounds, sparkles.position, 0.001f) && !Within(c.bounds, sparkles.position, -0.001f));
        float right = -7;
        // The spotlight is sampled every frame for 700 frames; its largest x must pass 6.8 and it
        // must end back at -7, by which time the sparkles have played four times in all.
        for (int i = 0; i < 700; i++)
        {
            Run("frames 1");
            right = System.Math.Max(right, Obj("SpotLight").transform.position.x);
        }
        Assert.True(right > 6.8f);
        Assert.Equal(-7, Obj("SpotLight").transform.position.x);
        Assert.Equal(4, sparkles.GetComponent<ParticleSystem>().playCount);
    }

    /// <summary>
    /// A positive margin grows the box and a negative one shrinks it; for bounds 0 to 1 in x, a
    /// point at x = 1.0005 passes with 0.001 but fails with -0.001.
    /// </summary>
    static bool Within(Bounds b, Vector3 p, float margin) =>
        p.x >= b.min.x - margin && p.x <= b.max.x + margin && p.y >= b.min.y - margin && p.y <= b.max.y + margin;

    [Fact]
    public void SortingLayerIsSetOrItsAbsenceLogged()
    {
        PlayLevel();
        Assert.Equal("BackgroundColor", Get<SpriteRenderer>("Backdrop").sortingLayerName);
        Assert.Equal(-1, Get<SpriteRenderer>("Backdrop").sortingOrder);
        // The object Label lacks the component, so instead of a layer being set, the log must
        // carry the message naming it.
        Assert.Contains("У объекта: Label нет компонента", log.ToString());
    }
}
