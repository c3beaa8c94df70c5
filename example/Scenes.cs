using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scenes that the engine would load from its data, built in code: the objects, names, tags,
/// components and inspector values that the scripts look up or are given, the prefabs they
/// instantiate, and the UI wiring as listeners.
/// </summary>
public static class Scenes
{
    public const int Levels = 30;

    public static void Register()
    {
        SceneManager.Register("StartGame", StartGame);
        SceneManager.Register("core", Core);
        for (int i = 1; i <= Levels; i++) SceneManager.Register("LevelAdditives-" + i, Level);
    }

    static GameObject Make(string name, Transform parent, float x, float y, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.localPosition = new Vector3(x, y, 0);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>Bricks and bonuses rest at scale 0.5; their colliders are sized for it.</summary>
    static GameObject Half(GameObject go) => go.With(g => g.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f));

    static Sprite[] Sprites(params string[] names) => names.Select(n => new Sprite { name = n }).ToArray();

    static Button Button(string name, Transform parent, params UnityAction[] calls)
    {
        var button = Make(name, parent, 0, 0, typeof(Image), typeof(Button)).GetComponent<Button>();
        foreach (UnityAction call in calls) button.onClick.AddListener(call);
        return button;
    }

    static GameObject Camera() => Make("Main Camera", null, 0, 0, typeof(Camera)).With(c => { c.tag = "MainCamera"; c.transform.position = new Vector3(0, 0, -10); });

    static GameObject With(this GameObject go, Action<GameObject> set)
    {
        set(go);
        return go;
    }

    static void StartGame()
    {
        Camera();
        GameObject audio = Make("UI_audio", null, 0, 0, typeof(AudioSource), typeof(AudioSource));
        Transform canvas = Make("Canvas", null, 0, 0, typeof(RectTransform)).transform;
        Button start = Button("BtnStart", canvas), setting = Button("BtnSetting", canvas);

        GameObject figures = Make("Figures", null, 0, 0);
        var magnet = Make("Magnet", null, 0, 0).AddComponent<MagnetBrick>();
        magnet.ParentForFigures = figures;
        magnet.triangle = Make("Triangle", null, 0, 0, typeof(SpriteRenderer), typeof(Rigidbody2D)).Asset();
        magnet.circle = Make("Circle", null, 0, 0, typeof(SpriteRenderer), typeof(Rigidbody2D)).Asset();
        magnet.quad = Make("Quad", null, 0, 0, typeof(SpriteRenderer), typeof(Rigidbody2D)).Asset();

        var select = Make("LevelSelect", canvas, 0, 600, typeof(RectTransform)).AddComponent<LevelSelect>();
        select.n_Levels = Levels;
        select.scrollPanel = Make("ScrollPanel", select.transform, 0, 0, typeof(RectTransform));
        select.prefab_Grid = new GameObject("Levels", typeof(RectTransform)).Asset();
        select.prefab_LevelBtn = new GameObject("LevelButton", typeof(RectTransform)).Asset();
        Make("Outline", select.prefab_LevelBtn.transform, 0, 0, typeof(Image));
        Make("Stars", select.prefab_LevelBtn.transform, 0, 0, typeof(Image));
        Make("Number", select.prefab_LevelBtn.transform, 0, 0, typeof(Text));
        Make("Button", select.prefab_LevelBtn.transform, 0, 0, typeof(Image), typeof(Button));
        select.spriteStars = Sprites("stars-0", "stars-1", "stars-2", "stars-3");
        Button("BtnLeft", select.transform, select.BtnLeftMovingPanel);
        Button("BtnRight", select.transform, select.BtnRightMovingPanel);
        Host.drags["ScrollPanel"] = (select.StartDrag, select.EndDrag);

        GameObject panelObject = Hidden(Make("SettingsPanel", canvas, 0, 0));
        var panel = panelObject.AddComponent<SettingsPanel>();
        panel.mainMixer = new AudioMixer { name = "MainMixer" };
        panel.muteVolume = new AudioMixerSnapshot { name = "Mute", audioMixer = panel.mainMixer };
        panel.maxVolume = new AudioMixerSnapshot { name = "Max", audioMixer = panel.mainMixer };
        panel.UI_audio = audio;
        panel.sliderMusicVol = Slider("SliderMusic", panelObject.transform, panel.SetMusicVol);
        panel.sliderSfxVol = Slider("SliderSfx", panelObject.transform, panel.SetSFXVol);
        panel.checkboxMute = Make("ToggleMute", panelObject.transform, 0, 0, typeof(Toggle)).GetComponent<Toggle>();
        panel.checkboxMute.onValueChanged.AddListener(panel.SetMute);

        GameObject exitMessage = Hidden(Make("MessageExit", canvas, 0, 0));
        var exit = Make("ExitGame", null, 0, 0).AddComponent<ExitGame>();
        exit.msgExitGame = exitMessage;
        exit.msgSettingPanel = panelObject;
        exit.levelSelect = select.gameObject;
        exit.btnStart = start.gameObject;
        exit.btnSetting = setting.gameObject;
        exit.figureShow = figures;
        Button("BtnExitYes", exitMessage.transform, exit.BtnExitGame);
        Button("BtnExitNo", exitMessage.transform, () => exitMessage.SetActive(false));

        UnityAction hideMenu = () => { start.gameObject.SetActive(false); setting.gameObject.SetActive(false); figures.SetActive(false); };
        start.onClick.AddListener(() => select.SetVisibleOrGone(true));
        start.onClick.AddListener(hideMenu);
        setting.onClick.AddListener(() => panelObject.SetActive(true));
        setting.onClick.AddListener(hideMenu);
        Make("LevelSelectLoader", null, 0, 0, typeof(LevelSelectLoader));
    }

