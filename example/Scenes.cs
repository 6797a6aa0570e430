/*
 * Builds the game's three scenes and their prefabs in code, as Unity's scene files would: the
 * objects, names, tags, layers, components and field values the scripts look up, blank sprites and
 * sounds, and the buttons wired to the scripts' handlers.
 */
using System;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene objects are created afresh each time a builder runs, while prefabs go through Asset and
/// are reused across loads.
/// </summary>
public static class Scenes
{
    /// <summary>Address of the network time services, set by the start.</summary>
    public static string TimeAddress;

    /// <summary>
    /// These names are the ones LoadScene takes: the start loads "Menu", and "MultiplayerScene" is
    /// built by Multiplayer; TimeAddress has to be set before Menu is built, as the start does.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register("Menu", Menu);
        SceneManager.Register("Game", Game);
        SceneManager.Register("MultiplayerScene", Multiplayer);
    }

    // ---------------------------------------------------------------- Menu
    static void Menu()
    {
        MainCamera();
        Add<InstSky>(Obj("InstSky"), s => s.clouds = new[] { Blank("cloud1"), Blank("cloud2"), Blank("cloud3") });
        Add<OptionsManager>(Obj("OptionsManager"), o => { o.audioMixer = new AudioMixer { name = "MainMixer" }; o.versionOptionsFile = 1; });

        // The rocket, coin and power-up prefabs go through Asset, so one set is shared by the
        // three planes and reused when the menu is built again.
        GameObject rocket = Asset("Rocket", () => RocketPrefab(false)), coin = Asset("Coin", () => CoinPrefab(false));
        GameObject shield = Asset("Shield", () => PowerUpPrefab("Shield", "Shield", false)), boost = Asset("Boost", () => PowerUpPrefab("Boost", "Boost", false)),
            zone = Asset("NegativeZone", () => PowerUpPrefab("NegativeZoneDopFunction", "NegativeZone", false));
        // Builds one shop entry, caching the plane prefab under its sprite name;
        // Plane("plane_fighter", 1.2f, 1.1f, 500) gives speed 1.2, turn 1.1 and a price of 500
        // coins.
        FlyInfo Plane(string sprite, float speed, float turn, int gold) => new FlyInfo
        {
            objectFly = Asset(sprite, () => PlanePrefab(sprite, rocket, coin, shield, boost, zone)), spriteFly = Blank(sprite),
            speedFly = speed, turnSpeed = turn, goldFly = gold
        };
        Add<AllInfoGamer>(Obj("AllInfoGamer"), a =>
        {
            // Array order is the shop order, and the first plane costs 0 coins.
            a.flyInfo = new[] { Plane("plane_biplane", 1f, 1f, 0), Plane("plane_fighter", 1.2f, 1.1f, 500), Plane("plane_jet", 1.4f, 1.3f, 1500) };
            // Both time URLs are paths under the same TimeAddress, so one service answers both.
            a.urlTimeYandex = TimeAddress + "/time";
            a.urlTimeWorldClockApi = TimeAddress + "/filetime";
        });
        Obj("ADSManager").AddComponent<ADSManager>();
        AnimWndowMenu anim = AnimWindow();

        // The root canvas holds MenuManager and an AudioSource; that AudioSource is the click each
        // sub-panel's back button plays.
        GameObject canvas = Ui("Canvas", null);
        MenuManager menu = canvas.AddComponent<MenuManager>();
        AudioSource click = canvas.AddComponent<AudioSource>();
        menu.panelActive = canvas;
        GameObject info = InfoWindow(canvas);
        menu.InfoWindow = info;

        // The four panels are created, hidden, before the main panel so its buttons can capture
        // them; their contents are filled in further down.
        GameObject options = Panel(canvas, "PanelOptions", anim, click), upgrades = Panel(canvas, "PanelUpgrades", anim, click),
            quests = Panel(canvas, "PanelQuestion", anim, click), score = Panel(canvas, "PanelScore", anim, click);

        GameObject main = Ui("PanelMenu", canvas);
        menu.panelAnim = main;
        menu.coinText = Label(main, "TextCoin");
        menu.bestScoreText = Label(main, "TextBestScore");
        menu.imageFly = Picture(main, "ImageFly", "plane_biplane");
        menu.imageSpeed = Ui("ImageSpeed", main);
        menu.imageSpeedText = Label(menu.imageSpeed, "TextSpeed");
        menu.imageRotation = Ui("ImageRotation", main);
        menu.imageRotationText = Label(menu.imageRotation, "TextRotation");
        menu.leftButton = Btn(main, "ButtonLeft", () => menu.ButtonLeftRight(-1));
        menu.rightButton = Btn(main, "ButtonRight", () => menu.ButtonLeftRight(1));
        // The last argument is an idText: above 0, Btn adds a localized "Text" child; 0 adds none.
        menu.buttonPlay = Btn(main, "ButtonPlay", menu.Play, 1);
        menu.buttonGold = Btn(main, "ButtonGold", menu.ButtonGoldMagazin);
        menu.textGold = Label(menu.buttonGold.gameObject, "TextGold");
        // The bomb button's label child becomes the manager's bomb-count text.
        menu.buttonNumbText = Label(Btn(main, "ButtonBomb", menu.AddBombButton).gameObject, "TextBomb");
        Btn(main, "ButtonVideo", menu.ADSButton);
        Btn(main, "ButtonOptions", () => anim.ActiveWindow(options), 2);
        Btn(main, "ButtonUpgrades", () => anim.ActiveWindow(upgrades), 3);
        Btn(main, "ButtonScore", () => anim.ActiveWindow(score), 6);
        Btn(main, "ButtonMultiplayer", menu.StartMultiplayer, 28);
        // A hold button: ShowSave(true) on pointer down and ShowSave(false) on pointer up, which
        // the commands "press ButtonSave" and "release ButtonSave" reach.
        Held(main, "ButtonSave", () => menu.ShowSave(true), () => menu.ShowSave(false));
        Btn(main, "ButtonExit", menu.ExitGame);
        // Btn gets no listener because the ButtonQuestion component only exists after being added
        // to the button Btn returns; ButtonPress is wired on the next line.
        ButtonQuestion questButton = Btn(main, "ButtonQuestion", null, 4).gameObject.AddComponent<ButtonQuestion>();
        questButton.GetComponent<Button>().onClick.AddListener(questButton.ButtonPress);
        // The quest marker starts hidden.
        questButton.infoVizionQuestion = Ui("MarkerQuestion", questButton.gameObject, false);
        questButton.infoTextVizionQuestion = Label(questButton.infoVizionQuestion, "TextMarker");
        questButton.PannelQuestion = quests;

        OptionsPanelManager o = options.AddComponent<OptionsPanelManager>();
        Label(options, "TextOptions", "", 2);
        // Two GPS sprites, signed-out first, while the button itself starts on the plain "button"
        // sprite.
        o.GPSButtonSprite = new[] { Blank("gps_signed_out"), Blank("gps_signed_in") };
        o.ButtonGPS = Btn(options, "ButtonGPS", o.ClickButtonGPS);
        // The flag and control sprites are arrays for the options manager; its images start on
        // flag_en and control_buttons.
        o.languageIcon = new[] { Blank("flag_en"), Blank("flag_ru"), Blank("flag_uk") };
        Label(options, "TextLanguage", "", 17);
        Btn(options, "ButtonLanguageLeft", () => o.LanguageInput(-1));
        o.languageSprite = Picture(options, "ImageLanguage", "flag_en");
        Btn(options, "ButtonLanguageRight", () => o.LanguageInput(1));
        o.typeInpytSprite = new[] { Blank("control_joystick"), Blank("control_buttons") };
        Label(options, "TextControl", "", 34);
        Btn(options, "ButtonControlLeft", () => o.DropTypeControl(-1));
        o.typeInputImage = Picture(options, "ImageControl", "control_buttons");
        Btn(options, "ButtonControlRight", () => o.DropTypeControl(1));
        Label(options, "TextSound", "", 23);
        o.onSound = Blank("sound_on");
        o.offSound = Blank("sound_off");
        o.soundsOnOff = Btn(options, "ButtonSound", o.MusickOnOff).gameObject;
        // The slider runs from -80 to 0; its listener drops the passed value and calls
        // SoundValueControl with no argument.
        Slider slider = Ui("SliderSound", options).AddComponent<Slider>();
        slider.minValue = -80;
        slider.maxValue = 0;
        slider.onValueChanged.AddListener(v => o.SoundValueControl());
        // The options manager gets the slider's GameObject, not the Slider component.
        o.sliderTypeControl = slider.gameObject;
        Btn(options, "ButtonPrivacy", o.ButtonPrivatePolitecy);

        LvlUpPanelManager lvl = upgrades.AddComponent<LvlUpPanelManager>();
        Label(upgrades, "TextUpgrades", "", 3);
        Label(upgrades, "LabelShield", "", 14);
        lvl.timeTextShield = Label(upgrades, "TextShield");
        // Each upgrade button passes its power-up key to AddSeconds: "shield", "boost" or
        // "negativeZone".
        Btn(upgrades, "ButtonShield", () => lvl.AddSeconds("shield"));
        Label(upgrades, "LabelBoost", "", 15);
        lvl.timeTextBoost = Label(upgrades, "TextBoost");
        Btn(upgrades, "ButtonBoost", () => lvl.AddSeconds("boost"));
        Label(upgrades, "LabelNegativeZone", "", 16);
        lvl.timeTextNegativeZone = Label(upgrades, "TextNegativeZone");
        Btn(upgrades, "ButtonNegativeZone", () => lvl.AddSeconds("negativeZone"));

        QuestionPanelManager q = quests.AddComponent<QuestionPanelManager>();
        Label(quests, "TextQuests", "", 4);
        q.panelsQuestion = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // slot copies i for the closure; a lambda capturing the loop variable itself would see
            // its final value 3 when clicked.
            int slot = i;
            GameObject p = Ui("Quest" + (i + 1), quests);
            Label(p, "TextQuestion");
            Label(p, "TextCoinQuestion");
            Btn(p, "ButtonCompleted", () => q.ButtonCompleted(slot));
            Picture(p, "PanelCompleted", "quest_done");
            // Slot and array index match, so ButtonCompleted(1) belongs to Quest2.
            q.panelsQuestion[i] = p;
        }
        q.timeNewQuestion = Label(quests, "TextTimeQuestion");

        ScorePanelManager s = score.AddComponent<ScorePanelManager>();
        Label(score, "TextScore", "", 6);
        Btn(score, "ButtonLeaderboard", s.ScoreGlobal);
        Btn(score, "ButtonAchievements", s.Achievements);
    }

    static GameObject InfoWindow(GameObject canvas)
    {
        // The dialog starts hidden and its three buttons get no listeners here; the InfoWindow
        // component is handed the buttons themselves.
        GameObject info = Ui("InfoWindow", canvas, false);
        InfoWindow w = info.AddComponent<InfoWindow>();
        info.AddComponent<PanelActive>();
        w.windowText = Label(info, "TextWindow");
        w.buttonNo = Btn(info, "ButtonNo", null);
        w.buttonOk = Btn(info, "ButtonOk", null);
        w.buttonOkCentral = Btn(info, "ButtonOkCentral", null);
        return info;
    }

    /// <summary>A panel that opens over the menu: PanelActive, and a ButtonBack that closes it.</summary>
    static GameObject Panel(GameObject canvas, string name, AnimWndowMenu anim, AudioSource click)
    {
        // Each panel starts hidden; the ButtonBack closure captures p, so it closes its own panel
        // through the window animator and then plays the shared click.
        GameObject p = Ui(name, canvas, false);
        p.AddComponent<PanelActive>();
        Btn(p, "ButtonBack", () => { anim.DeactiveWindow(p); click.Play(); });
        return p;
    }

    // ---------------------------------------------------------------- Game
    static void Game()
    {
        GameObject cam = MainCamera();
        EdgeMarkers(cam);
        // The virtual camera and CamTarget share one object.
        Obj("CM vcam1").AddComponent<CinemachineVirtualCamera>().gameObject.AddComponent<CamTarget>();
        Obj("InstAirplane").AddComponent<InstAirplane>();
        AnimWndowMenu anim = AnimWindow();

        GameObject canvas = Ui("Canvas", null);
        // The game canvas is tagged "Finish", which the menu's canvas is not.
        canvas.tag = "Finish";
        ControlManager control = canvas.AddComponent<ControlManager>();
        HUDGameStats hud = canvas.AddComponent<HUDGameStats>();
        QuestionLogickAndHUDManager questHud = canvas.AddComponent<QuestionLogickAndHUDManager>();
        // The ScorePanelManager on this canvas serves the dead screen's leaderboard button further
        // down.
        ScorePanelManager score = canvas.AddComponent<ScorePanelManager>();
        canvas.AddComponent<AudioSource>();
        control.panelActive = canvas;

        GameObject panelHud = Ui("PanelHUD", canvas);
        hud.timePlayText = Label(panelHud, "TextTime");
        hud.coinText = Label(panelHud, "TextCoin");
        control.buttonNumbText = Label(Btn(panelHud, "ButtonBomb", control.BombButton).gameObject, "TextBomb");
        // The pause panel starts hidden; control.Pause runs both when it opens and when its
        // ButtonBack closes it.
        GameObject pause = Ui("PanelPause", canvas, false);
        pause.AddComponent<PanelActiveGame>();
        Btn(panelHud, "ButtonPause", () => { control.Pause(); anim.ActiveWindow(pause); });
        Btn(pause, "ButtonBack", () => { control.Pause(); anim.DeactiveWindow(pause); });
        Btn(pause, "ButtonRestart", control.Restart);
        Btn(pause, "ButtonMenu", control.Menu);

        GameObject panelControl = Ui("PanelControl", canvas);
        // Both control schemes are built, the joystick image and the held left and right buttons,
        // where a release calls the matching Exit handler.
        control.objJoysrick = Picture(panelControl, "Joystick", "joystick").gameObject;
        control.objButton = Ui("ControlButtons", panelControl);
        Held(control.objButton, "ButtonLeft", control.Left, control.LeftExit);
        Held(control.objButton, "ButtonRight", control.Right, control.RightExit);
        // The HUD gets the HUD and control panels as one array.
        hud.allFalseObj = new[] { panelHud, panelControl };

        questHud.questionTextCompleted = Label(canvas, "TextQuestionCompleted");
        // The completion text exists from the start but is hidden.
        questHud.questionTextCompleted.gameObject.SetActive(false);

        GameObject dopLife = Ui("PanelDopLife", canvas, false);
        PanelDopLifeScript offer = dopLife.AddComponent<PanelDopLifeScript>();
        dopLife.AddComponent<PanelActiveGame>();
        Label(dopLife, "TextDopLife", "", 35);
        Btn(dopLife, "ButtonVideo", offer.ButtonVideo);
        // This ButtonBack calls the offer's ButtonNo instead of closing through the window
        // animator.
        Btn(dopLife, "ButtonBack", offer.ButtonNo);
        hud.panelDopLife = dopLife;

        GameObject dead = Ui("PanelDead", canvas, false);
        hud.deadTime = Label(dead, "TextDeadTime");
        hud.deadCoin = Label(dead, "TextDeadCoin");
        hud.deadScore = Label(dead, "TextDeadScore");
        // The new-best-score label is localized and starts hidden.
        hud.newBestScore = Label(dead, "NewBestScore", "", 36).gameObject;
        hud.newBestScore.SetActive(false);
        Btn(dead, "ButtonRestart", control.Restart);
        Btn(dead, "ButtonMenu", control.Menu);
        // deadPanel is an array holding the one dead panel.
        hud.deadPanel = new[] { dead };
        // The leaderboard button sits on the canvas itself, outside the dead panel, and starts
        // hidden.
        hud.scoreButton = Btn(canvas, "ButtonScore", score.ScoreGlobal);
        hud.scoreButton.gameObject.SetActive(false);
    }

    // ---------------------------------------------------------------- MultiplayerScene
    static void Multiplayer()
    {
        GameObject cam = MainCamera();
        EdgeMarkers(cam);
        // Both multiplayer scripts sit on the camera object.
        TestGPGSMultiLogick logic = cam.AddComponent<TestGPGSMultiLogick>();
        cam.AddComponent<GPGSMultiplayer>();
        GameObject target = Obj("CamTargetPoint");
        CinemachineVirtualCamera vcam = Obj("CM vcam1").AddComponent<CinemachineVirtualCamera>();
        // The virtual camera follows CamTargetPoint, and CamTarget, with multiplay set, is handed
        // that same point.
        vcam.Follow = target.transform;
        Add<CamTarget>(vcam.gameObject, c => { c.multiplay = true; c.target = target; });
        // The returned animator is not needed here; the call only builds the tagged AnimWindow
        // object.
        AnimWindow();

        // The spawner prefab is cached under "InstObject"; its pickups are built with multiplayer
        // set and outside Asset, so they never reuse the single-player "Rocket" and "Coin"
        // entries.
        logic.InstObject = Asset("InstObject", () => Engine.Prefab(Add<InstObjectMultiplayer>(Obj("InstObject"), i =>
        {
            i.coin = CoinPrefab(true);
            i.shield = PowerUpPrefab("Shield", "Shield", true);
            i.boost = PowerUpPrefab("Boost", "Boost", true);
            i.negativeZone = PowerUpPrefab("NegativeZoneDopFunction", "NegativeZone", true);
            i.rocket = RocketPrefab(true);
        }).gameObject));

        GameObject canvas = Ui("Canvas", null);
        ControlManagerMultiplayer control = canvas.AddComponent<ControlManagerMultiplayer>();
        canvas.AddComponent<AudioSource>();
        control.panelActive = canvas;

        GameObject game = Ui("PanelGame", canvas);
        logic.panelGame = game;
        logic.coinNumb0 = Label(game, "TextCoin0");
        logic.coinNumb1 = Label(game, "TextCoin1");
        logic.timeGame = Label(game, "TextTime");
        logic.otherGamerName = Label(game, "TextOtherName");
        // The same control widgets as the single-player game, placed inside PanelGame.
        control.buttonNumbText = Label(Btn(game, "ButtonBomb", control.BombButton).gameObject, "TextBomb");
        control.objJoysrick = Picture(game, "Joystick", "joystick").gameObject;
        control.objButton = Ui("ControlButtons", game);
        Held(control.objButton, "ButtonLeft", control.Left, control.LeftExit);
        Held(control.objButton, "ButtonRight", control.Right, control.RightExit);

        GameObject panelInfo = Ui("PanelInfo", canvas);
        logic.panelInfo = panelInfo;
        logic.panelInfoText = Label(panelInfo, "TextInfo");
        logic.imageLoading = Picture(panelInfo, "ImageLoading", "loading").gameObject;
        // The opponent's picture starts inactive, and the next lines hide their name and the
        // restart button.
        logic.player2Image = Picture(panelInfo, "ImagePlayer2", "avatar", false);
        logic.player2Name = Label(panelInfo, "TextPlayer2");
        logic.player2Name.gameObject.SetActive(false);
        logic.buttonMenu = Btn(panelInfo, "ButtonMenu", logic.ExitMenu).gameObject;
        logic.buttonRestart = Btn(panelInfo, "ButtonRestart", logic.Restart).gameObject;
        logic.buttonRestart.SetActive(false);
        // The description panel starts shown, while the start and end panels below start hidden.
        logic.panelOpisanie = Ui("PanelOpisanie", canvas);
        Label(logic.panelOpisanie, "TextOpisanie", "", 28);

        logic.panelStart = Ui("PanelStart", canvas, false);
        Btn(logic.panelStart, "ButtonExitGame", logic.ExitGame);

        GameObject end = Ui("PanelEndGame", canvas, false);
        logic.panelEndGame = end;
        logic.panelEndGameText = Label(end, "TextEnd");
        logic.deadTime = Label(end, "TextDeadTime");
        logic.deadCoin = Label(end, "TextDeadCoin");
        logic.deadVS = Label(end, "TextDeadVS");
        logic.deadScore = Label(end, "TextDeadScore");
        Btn(end, "ButtonRestart", logic.Restart);
        Btn(end, "ButtonMenu", logic.ExitMenu);
    }

    // ---------------------------------------------------------------- prefabs
    static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

    /// <summary>Prefabs are assets: each is built once, and again only after the engine was reset.</summary>
    static GameObject Asset(string key, Func<GameObject> build)
    {
        // A missing key, or a cached prefab that compares equal to null as a destroyed Unity
        // object does, triggers a fresh build that replaces the entry.
        if (!assets.TryGetValue(key, out GameObject g) || g == null) assets[key] = g = build();
        return g;
    }

    static GameObject PlanePrefab(string sprite, GameObject rocket, GameObject coin, GameObject shield, GameObject boost, GameObject zone)
    {
        // The root holds the Player tag, the physics body and the sound; the visible body is a
        // child with its own layer and collider.
        GameObject plane = Obj("Airplane", null, "Player");
        plane.AddComponent<Rigidbody2D>();
        plane.AddComponent<AudioSource>();
        GameObject body = Obj("Sprite", plane);
        body.layer = 8;
        body.AddComponent<SpriteRenderer>().sprite = Blank(sprite);
        // A triangle one unit wide and one tall, nose at y 0.6 and base at y -0.4.
        body.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(0, 0.6f), new Vector2(-0.5f, -0.4f), new Vector2(0.5f, -0.4f) };
        GameObject shieldCircle = Ui("ShieldCircle", plane, false);
        Picture(shieldCircle, "Shield", "shield_circle");
        // Both start inactive; the zone carries the "NegativeZone" tag and a circle collider of
        // radius 4.
        GameObject negativeZone = Obj("NegativeZone", plane, "NegativeZone", false);
        negativeZone.AddComponent<CircleCollider2D>().radius = 4;
        Picture(negativeZone, "negativeZone", "negative_zone");
        // The two explosion effects start off while the detonator effect starts on.
        GameObject[] explosions = { Particles("Explosion", plane, false), Particles("ExplosionSmoke", plane, false) };
        GameObject detonator = Particles("Detonator", plane, true);
        Add<ControlPlayer>(plane, c =>
        {
            c.spriteObj = body;
            c.explosition = explosions;
            c.detonatorBomb = detonator;
            c.ShieldCircle = shieldCircle;
            c.negativeZoneObj = negativeZone;
        });
        // The three spawners on the plane get the prefabs passed in, the same ones for every
        // plane.
        Add<InstRocket_v1>(plane, i => i.rocket = rocket);
        Add<InstCoin>(plane, i => i.coin = coin);
        Add<InstDopFunction>(plane, i => { i.shield = shield; i.boost = boost; i.negativeZone = zone; });
        // The plane goes through Engine.Prefab and that result is what Asset caches.
        return Engine.Prefab(plane);
    }

    static GameObject RocketPrefab(bool multiplayer)
    {
        GameObject r = Obj("Rocket", null, "Rocket");
        // Drag 3 and a 0.3 by 1 capsule; the sprite child starts with no sprite, and the two
        // looks, "rocket" and "rocket_fast", go to the rocket script.
        r.AddComponent<Rigidbody2D>().drag = 3;
        r.AddComponent<CapsuleCollider2D>().size = new Vector2(0.3f, 1);
        r.AddComponent<ParticleSystem>();
        r.AddComponent<AudioSource>();
        GameObject sprite = Obj("Sprite", r);
        sprite.AddComponent<SpriteRenderer>();
        GameObject[] explosion = { Particles("Explosion", r, false) };
        Sprite[] looks = { Blank("rocket"), Blank("rocket_fast") };
        // Single-player rockets get Rocket_v1; multiplayer rockets get RocketMultiplayer and
        // OtherRocketMultiplayer on one object, sharing the same looks, sprite child and explosion
        // array, with sounds only on the first.
        if (!multiplayer)
        {
            Add<Rocket_v1>(r, x =>
            {
                x.spriteRocketVision = looks; x.spriteRocket = sprite; x.explosion = explosion;
                x.flyAudio = Clip("rocket_fly"); x.flyClearAudio = Clip("rocket_out"); x.deathAudio = Clip("rocket_explosion");
            });
        }
        else
        {
            Add<RocketMultiplayer>(r, x =>
            {
                x.spriteRocketVision = looks; x.spriteRocket = sprite; x.explosion = explosion;
                x.flyAudio = Clip("rocket_fly"); x.flyClearAudio = Clip("rocket_out"); x.deathAudio = Clip("rocket_explosion");
            });
            Add<OtherRocketMultiplayer>(r, x => { x.spriteRocketVision = looks; x.spriteRocket = sprite; x.explosion = explosion; });
        }
        return Engine.Prefab(r);
    }

    static GameObject CoinPrefab(bool multiplayer)
    {
        GameObject c = Obj("Coin", null, "Coin");
        c.AddComponent<CircleCollider2D>().radius = 0.5f;
        c.AddComponent<SpriteRenderer>().sprite = Blank("coin");
        c.AddComponent<AudioSource>();
        // The coin body is the same in both modes; only the pickup script differs.
        if (multiplayer) c.AddComponent<CoinMultiplayerLogick>(); else c.AddComponent<Coin>();
        return Engine.Prefab(c);
    }

    static GameObject PowerUpPrefab(string tag, string function, bool multiplayer)
    {
        // The tag is also the object's name and, lowercased, its sprite name:
        // "NegativeZoneDopFunction" gives sprite "negativezonedopfunction", while the script's
        // function name is "NegativeZone".
        GameObject p = Obj(tag, null, tag);
        p.AddComponent<CircleCollider2D>().radius = 0.7f;
        p.AddComponent<SpriteRenderer>().sprite = Blank(tag.ToLowerInvariant());
        p.AddComponent<AudioSource>();
        if (multiplayer) p.AddComponent<DopFunctionMultiplayer>().dopFunctionName = function;
        else p.AddComponent<DopFunctionScript>().dopFunctionName = function;
        return Engine.Prefab(p);
    }

    // ---------------------------------------------------------------- parts shared by the scenes
    static GameObject MainCamera()
    {
        // The MainCamera tag is what lets Camera.main, which the show command reads, find this
        // camera; it sits at z -10.
        GameObject cam = Obj("Main Camera", null, "MainCamera");
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<SizeZone>();
        return cam;
    }

    /// <summary>HUDIcon under the camera: an 800 by 600 rect, markers from a 40-wide icon prefab.</summary>
    static void EdgeMarkers(GameObject cam)
    {
        // The marker rect is 800 by 600 under the camera; the 40 by 40 icon prefab is built once
        // under "Icon", and HUDIcon gets its Image and the Icons parent.
        GameObject hud = Ui("HUDIcon", cam);
        ((RectTransform)hud.transform).sizeDelta = new Vector2(800, 600);
        GameObject icon = Asset("Icon", () =>
        {
            GameObject g = Ui("Icon", null);
            ((RectTransform)g.transform).sizeDelta = new Vector2(40, 40);
            g.AddComponent<Image>().sprite = Blank("marker");
            return Engine.Prefab(g);
        });
        GameObject icons = Ui("Icons", hud);
        Add<HUDIcon>(hud, h => { h.iconParent = icons; h.icon = icon.GetComponent<Image>(); });
    }

    static AnimWndowMenu AnimWindow()
    {
        GameObject anim = Ui("AnimWindow", null);
        // Each scene gets one window animator on an object tagged "AnimWindow".
        anim.tag = "AnimWindow";
        return anim.AddComponent<AnimWndowMenu>();
    }

    static GameObject Obj(string name, GameObject parent = null, string tag = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        // worldPositionStays false keeps the new object's local transform at its defaults under
        // the parent.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        if (tag != null) g.tag = tag;
        // The active flag is applied last, so an object meant to start hidden is parented and
        // tagged first.
        g.SetActive(active);
        return g;
    }

    static GameObject Ui(string name, GameObject parent, bool active = true)
    {
        // Passing RectTransform to the constructor makes the transform a RectTransform, which
        // EdgeMarkers casts to.
        GameObject g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        return g;
    }

    static T Add<T>(GameObject g, Action<T> set) where T : Component
    {
        // set runs right after AddComponent, so the fields are filled before the builder goes on.
        T c = g.AddComponent<T>();
        set(c);
        return c;
    }

    /// <summary>
    /// Sprites and clips carry only a name, and that name is what the show command prints.
    /// </summary>
    static Sprite Blank(string name) => new Sprite { name = name };
    static AudioClip Clip(string name) => new AudioClip { name = name };

    static GameObject Particles(string name, GameObject parent, bool active)
    {
        GameObject g = Obj(name, parent, null, active);
        g.AddComponent<ParticleSystem>();
        return g;
    }

    /// <summary>A text; with an idText it is a MenuLanguage label showing that localized line.</summary>
    static Text Label(GameObject parent, string name, string text = "", int idText = 0)
    {
        // The text is empty unless given; only a positive idText adds MenuLanguage.
        Text t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        if (idText > 0) t.gameObject.AddComponent<MenuLanguage>().idText = idText;
        return t;
    }

    static Image Picture(GameObject parent, string name, string sprite, bool active = true)
    {
        Image i = Ui(name, parent, active).AddComponent<Image>();
        i.sprite = Blank(sprite);
        return i;
    }

    static Button Btn(GameObject parent, string name, UnityAction onClick, int idText = 0)
    {
        // Each button is a Picture on the "button" sprite, which is how the show command spots
        // plain buttons; a null onClick leaves the wiring to the caller.
        Button b = Picture(parent, name, "button").gameObject.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        if (idText > 0) Label(b.gameObject, "Text", "", idText);
        return b;
    }

    /// <summary>A button that is held: pointer down and pointer up through an EventTrigger.</summary>
    static void Held(GameObject parent, string name, UnityAction down, UnityAction up)
    {
        EventTrigger trigger = Picture(parent, name, "button").gameObject.AddComponent<EventTrigger>();
        // Two entries, pointer down then pointer up; each callback ignores the event data and
        // calls its own action, since C# gives a foreach variable a fresh scope on each iteration.
        foreach (var (id, action) in new[] { (EventTriggerType.PointerDown, down), (EventTriggerType.PointerUp, up) })
        {
            EventTrigger.Entry entry = new EventTrigger.Entry { eventID = id };
            entry.callback.AddListener(data => action());
            trigger.triggers.Add(entry);
        }
    }
}
