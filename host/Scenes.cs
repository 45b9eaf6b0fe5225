// The host's part of the Unity editor: it builds the game's three scenes in code, with the objects,
// tags and inspector fields the scripts read, blank placeholder art named for what it shows, and
// the UI bound to the handlers the scripts offer. No game logic lives here.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene from code. Every builder first calls Common, which clears the handler tables
/// and makes a new Prefabs root. Game scenes then call GameScene, and each builder adds its own
/// parts on top.
/// </summary>
public static class Scenes
{
    /// <summary>What a pointer down / up, a slider move or a toggle flip on an object calls.</summary>
    public static readonly Dictionary<GameObject, Action> PointerDown = new Dictionary<GameObject, Action>();
    /// <summary>
    /// Program.Execute indexes these tables directly, so every object that "press", "release",
    /// "slider" or "toggle" can reach needs an entry.
    /// </summary>
    public static readonly Dictionary<GameObject, Action> PointerUp = new Dictionary<GameObject, Action>();
    public static readonly Dictionary<GameObject, Action> ValueChanged = new Dictionary<GameObject, Action>();

    /// <summary>
    /// Sprites are cached by name, so every request for the same name returns one instance; for
    /// example, ButtonManager.ASprite and the menu's ImageA share the sprite "A". The cache is not
    /// cleared between scene loads.
    /// </summary>
    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    static readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Set again by Common on every scene build; Prefab parents each prefab under it.
    /// </summary>
    static Transform prefabs;

    public static void Register()
    {
        // Three scenes are registered under these names; Program loads GameMenu when no name is
        // given.
        Engine.RegisterScene("MainGame", MainGame);
        Engine.RegisterScene("Game_Novice", GameNovice);
        Engine.RegisterScene("GameMenu", GameMenu);
    }

    // ---- placeholders ------------------------------------------------------------------------

    static Sprite Sprite(string name)
    {
        if (!sprites.TryGetValue(name, out var s)) sprites[name] = s = new Sprite { name = name };
        return s;
    }

    static Sprite[] Sprites(string prefix, int count)
    {
        var list = new Sprite[count];
        // The index is appended to the prefix: Sprites("guide", 14) gives guide0 to guide13, and
        // an empty prefix gives the digits 0 to 9.
        for (int i = 0; i < count; i++) list[i] = Sprite(prefix + i);
        return list;
    }

    static Texture2D Texture(string name)
    {
        // Textures are cached by name in the same way as sprites.
        if (!textures.TryGetValue(name, out var t)) textures[name] = t = new Texture2D { name = name };
        return t;
    }

    /// <summary>
    /// Sounds are not cached, so each call makes a new clip; the default length is 0.3 seconds.
    /// </summary>
    static AudioClip Sound(string name, float length = 0.3f) { return new AudioClip(name, length); }

    static AnimationClip Clip(string name, float length, Action<GameObject, float> sample = null) { return new AnimationClip(name, length, sample); }

    /// <summary>
    /// Only alpha changes and the colour is kept; the object must carry an Image.
    /// </summary>
    static void Alpha(GameObject go, float a)
    {
        var image = go.GetComponent<Image>();
        var c = image.color;
        image.color = new Color(c.r, c.g, c.b, a);
    }

    // ---- objects -----------------------------------------------------------------------------