    static Slider Slider(string name, Transform parent, UnityAction<float> call)
    {
        var slider = Make(name, parent, 0, 0, typeof(Slider)).GetComponent<Slider>();
        slider.minValue = -50;
        slider.maxValue = 0;
        slider.onValueChanged.AddListener(call);
        return slider;
    }

    static void Core()
    {
        GameObject camera = Camera();
        Transform canvas = Make("Canvas", null, 0, 0, typeof(RectTransform)).transform;
        GameObject ball = Make("Ball", null, 0, -3.9f, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(GetSpeedBall), typeof(AudioSource), typeof(SpriteRenderer));
        ball.GetComponent<CircleCollider2D>().radius = 0.15f;
        Button launcher = Button("BtnLauncher", canvas);
        GameObject bita = Make("Bita", null, 0, -4.2f, typeof(BoxCollider2D), typeof(SpriteRenderer));
        bita.GetComponent<BoxCollider2D>().size = new Vector2(1.6f, 0.3f);
        var clamp = bita.AddComponent<BitaClamp>();
        clamp.ball = ball;
        clamp.btn_LauncherBall = launcher.gameObject;
        clamp.SpeedMove = 8;
        launcher.onClick.AddListener(clamp.btnLauncherBall);
        var ballControl = bita.AddComponent<BallControlFromBonus>();

        var scores = Make("Scores", canvas, 0, 0, typeof(Text), typeof(Scores)).GetComponent<Scores>();
        var levelText = Make("LevelText", canvas, 0, 0, typeof(Text), typeof(TextLevelHiden)).GetComponent<TextLevelHiden>();
        GameObject lives = Make("BallsLives", canvas, 0, 0);
        GameObject gameOver = Hidden(Make("MessageGameOver", canvas, 0, 0, typeof(ImgMessageForm)));
        var form = gameOver.GetComponent<ImgMessageForm>();
        Button("BtnGameOverRestart", gameOver.transform, form.LevelNeedRestart);
        Button("BtnGameOverMenu", gameOver.transform, form.MainMenuNeedLoaded);

        GameObject down = Make("Down", null, 0, -5.6f, typeof(BoxCollider2D), typeof(AudioSource));
        down.GetComponent<BoxCollider2D>().isTrigger = true;
        down.GetComponent<BoxCollider2D>().size = new Vector2(12, 0.5f);
        var die = down.AddComponent<BallDie>();
        die.Bita = bita;
        die.Ball = ball;
        die.CameraTremor = camera;
        die.BallsLives = lives;
        die.MessageBoxUI = gameOver;
        die.ball_1 = Make("Life-1", lives.transform, 0, 0, typeof(Image)).GetComponent<Image>();
        die.ball_2 = Make("Life-2", lives.transform, 0, 0, typeof(Image)).GetComponent<Image>();
        die.ball_3 = Make("Life-3", lives.transform, 0, 0, typeof(Image)).GetComponent<Image>();
        die.spriteBalls = Sprites("life-off", "life-on");

        GameObject gateLeft = Make("yelow-closes-left", null, -6, -3.2f, typeof(SpriteRenderer), typeof(BoxCollider2D));
        GameObject gateRight = Make("yelow-closes-right", null, 6, -3.2f, typeof(SpriteRenderer), typeof(BoxCollider2D));
        GameObject timer = Make("Bonus-4-Timer", canvas, 0, 0, typeof(Image));
        GameObject spot = Make("SpotLight", null, -7, 0, typeof(SpriteRenderer));
        GameObject stvorki = Make("Stvorki", null, 0, 0, typeof(SpriteRenderer));

        GameObject control = Make("GameControl", null, 0, 0, typeof(ManagerGroupDestroyer));
        var bonuses = control.AddComponent<BonusCenterWork>();
        bonuses.GateLeft = gateLeft.transform;
        bonuses.GateRight = gateRight.transform;
        bonuses.BonusTimerYellow = timer;
        var rockets = control.AddComponent<RocketLauncher>();
        rockets.rocketRed = Rocket("RocketRed", false);
        rockets.rocketGreen = Rocket("RocketGreen", true);
        rockets.rocketBlue = Rocket("RocketBlue", false);
        bonuses.btnBonusOneUI = RocketButton("BtnRocketRed", canvas, rockets.BtnRocketRedStart, () => bonuses.BonusCounterDecrease("Red"), ballControl.btnLaunchRocket);
        bonuses.btnBonusTwoUI = RocketButton("BtnRocketGreen", canvas, rockets.BtnRocketGreenStart, () => bonuses.BonusCounterDecrease("Green"), ballControl.btnLaunchRocket);
        bonuses.btnBonusThreeUI = RocketButton("BtnRocketBlue", canvas, rockets.BtnRocketBlueStart, () => bonuses.BonusCounterDecrease("Blue"), ballControl.btnLaunchRocket);

        var paused = control.AddComponent<MessagePaused>();
        GameObject pausePanel = Hidden(Make("PausePanel", canvas, 0, 0));
        Button("BtnPause", canvas, paused.Paused, () => pausePanel.SetActive(true));
        Button("BtnResume", pausePanel.transform, paused.UnPaused, () => pausePanel.SetActive(false));
        Button("BtnRestart", pausePanel.transform, paused.RestartLevel);
        Button("BtnQuit", pausePanel.transform, paused.Quit);

        var fixedTime = control.AddComponent<SetFixedTime>();
        fixedTime.numFixedTime = 0.01f;
        Button("BtnSetFixedTime", canvas, fixedTime.btn_SetFixedTime);
        Button("BtnUnSetFixedTime", canvas, fixedTime.btn_UnSetFixedTime);

        GameObject ended = Hidden(Make("MessageGameEnded", canvas, 0, 0, typeof(GameEnded)));
        Button("BtnGameEnded", ended.transform, ended.GetComponent<GameEnded>().btnGameEnded);
        GameObject win = Hidden(Make("MessageYouWin", canvas, 0, 0));
        var complete = win.AddComponent<LevelComplete>();
        complete.msgGameEnded = ended;
        complete.stvorkiHide = stvorki;
        complete.getCurrentScore = scores;
        complete.getCurrentBalls = die;
        complete.score = Make("WinScore", win.transform, 0, 0, typeof(Text)).GetComponent<Text>();
        complete.stars = Make("WinStars", win.transform, 0, 0, typeof(Image)).GetComponent<Image>();
        complete.spriteStars = Sprites("stars-0", "stars-1", "stars-2", "stars-3", "stars-4");
        Button("BtnNext", win.transform, complete.StartNextLevel);

        var loader = control.AddComponent<SceneLoadControl>();
        loader.MessageYouWin = win;
        loader.Ball = ball;
        loader.SpotLightFX = spot.transform;
        loader.LevelText = levelText;
    }

    static GameObject RocketButton(string name, Transform canvas, params UnityAction[] calls)
    {
        Button button = Button(name, canvas, calls);
        Make(name + "Count", button.transform, 0, 0, typeof(Text));
        return button.gameObject;
    }

    static GameObject Rocket(string name, bool green)
    {
        GameObject explosion = Make(name.Replace("Rocket", "Explosion"), null, 0, 0, typeof(CircleCollider2D), typeof(ParticleSystem), typeof(ExplosionRocket)).Asset();
        explosion.tag = "Rocket";
        explosion.GetComponent<CircleCollider2D>().isTrigger = true;
        explosion.GetComponent<ExplosionRocket>().isGreenRocket = green;
        GameObject rocket = Make(name, null, 0, -5.5f, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(RocketMove)).Asset();
        rocket.tag = "Rocket";
        rocket.GetComponent<BoxCollider2D>().isTrigger = true;
        var move = rocket.GetComponent<RocketMove>();
        move.speed = 3;
        move.rocketExplosion = explosion;
        move.RocketGreen = green;
        move.countDestructBick = 3;
        return rocket;
    }

    static BrickDestroy Brick(string name, Transform parent, float x, float y)
    {
        GameObject brick = Half(Make(name, parent, x, y, typeof(BoxCollider2D), typeof(SpriteRenderer)));
        brick.GetComponent<BoxCollider2D>().size = new Vector2(2, 1);
        return brick.AddComponent<BrickDestroy>();
    }