    static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null)
    {
        var go = new GameObject(name);
        // Passing false to SetParent keeps the object's local values instead of its world values.
        if (parent != null) go.transform.SetParent(parent, false);
        if (tag != null) go.tag = tag;
        // Activation is set here, before the caller adds any component to the object.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static Image Picture(string name, Transform parent, string sprite = null, bool active = true)
    {
        var image = Add<Image>(name, parent, active);
        if (sprite != null) image.sprite = Sprite(sprite);
        return image;
    }

    static Image[] Pictures(string name, Transform parent, int count, string sprite = null)
    {
        var list = new Image[count];
        for (int i = 0; i < count; i++) list[i] = Picture(name + i, parent, sprite);
        return list;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button Button(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        // A button's picture uses the button's own name as its sprite name, so PauseButton shows
        // the sprite "PauseButton".
        var image = Picture(name, parent, name, active);
        var button = image.gameObject.AddComponent<Button>();
        // A null handler adds no listener, so clicking such a button does nothing until a listener
        // is added.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static Animator Animator(GameObject go, params AnimationClip[] clips)
    {
        var animator = go.AddComponent<Animator>();
        // Each call makes a new controller from only the clips passed in.
        animator.runtimeAnimatorController = new RuntimeAnimatorController(clips);
        return animator;
    }

    /// <summary>A prefab: an object under the inactive Prefabs root.</summary>
    static GameObject Prefab(string name)
    {
        // Prefabs sit under the inactive root, so they are never active in the hierarchy, and Find
        // and Show pass over them.
        return Obj(name, prefabs);
    }

    static GameObject[] Prefabs(string name, int count, Func<GameObject, GameObject> dress = null)
    {
        var list = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // Names get their index appended: Prefabs("DiedEvaluate", 5) gives DiedEvaluate0 to
            // DiedEvaluate4.
            list[i] = Prefab(name + i);
            // dress runs on each prefab after it is made; what it returns is not used.
            if (dress != null) dress(list[i]);
        }
        return list;
    }

    static GameObject WithStamp(GameObject go)
    {
        Animator(go, Clip("stamp", 0.5f));
        return go;
    }

    static GameObject NotePrefab(string name)
    {
        var go = Prefab(name);
        var note = go.AddComponent<NoteController>();
        // The note has a RealBody child holding the Ball renderer, and a Shadow child beside it.
        note.RealBody = Obj("RealBody", go.transform).transform;
        Obj("Ball", note.RealBody).AddComponent<MeshRenderer>();
        note.Shadow = Obj("Shadow", go.transform).transform;
        return go;
    }

    static Transform Canvas()
    {
        var canvas = new GameObject("Canvas");
        // The canvas is an active root object, so its UI shows in Find and Show.
        canvas.AddComponent<RectTransform>();
        return canvas.transform;
    }

    // ---- shared parts ------------------------------------------------------------------------

    static void Common()
    {
        // The tables are cleared so that entries for the previous scene's objects do not carry
        // over into the new one.
        PointerDown.Clear();
        PointerUp.Clear();
        ValueChanged.Clear();
        // A new inactive Prefabs root is made on every build.
        prefabs = Obj("Prefabs", null, false).transform;
        var camera = Obj("Main Camera", null, true, "MainCamera");
        camera.transform.position = new Vector3(0, 50, -100);
        // The field of view is set to 88; "show" prints it.
        camera.AddComponent<Camera>().fieldOfView = 88;
        Obj("MusicSynthController", null, true, "MusicSynthController").AddComponent<MusicSynthController>();
        // The ads object is built once; its Start keeps it across scene loads.
        if (GameObject.FindWithTag("GoogleMobileAdsScript") == null)
            Obj("GoogleMobileAdsScript", null, true, "GoogleMobileAdsScript").AddComponent<GoogleMobileAdsScript>();
    }

    /// <summary>The GameController object and the scene parts every game scene shares.</summary>
    static T GameScene<T>(Transform canvas) where T : GameController
    {
        // Every game controller lives on this one object. ButtonManager looks for its callback on
        // its own object, so that callback has to be one of the components added here.
        var go = Obj("GameController", null, true, "GameController");
        var game = go.AddComponent<T>();
        go.AddComponent<MainCameraController>();
        var avatar = go.AddComponent<AvatarController>();
        var dogs = go.AddComponent<PeiJueController>();
        var faces = go.AddComponent<ExpressionController>();
        var ui = go.AddComponent<UIController>();
        var buttons = go.AddComponent<ButtonManager>();
        // Four AudioSources are added to the same object.
        for (int i = 0; i < 4; i++) go.AddComponent<AudioSource>();

        // Notes, effects and prompts.
        game.Busketball = NotePrefab("Busketball");
        game.WhiteCap = NotePrefab("WhiteCap");
        game.Brick = NotePrefab("Brick");
        game.Stool = NotePrefab("Stool");
        game.LiuLian = NotePrefab("LiuLian");
        game.Pumpkin = NotePrefab("Pumpkin");
        game.yellowCap = NotePrefab("YellowCup");
        game.Winebucket = NotePrefab("Winebucket");
        game.Bomb = NotePrefab("Bomb");
        game.ParticleBrick = Prefab("ParticleBrick");
        game.ParticleStool = Prefab("ParticleStool");
        game.ParticleWinebucket = Prefab("ParticleWinebucket");
        game.ParticleBomb = Prefab("ParticleBomb");
        game.HitEffectPrefab = Prefab("HitEffect");
        game.TituiEffectPrefab = Prefab("TituiEffect");
        Animator(game.TituiEffectPrefab, Clip("titui_effect", 0.4f));
        game.PromptAnimationEffec01prefab = Prefab("PromptEffect01");
        Obj("Num", game.PromptAnimationEffec01prefab.transform).AddComponent<MeshRenderer>();
        game.PromptAnimationEffec02prefab = Prefab("PromptEffect02");
        game.PromptHitTexture = new Texture2D[5];
        // The textures are named prompt0 to prompt4 and come from the shared cache.
        for (int i = 0; i < 5; i++) game.PromptHitTexture[i] = Texture("prompt" + i);
        game.QuickOrReady = Prefab("QuickOrReady");
        game.QuickOrReady.AddComponent<SpriteRenderer>();
        game.Quick_Sprite = Sprite("Quick");
        game.Ready_Sprite = Sprite("Ready");
        game.YeeHa_Sprite = Sprite("YeeHa");

        // Sounds.
        game.throwSound = Sound("throw");
        game.MoreThrowSound = Sound("throw-many");
        game.HitCrushSoundClip = Sound("crush");
        game.HitAverageSoundClip = Sound("hit");
        game.HitLightSoundClip = Sound("hit-light");
        game.HitHeavySoundClip = Sound("hit-heavy");
        game.miss = Sound("miss");
        game.hitoffectClip = Sound("hit-off");
        game.PracticeBoxingClip = Sound("punch");
        game.PracticeBomoClip = Sound("bomb");
        game.BomoFlyClip = Sound("bomb-fly");
        game.GameOverWinClip = Sound("win", 2);
        game.GameOverFailClip = Sound("fail", 2);
        game.CountDownMusicClip = Sound("countdown", 3);
        // Six clips, kept in this order.
        game.DigitalHintSoundClip = new[] { Sound("one"), Sound("two"), Sound("three"), Sound("four"), Sound("yee-ha"), Sound("ready-go") };

        // The panda: poses, and the skill objects under the SkillController.
        var poses = new RuntimeAnimatorController(Clip("idle", 0.5f), Clip("hitLeft", 0.2f), Clip("hitRight", 0.2f));
        var player = Obj("Player");
        avatar.playerIdle = Obj("playerIdle", player.transform);
        // Only the idle pose starts active; the punch poses start hidden, so one pose shows at a
        // time.
        avatar.playerHitLeft = Obj("playerHitLeft", player.transform, false);
        avatar.playerHitRight = Obj("playerHitRight", player.transform, false);
        // All three poses share one controller with the idle, hitLeft and hitRight clips.
        foreach (var pose in new[] { avatar.playerIdle, avatar.playerHitLeft, avatar.playerHitRight })
            pose.AddComponent<Animator>().runtimeAnimatorController = poses;
        // Each pose gets its own child named Face; Find("Face") returns the one built last, under
        // playerHitRight, while that pose is shown.
        faces.playerIdleMaterial = Obj("Face", avatar.playerIdle.transform).AddComponent<MeshRenderer>();
        faces.playerHitLeftMaterial = Obj("Face", avatar.playerHitLeft.transform).AddComponent<MeshRenderer>();
        faces.playerHitRightMaterial = Obj("Face", avatar.playerHitRight.transform).AddComponent<MeshRenderer>();
        faces.normal = Texture("face-normal");
        faces.surprised = Texture("face-surprised");
        faces.Embarrassed = Texture("face-embarrassed");
        faces.Laugh = Texture("face-laugh");
        faces.blush = Texture("face-blush");
        faces.Grin = Texture("face-grin");
        // The SkillController sits on the parent of the skill objects; AvatarController.Awake
        // finds it through playerSkill's parent.
        var skills = Obj("PlayerSkills", player.transform);
        skills.AddComponent<SkillController>();
        avatar.playerSkill = Obj("playerSkill", skills.transform, false);
        Animator(avatar.playerSkill, Clip("normal", 0.5f), Clip("6Combo_1", 0.3f), Clip("6Combo_2", 1f), Clip("6Combo_3", 0.4f),
            Clip("6Combo_4", 0.4f), Clip("6Combo_5", 0.4f)).runtimeAnimatorController
            .On("combo1", "6Combo_1").On("combo2", "6Combo_2").On("combo3", "6Combo_3").On("combo4", "6Combo_4").On("combo5", "6Combo_5");
        avatar.Playertitui = Obj("Playertitui", skills.transform, false);
        Animator(avatar.Playertitui, Clip("idle", 0.5f), Clip("xiongmao_titui_xin", 0.4f));
        avatar.Playerdun = Obj("Playerdun", skills.transform, false);
        Animator(avatar.Playerdun, Clip("idle", 0.5f), Clip("xiongmao_titui_dun", 0.4f));

        // The dog beside the ring.
        dogs.NormalDog = Obj("NormalDog");
        // Only NormalDog starts active; the other two dogs start hidden.
        Animator(dogs.NormalDog, Clip("normal", 0.5f), Clip("peijue_gou00", 0.3f)).runtimeAnimatorController.On("Hit", "peijue_gou00");
        dogs.XiuJiRouDog = Obj("XiuJiRouDog", null, false);
        Animator(dogs.XiuJiRouDog, Clip("normal", 0.5f), Clip("peijue_gou01", 1f)).runtimeAnimatorController.On("Hit", "peijue_gou01");
        dogs.DuoShanDog = Obj("DuoShanDog", null, false);
        Animator(dogs.DuoShanDog, Clip("normal", 0.5f), Clip("peijue_gou02", 1f)).runtimeAnimatorController.On("Hit", "peijue_gou02");

        // The HUD.
        var hud = Obj("HUD", canvas);
        // The digit sprites are named 0 to 9 and are also used by the countdown below.
        ui.numberSprite = Sprites("", 10);
        // Six score digits, four combo digits, and two each for the level images.
        ui.ScoreImage = Pictures("Score", hud.transform, 6);
        ui.ComboImage = Pictures("Combo", hud.transform, 4);
        ui.levelImage = Pictures("Level", hud.transform, 2);
        ui.levelCountImage = Pictures("LevelCount", hud.transform, 2);
        ui.Leftredheart = Sprite("heart-left-red");
        ui.Rightredheart = Sprite("heart-right-red");
        ui.Leftgrayheart = Sprite("heart-left-gray");
        ui.Rightgrayheart = Sprite("heart-right-gray");
        var hearts = Obj("Hearts", hud.transform);
        ui.heartparent = new RectTransform[5];
        ui.lifeObj = new Image[10];
        for (int i = 0; i < 5; i++)
        {
            // Heart i holds lifeObj[2i] on the left and lifeObj[2i+1] on the right; for example,
            // heart 3 holds entries 6 and 7.
            ui.heartparent[i] = Add<RectTransform>("Heart" + i, hearts.transform);
            ui.lifeObj[2 * i] = Picture("Left", ui.heartparent[i]);
            ui.lifeObj[2 * i + 1] = Picture("Right", ui.heartparent[i]);
        }
        ui.AddlifeEffect = Prefab("AddLifeEffect");

        buttons.ASprite = Sprite("A");
        buttons.BSprite = Sprite("B");
        buttons.ButtonA = Picture("ButtonA", canvas);
        buttons.ButtonB = Picture("ButtonB", canvas);
        // Press and release on the A and B pictures go to ButtonManager, which passes them on to
        // its callback.
        PointerDown[buttons.ButtonA.gameObject] = buttons.OnButtonAPressed;
        PointerUp[buttons.ButtonA.gameObject] = buttons.OnButtonAReleased;
        PointerDown[buttons.ButtonB.gameObject] = buttons.OnButtonBPressed;
        PointerUp[buttons.ButtonB.gameObject] = buttons.OnButtonBReleased;
        var pause = Button("PauseButton", canvas, game.OnPauseGameClickHandler);
        // closeUIObj lists the A and B buttons, the pause button and the HUD.
        ui.closeUIObj = new[] { buttons.ButtonA.gameObject, buttons.ButtonB.gameObject, pause.gameObject, hud };

        // The pause panel starts hidden; its Resume and Menu buttons are its children.
        ui.Continue_On = Picture("PausePanel", canvas, "pause-panel", false).gameObject;
        Button("ResumeButton", ui.Continue_On.transform, game.OnResumeGameClickHandler);
        Button("MenuButton", ui.Continue_On.transform, game.OnReturnGameMenuScenceClick);

        var countDown = Add<CountDownNumber>("CountDown", canvas, false);
        // The countdown draws through an Image on its own object, using the HUD's digit sprites.
        countDown.image = countDown.gameObject.AddComponent<Image>();
        countDown.numberSprites = ui.numberSprite;
        game.CountDown = countDown;

        // The black fade: its default state fades out, "Fade" fades in.
        game.black = Picture("Black", canvas, "black");
        game.black.color = Color.black;
        // black_out sets alpha to 1 - t and black_in sets it to t; a sample at 0.25 gives 0.75 on
        // the way out and 0.25 on the way in.
        Animator(game.black.gameObject, Clip("black_out", 0.5f, (g, t) => Alpha(g, 1 - t)), Clip("black_in", 0.5f, (g, t) => Alpha(g, t)))
            .runtimeAnimatorController.On("Fade", "black_in");
        return game;
    }

    // ---- the scenes --------------------------------------------------------------------------

    static void MainGame()
    {
        // Common runs before the canvas and GameScene, because it resets the tables and the
        // Prefabs root that those parts fill.
        Common();
        var canvas = Canvas();
        var game = GameScene<MainGameController>(canvas);
        game.YupaticlePrefab = Prefab("Rain");
        var rain = game.YupaticlePrefab.AddComponent<YuParticle>();
        // The rain prefab holds a particle child with its renderer, and a separate mesh child.
        rain.ParticleSystemObj = Obj("RainParticles", game.YupaticlePrefab.transform);
        rain.ParticleSystemObj.AddComponent<ParticleSystem>();
        rain.ParticleSystemObj.AddComponent<ParticleSystemRenderer>();
        rain.mesh = Obj("RainMesh", game.YupaticlePrefab.transform).AddComponent<MeshRenderer>();
        game.seal_prefab = Prefab("Seal");
        game.OverEvaluateposObj = Obj("EvaluatePosition").transform;
        // Index 0 is the victory background and index 1 the failure one; each carries a 0.5-second
        // stamp animator.
        game.victoryBG = new[] { WithStamp(Prefab("VictoryBackground")), WithStamp(Prefab("FailureBackground")) };
        // Five died evaluations, seven victory evaluations and one pass-through evaluation.
        game.DiedEvaluateAnimation_Prefab = Prefabs("DiedEvaluate", 5);
        game.victoryAnimation_Prefab = Prefabs("VictoryEvaluate", 7);
        game.PassthroughAnimation_prefab = Prefabs("PassthroughEvaluate", 1);

        // The result screen starts active, so its Awake runs; MainGameController.Start hides it.
        var panel = Add<LoseUIController>("FailurePanel", canvas);
        // The panel and the game controller hold references to each other.
        game.FailurePanel = panel;
        panel.gameController = game;
        var show = panel.gameObject.AddComponent<Animation>();
        show.clip = Clip("result_show", 0.5f);
        panel.DiedEvaluateSprite = Sprites("died-rating", 5);
        panel.LevelEvaluateDataSprite = Sprites("level-rating", 6);
        panel.PassthroughEevaluateSprite = Sprite("all-clear-rating");
        panel.Score = Picture("ScoreTitle", panel.transform, "score");
        panel.ScoreNub = Picture("ScoreNumber", panel.transform);
        // The digits sit under their number pictures: six for the score and four for the combo,
        // the same counts as in the HUD.
        panel.Scores = Pictures("ScoreDigit", panel.ScoreNub.transform, 6);
        panel.Combo = Picture("ComboTitle", panel.transform, "max-combo");
        panel.ComboNub = Picture("ComboNumber", panel.transform);
        panel.Combos = Pictures("ComboDigit", panel.ComboNub.transform, 4);
        panel.TapScreenToContine = Label("TapToContinue", panel.transform, "Tap the screen to continue");
        panel.SuccessAppraiseImage = Picture("SuccessRating", panel.transform);
        panel.failAppraiseImage = Picture("FailRating", panel.transform);
        // These three buttons are built with no listener.
        panel.Button_Restart = Button("RestartButton", panel.transform, null);
        panel.Button_Reborn = Button("ReviveButton", panel.transform, null);
        panel.Button_Back = Button("BackButton", panel.transform, null);
        // Order: the revive sprite first, then revive-off.
        panel.RebornSprites = new[] { Sprite("revive"), Sprite("revive-off") };
        panel.LoadingAnimation = Picture("Loading", panel.transform, "loading", false).gameObject;
    }

    static void GameNovice()
    {
        Common();
        var canvas = Canvas();
        var game = GameScene<NoviceGameController>(canvas);
        game.countstext = Label("SetsText", canvas);
        // The hint spot is placed under the inactive Prefabs root, so it stays hidden.
        game.HintInformation = Picture("HintSpot", prefabs);
        game.PerfactHitSprite = Sprite("spot-perfect");
        game.NormalHitSprite = Sprite("spot-hit");
        game.Skipbutton = Button("SkipButton", canvas, null);

        // The two-row wave display: eight prompts, each a Novice with its image and animation.
        var wave = Obj("WaveDisplay", canvas);
        game.rectTransformparrent = wave.AddComponent<RectTransform>();
        game.Firstchide = Add<RectTransform>("FirstRow", wave.transform);
        // The two rows sit at y 60 and -60, both starting at x 40.
        game.Firstchide.anchoredPosition3D = new Vector3(40, 60, 0);
        game.Thefifthchide = Add<RectTransform>("FifthRow", wave.transform);
        game.Thefifthchide.anchoredPosition3D = new Vector3(40, -60, 0);
        var effect = wave.AddComponent<ImageEffect>();
        game.imageEffect = effect;
        effect.APressed = Sprite("A-press");
        effect.APresseding = Sprite("A-hold");
        effect.AReleased = Sprite("A-release");
        effect.BPressed = Sprite("B-press");
        effect.BPresseding = Sprite("B-hold");
        effect.BReleased = Sprite("B-release");
        effect.normal = Sprite("beat");
        for (int i = 0; i < 8; i++)
        {
            var prompt = Picture("Prompt" + i, wave.transform);
            // Four prompts per row, 140 apart: prompt 0 sits at (40, 60), and prompt 5 sits at (40
            // + 140 × 1, -60) = (180, -60).
            prompt.rectTransform.anchoredPosition3D = new Vector3(40 + 140 * (i % 4), i < 4 ? 60 : -60, 0);
            prompt.gameObject.AddComponent<Novice>();
            var animation = prompt.gameObject.AddComponent<Animation>();
            // Both clips are stored under their own names so they can be played by name.
            animation.AddClip(Clip("NoviceHitAnimation", 0.2f), "NoviceHitAnimation");
            animation.AddClip(Clip("NoviceNomalAnimation", 0.2f), "NoviceNomalAnimation");
        }

        // The tutorial dialogue and the latency panel.
        var guide = Add<NoviceEvaluateController>("NoviceEvaluate", canvas);
        game.noviceEvaluateController = guide;
        guide.gameController = game;
        guide.EevaluatePanel = Picture("EvaluatePanel", canvas, "dialogue");
        guide.EvaluateText = Label("EvaluateText", guide.EevaluatePanel.transform);
        guide.EvaluatePlayerimage = Picture("EvaluatePlayer", guide.EevaluatePanel.transform);
        guide.EvaluatePlayersprites = Sprites("guide", 14);
        // The Next button sits on the dialogue panel and calls the guide's handler.
        Button("NextButton", guide.EevaluatePanel.transform, guide.EvaluateButtonOnClick);
        guide.againNoviceButton = Button("AgainButton", canvas, null);
        guide.EvaluateAnimation = guide.EevaluatePanel.gameObject.AddComponent<Animation>();
        guide.EvaluateAnimation.AddClip(Clip("EvaluateMoveAniamtionforward", 0.5f), "EvaluateMoveAniamtionforward");
        // The backward clip is also made the animation's default clip, inside the same call.
        guide.EvaluateAnimation.AddClip(guide.EvaluateAnimation.clip = Clip("EvaluateMoveAniamtionbackward", 0.5f), "EvaluateMoveAniamtionbackward");
        // The delay panel starts hidden; its slider, text and OK button are its children.
        guide.SetDelayTimePanel = Picture("DelayPanel", canvas, "delay-panel", false);
        guide.TimeDelaySlider = Add<Slider>("TimeDelaySlider", guide.SetDelayTimePanel.transform);
        ValueChanged[guide.TimeDelaySlider.gameObject] = guide.OnSliderValueChange;
        guide.TimeDelaySliderText = Label("TimeDelayText", guide.SetDelayTimePanel.transform);
        Button("DelayOKButton", guide.SetDelayTimePanel.transform, guide.OnSetDelayOKClick);
        // Lighting starts with the off sprite.
        guide.LightingImage = Picture("Lighting", canvas, "lighting-off");
        guide.LightingSpreteOpen = Sprite("lighting-on");
        guide.LightingSpreteClose = Sprite("lighting-off");
    }

    static void GameMenu()
    {
        Common();
        var canvas = Canvas();
        Obj("GameMenu").AddComponent<GameMenuController>();

        // The settings panel starts hidden; SettingButton only activates it.
        var panel = Add<SettingPanel>("SettingPanel", canvas, false);
        Button("SettingButton", canvas, () => panel.gameObject.SetActive(true));
        panel.Image_Left = Picture("ImageA", panel.transform, "A");
        // Picture A sits 200 to the left and picture B 200 to the right.
        panel.Image_Left.rectTransform.anchoredPosition = new Vector2(-200, 0);
        panel.Image_Right = Picture("ImageB", panel.transform, "B");
        panel.Image_Right.rectTransform.anchoredPosition = new Vector2(200, 0);
        panel.ToggleOn = Add<Toggle>("ToggleOn", panel.transform);
        panel.ToggleOff = Add<Toggle>("ToggleOff", panel.transform);
        // ToggleOn keeps its default state, and ToggleOff starts off; both join a ToggleGroup
        // added to the panel.
        panel.ToggleOff.isOn = false;
        panel.ToggleOn.group = panel.ToggleOff.group = panel.gameObject.AddComponent<ToggleGroup>();
        // Each handler tells ChangeToggleInput which toggle changed.
        ValueChanged[panel.ToggleOn.gameObject] = () => panel.ChangeToggleInput(panel.ToggleOn);
        ValueChanged[panel.ToggleOff.gameObject] = () => panel.ChangeToggleInput(panel.ToggleOff);
        panel.CurrentDelay = Label("CurrentDelay", panel.transform);
        panel.slider = Add<Slider>("DelaySlider", panel.transform);
        ValueChanged[panel.slider.gameObject] = panel.SliderChanggeValue;
        Button("ChangeABButton", panel.transform, panel.ChangeAB);
        Button("CloseButton", panel.transform, panel.ClosePanel);

        var toggle = Add<Toggle>("MenuToggle", canvas);
        // The menu toggle starts off, and the menu picture starts hidden.
        toggle.isOn = false;
        var menu = Picture("MenuImage", canvas, "menu", false).gameObject;
        toggle.gameObject.AddComponent<MenuToggleController>();
        // The controller is fetched when the toggle changes, and the menu object is passed to it.
        ValueChanged[toggle.gameObject] = () => toggle.GetComponent<MenuToggleController>().OnToggleChangeed(menu);
    }
}