    static GameObject Sprite(string name, Transform parent, float x, float y, params Type[] types) =>
        Make(name, parent, x, y, new[] { typeof(SpriteRenderer) }.Concat(types).ToArray());

    /// <summary>One layout for every level, holding each part of a level the scripts offer.</summary>
    static void Level()
    {
        GameObject blocks = Make("Blocks", null, 0, 0, typeof(YouWin), typeof(AudioSource));
        blocks.AddComponent<FxForBrick>().particlesPrefab = Make("Sparkles", null, 0, 0, typeof(ParticleSystem)).Asset();
        Transform wall = Make("Wall", blocks.transform, 0, 0).transform;
        Brick("Brick-1", wall, -1.5f, 3);
        Brick("Brick-2", wall, 0, 3);
        Brick("Brick-3", wall, 1.5f, 3).FX_Explosion = Make("BrickFx", null, 0, 0, typeof(ParticleSystem)).Asset();
        BrickDestroy multi = Brick("BrickMulti", blocks.transform, 0, 2);
        multi.number_collision_destroy = 3;
        multi.spriteDestroy = Sprites(Enumerable.Range(1, 4).SelectMany(g => "abcd".Select(c => g + "-" + c)).ToArray());
        GameObject groupExplosion = Make("GroupExplosion", null, 0, 0, typeof(CircleCollider2D), typeof(GroupDestroyer)).Asset();
        groupExplosion.GetComponent<CircleCollider2D>().isTrigger = true;
        foreach (var (name, x) in new[] { ("BrickGroup-1a", -1f), ("BrickGroup-1b", -0.4f) })
        {
            BrickDestroy brick = Brick(name, blocks.transform, x, 1);
            brick.GroupNumberDestroy = 1;
            brick.GroupExplosion = groupExplosion;
        }

        foreach (var (color, x) in new[] { ("Red", -2f), ("Green", -1f), ("Blue", 0f) })
            Half(Sprite("bonus-" + color.ToLower(), blocks.transform, x, 0, typeof(CircleCollider2D), typeof(AudioSource), typeof(Bonus)))
                .With(b => { b.GetComponent<CircleCollider2D>().isTrigger = true; b.GetComponent<CircleCollider2D>().radius = 1; b.GetComponent<Bonus>().BonusColor = color; });
        GameObject smallBall = Hidden(Sprite("BallSmall", null, 0, 0, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(ParticleSystem), typeof(BallGenerateSmall))).Asset();
        var five = Half(Sprite("bonus-five", blocks.transform, 1, 0, typeof(BoxCollider2D), typeof(AudioSource))).AddComponent<BonusFive>();
        five.GetComponent<BoxCollider2D>().isTrigger = true;
        five.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
        five.BallCount = 3;
        five.BallSmallObject = smallBall.GetComponent<BallGenerateSmall>();
        five.iconBallBonus = Sprites("balls-2", "balls-3", "balls-4");
        var gate = Half(Sprite("bonus-gate", blocks.transform, 2, 0, typeof(CircleCollider2D), typeof(AudioSource), typeof(GateCloseOpen))).GetComponent<CircleCollider2D>();
        gate.isTrigger = true;
        gate.radius = 1;

        GameObject cluster = Make("Cluster", blocks.transform, 1.5f, 1, typeof(CircleCollider2D), typeof(AudioSource));
        GameObject icon = Sprite("ClusterIcon", cluster.transform, 0, 0);
        Sprite("ClusterIconGlow", icon.transform, 0, 0);
        for (int i = 1; i <= 4; i++) Brick("ClusterBrick-" + i, cluster.transform, i % 2 == 0 ? 0.5f : -0.5f, i <= 2 ? 0.3f : -0.3f);
        var expand = cluster.AddComponent<ExpandBricks>();
        expand.ColliderEnabled = true;
        expand.timeStartAnimation = 0.5f;
        expand.IconForExpand = icon;

        var mover = Sprite("Mover", null, 0.5f, -1, typeof(BoxCollider2D)).AddComponent<MovingCycled>();
        Sprite("MoverPart", mover.transform, 0, 0);
        mover.isCycled = true;
        mover.numberTimes = 2;
        mover.delayOnScreen = 1;
        mover.delayOffScreen = 1;
        Sprite("Flyer", null, -2.5f, -1.5f, typeof(BoxCollider2D)).AddComponent<MovingFromRandomPos>().TimeStartMoving = 1;
        var flyer = Sprite("FlyerOnDestroy", null, 2.5f, -1.5f, typeof(BoxCollider2D)).AddComponent<MovingFromRandomPos>();
        flyer.ReactOnDestroy = true;
        flyer.rootObject = wall;
        flyer.numBricks = 3;
        var spinner = Sprite("Spinner", null, -2, -2.2f).AddComponent<RotateObject>();
        spinner.RandomDirectionRotation = true;
        spinner.AddRandomSpeed = 10;
        Sprite("Circler", null, 2, -2.2f, typeof(RotateInCircle));
        Sprite("Turret", null, 0, -2.5f, typeof(RotationToTarget));
        var decor = Sprite("Decor", null, 0, 4.2f).AddComponent<DestroyAuto>();
        decor.rootObject = wall.gameObject;
        decor.timeOut = 0.5f;
        Sprite("Comet", null, 3, 6).AddComponent<DestroyAuto>().AutoDestroyOffScreen = true;
        GameObject hidden = Sprite("Hidden", null, 0, 3.8f);
        var enabler = Make("Enabler", null, 0, 0).AddComponent<EnabledAuto>();
        enabler.rootObject = wall.gameObject;
        enabler.rootEnabledObject = hidden;
        enabler.timeOut = 0.5f;
        var backdrop = Sprite("Backdrop", null, 0, 0).AddComponent<SortingLayerObject>();
        backdrop.sortingLayerName = SortingLayerObject.LayersEnum.BackgroundColor;
        backdrop.orderInLayer = -1;
        Make("Label", null, 0, 0, typeof(SortingLayerObject));
    }
}
