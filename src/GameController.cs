/*
 * Runs one rhythm-punching session. Each half-beat from the music controller delivers a packed
 * integer, which is decoded into a BeatData. That data spawns flying note objects into noteList
 * and triggers prompt, camera and sound cues. Button presses judge only the head of noteList
 * against its perfect and passable timing windows, while Update expires any head note whose
 * deadline has passed. Every judgement ends in a callback that updates the current level's
 * EvaluationStruct, combo, life and UI through HitUnifiedHandler. Music end, pause, focus loss and
 * a black fade screen drive the level flow, and StartGame depends on Awake having first wired the
 * sibling controllers and musicInterface.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using Game.Share;
using System.Runtime.InteropServices;
using UnityEngine.UI;

/// <summary>
/// Receives beat events through IMusicBeatsListener and button events through
/// PlayBtnActionCallBack. Subclasses fill in the empty virtual hooks such as evaluation screens,
/// weather and novice hints.
/// </summary>
public class GameController : GameControllerBase, IMusicBeatsListener, PlayBtnActionCallBack
{
    //完美命中打击区间
    public const float PerfectPunchTime = 0.09f;
    //非完美命中打击区间
    public const float NonePerfectPunchTime = 0.13f;
    //用来区分是谁
    [HideInInspector]
    public string SceneceName;
    //篮球  
    [Tooltip("篮球")]
    public GameObject Busketball;
    //白色酒杯
    [Tooltip("白色酒杯")]
    public GameObject WhiteCap;
    //石头砖头
    [Tooltip("石头砖头")]
    public GameObject Brick;
    //凳子
    [Tooltip("凳子")]
    public GameObject Stool;
    //榴莲
    [Tooltip("榴莲")]
    public GameObject LiuLian;
    //南瓜
    [Tooltip("南瓜")]
    public GameObject Pumpkin;
    //yellow酒杯
    [Tooltip("黄色酒杯")]
    public GameObject yellowCap;
    //酒桶
    [Tooltip("酒桶")]
    public GameObject Winebucket;
    //炸弹
    [Tooltip("炸弹")]
    public GameObject Bomb;

    //砖头爆炸特效
    [Tooltip("砖头爆炸特效")]
    public GameObject ParticleBrick;
    //凳子爆炸特效
    [Tooltip("凳子爆炸特效")]
    public GameObject ParticleStool;
    //酒桶爆炸特效
    [Tooltip("酒桶爆炸特效")]
    public GameObject ParticleWinebucket;

    //炸弹爆炸特效
    [Tooltip("炸弹爆炸特效")]
    public GameObject ParticleBomb;

    //背景
    [Tooltip("黑色背景")]
    public Image black;
    /// <summary>
    /// 黑色背景的动画组件
    /// </summary>
    Animator blackanim;
    /// <summary>
    /// 黑色背景的动画时长
    /// </summary>
    [HideInInspector]
    public float BlackAniTimer;

    //单物体投出声    
    [Tooltip("单物体抛出声")]
    public AudioClip throwSound;

    //多物体投出声
    [Tooltip("多物体抛出声")]
    public AudioClip MoreThrowSound;

    //攻击碰撞后 击碎物体声
    [Tooltip("击碎声")]
    public AudioClip HitCrushSoundClip;

    //打击物普通声   
    [Tooltip("左拳的声音")]
    public AudioClip HitAverageSoundClip;

    //打击物轻声      
    [Tooltip("打偏的声音  暂时不用")]
    public AudioClip HitLightSoundClip;

    //打击物重声      
    [Tooltip("右拳的声音")]
    public AudioClip HitHeavySoundClip;

    //出Miss的声	 	 
    public AudioClip miss;

    //打击偏的声音      
    [Tooltip("打偏的声音")]
    public AudioClip hitoffectClip;

    //出拳音效  	
    [Tooltip("出拳音效")]
    public AudioClip PracticeBoxingClip;

    //炸弹爆炸音效
    [Tooltip("炸弹爆炸音效")]
    public AudioClip PracticeBomoClip;
    //炸弹飞行音效
    [Tooltip("炸弹飞行音效")]
    public AudioClip BomoFlyClip;
    //游戏胜利评语音乐
    [Tooltip("胜利评语 音乐")]
    public AudioClip GameOverWinClip;
    //游戏失败评语音乐
    [Tooltip("失败评语音乐")]
    public AudioClip GameOverFailClip;
    //倒计时音乐
    [Tooltip("倒计时")]
    public AudioClip CountDownMusicClip;
    //数字提示音效
    [Tooltip("数字提示音效")]
    public AudioClip[] DigitalHintSoundClip;


    //提示特效图片
    [Tooltip("提示特效图片")]
    public Texture2D[] PromptHitTexture;
    //提示特效
    [Tooltip("提示特效")]
    public GameObject PromptAnimationEffec01prefab;
    /// <summary>
    /// Created lazily on the first prompt value 2, 3 or 4, then reused by toggling it active;
    /// PromptAnimationMesh is the child renderer whose object name contains "Num", and its texture
    /// is swapped per prompt.
    /// </summary>
    protected GameObject PromptAnimationEffec01;
    //提示2特效
    [Tooltip("提示2特效")]
    public GameObject PromptAnimationEffec02prefab;
    /// <summary>
    /// Created lazily on prompt value 6 and reused afterwards, like the first prompt effect.
    /// </summary>
    protected GameObject PromptAnimationEffec02;
    MeshRenderer PromptAnimationMesh;

    //命中特效偏移
    [HideInInspector]
    public Vector3 hitEffectoffset;
    /// <summary>
    /// A single instance is reused for every perfect hit: moved, shown, then hidden again after 0.1
    /// seconds.
    /// </summary>
    [Tooltip("准确命中打击效果")]
    public GameObject HitEffectPrefab;
    [Tooltip("踢腿命中打击效果")]
    public GameObject TituiEffectPrefab;
    /// <summary>
    /// Instantiated once as the holder of the Quick, Ready and YeeHa sprites; only its
    /// SpriteRenderer is kept, in QuickOrReadyRender.
    /// </summary>
    [Tooltip("提示QuickOrReady特效")]
    public GameObject QuickOrReady;
    SpriteRenderer QuickOrReadyRender;
    public Sprite Quick_Sprite;
    public Sprite Ready_Sprite;
    public Sprite YeeHa_Sprite;
    GameObject Go_PauseGame;

    /// <summary>
    /// Maps each decoded BodyType to its prefab. It is filled in Awake for the ordinary throwable
    /// objects only, so the two skill types have no entry, and looking them up with the indexer
    /// throws KeyNotFoundException.
    /// </summary>
    Dictionary<GameConfig.PrefabEnum, GameObject> PrefabConfig = new Dictionary<GameConfig.PrefabEnum, GameObject>();

    AvatarController avatarController;
    PeiJueController peiJueController;
    ExpressionController expressionController;
    SkillController skillController;

    /// <summary>
    /// The skill note that a press has already started judging; the release handler scores it and
    /// then clears it. While it is null, a release does nothing.
    /// </summary>
    private ContinuousSkillsBaseContorller currentLongTapNote;

    /// <summary>
    /// Notes in spawn order. Every press and every timeout looks only at index 0, so a later note
    /// is never judged before the one ahead of it leaves the list.
    /// </summary>
    [HideInInspector]
    public List<NoteControllerBase> noteList = new List<NoteControllerBase>();

    protected MainCameraController mainCameraController;
    protected UIController uIController;
    protected IMusicInterface musicInterface;
    /// <summary>
    /// Pool of AudioSource components on this object, seeded in Awake and grown by PlayAudio
    /// whenever every source is busy.
    /// </summary>
    private List<AudioSource> _Auios;

    /// <summary>
    /// Counts how many 20-combo steps have already granted life during the current unbroken combo;
    /// any non-perfect hit resets it to 0.
    /// </summary>
    private int CurrentAddlifeCount;
    private int MaxComboHitCount = 20;
    private int Maxlife = 10;
    private int CurrentLife;
    public BaseConfig config;
    [HideInInspector]
    [Tooltip("当前难度等级")]
    public int Level = 1;

    /// <summary>
    /// Incremented on every miss or imperfect callback; nothing in this class reads it, so it is
    /// available to subclasses.
    /// </summary>
    protected int missOrImperfectHitCount;
    // 用于评价的数据结构
    protected EvaluationStruct evaluationStruct = new EvaluationStruct();

    /// <summary>
    /// Holds one EvaluationStruct per level number. GetToatalScore sums over all of them, so scores
    /// from earlier levels remain in the total.
    /// </summary>
    protected Dictionary<int, EvaluationStruct> evaluationStructs = new Dictionary<int, EvaluationStruct>();

    /// <summary>
    /// Size of the current combo group, taken from Animation_1 half a beat after the beat that
    /// announced it. Values of 1 or less mean no group is being tracked.
    /// </summary>
    private int NeedinstanceCombonub;
    protected bool isShowCountDown3 = true;

    private int CurrentNoteObjIndex;

    private int MyCurrentComboNub;
    int continuity6ComobSuccessCount;
    /// <summary>
    /// 判断长按态是否已经进入
    /// </summary>
    protected bool LongTaping;
    protected int LongTapwavIndex;
    protected int LongTapbeatIndex;

    /// <summary>
    /// OnHalfBeat ignores beats until both the wave index and the beat index reach these values;
    /// after the first beat passes, both are zeroed so every later beat passes.
    /// </summary>
    protected int RebornWaveIndex;
    protected int RebornHalfBeatIndex;

    /// <summary>
    /// Gates the Escape-key pause in Update; it is cleared during fades, pauses and countdowns so a
    /// second pause cannot stack.
    /// </summary>
    protected bool CanbeBackClick;

    //延时校准时间
    [HideInInspector]
    public float TimeDelay;
    //按下操作时判断是否踢腿
    bool SkilltohitTitui;

    protected bool MainCameraMoveEnd; //镜头移动是否结束

    //显示帧率
    private float m_LastUpdateShowTime = 0f;
    /// <summary>
    /// FPS is measured over windows of this many seconds of real time, not per frame.
    /// </summary>
    private float m_UpdateShowDeltaTime = 2f;
    private int m_FrameUpdate = 0;
    private float m_FPS = 0f;

    //是否处于连击状态
    protected bool isLianjiState;
    //长按键抬起时间
    private float TouchEndtimer;
    //songNote名称
    private int SetNoteName;

    GameObject hitEffect;

    GameObject tituiEffect;
    //震动时长
    private static int TIME_VIBRATE = 20;
    /// <summary>
    /// Pool name passed to the Android sound plugin along with each sound name.
    /// </summary>
    public static string SOUNDPOOLNAME = "soundpoolname";
    private AndroidJavaObject m_activity;
    //判断是否有焦点
    public static bool HasFocus = true;

    /// <summary>
    /// Wiring order matters here. musicInterface and the sibling controllers must exist before the
    /// life UI update and StartGame run, and the black Animator is fetched last, so fade coroutines
    /// need Awake to have finished.
    /// </summary>
    private void Awake()
    {
        // Caps the frame rate at 60 frames per second.
        Application.targetFrameRate = 60;
        musicInterface = GameObject.FindWithTag("MusicSynthController").GetComponent<MusicSynthController>();
        if (musicInterface != null)
        {
            musicInterface.InitController();
        }
        // Restores the saved latency calibration, with 0.02 as the default when no value has been
        // stored, and passes it to the music controller.
        TimeDelay = PlayerPrefs.GetFloat("TimeDelay", 0.02f);
        if (musicInterface != null)
        {
            musicInterface.SetDelayTime(TimeDelay);
        }

        mainCameraController = GetComponent<MainCameraController>();
        avatarController = GetComponent<AvatarController>();
        peiJueController = GetComponent<PeiJueController>();
        expressionController = GetComponent<ExpressionController>();
        uIController = GetComponent<UIController>();

        expressionController.musicInterface = musicInterface;

        skillController = avatarController.playerSkill.transform.parent.GetComponent<SkillController>();

        // Seeds the audio pool with every AudioSource already attached to this object.
        _Auios = new List<AudioSource>(GetComponents<AudioSource>());

        // The Null key maps to no prefab, so a body type of 0 resolves to null. OnHalfBeat only
        // spawns notes when BodyType is greater than 0.
        PrefabConfig.Add(GameConfig.PrefabEnum.Null, null);
        PrefabConfig.Add(GameConfig.PrefabEnum.Busketball, Busketball);
        PrefabConfig.Add(GameConfig.PrefabEnum.WhiteCap, WhiteCap);
        PrefabConfig.Add(GameConfig.PrefabEnum.Brick, Brick);
        PrefabConfig.Add(GameConfig.PrefabEnum.Stool, Stool);
        PrefabConfig.Add(GameConfig.PrefabEnum.LiuLian, LiuLian);
        PrefabConfig.Add(GameConfig.PrefabEnum.Pumpkin, Pumpkin);
        PrefabConfig.Add(GameConfig.PrefabEnum.YellowCup, yellowCap);
        PrefabConfig.Add(GameConfig.PrefabEnum.Winebucket, Winebucket);
        PrefabConfig.Add(GameConfig.PrefabEnum.Bomb, Bomb);

        // The pause panel lives on the UI controller; showing it marks the paused state.
        Go_PauseGame = uIController.Continue_On;

        // Perfect-hit sparks are drawn 3 units along x from the note's position.
        hitEffectoffset = new Vector3(3, 0, 0);

        m_LastUpdateShowTime = Time.realtimeSinceStartup;

        //开始游戏前淡出黑幕
        black.color = new Color(black.color.r, black.color.g, black.color.b, 1);
        // The screen starts fully black. closeBlackAnim only hides the image once something else,
        // such as the Animator, has faded alpha below 0.01.
        black.gameObject.SetActive(true);
        StartCoroutine(closeBlackAnim());

        CurrentLife = Maxlife;
        MyUpdatelife();
        // Unity objects convert to true when non-null, so the game starts automatically only when
        // this controller is a MainGameController; other subclasses start it themselves.
        if (this as MainGameController)
        {
            StartGame();
        }

        //用来设置ButtonA和ButtonB按钮功能是否交换
        SetbuttonABexchange();

        if (Application.platform == RuntimePlatform.Android)
        {
            setAndrioObj();
        }

        blackanim = black.GetComponent<Animator>();
        // Length of the first clip on the fade Animator, exposed so other code can wait for a full
        // fade.
        BlackAniTimer = blackanim.runtimeAnimatorController.animationClips[0].length;
    }

    /// <summary>
    /// Resets the score for a level start. COMBO starts at -1, which the hit callbacks treat as a
    /// broken combo, and the UI shows it as 0.
    /// </summary>
    void ResetGameValue()
    {
        evaluationStruct = new EvaluationStruct();
        evaluationStruct.COMBO = -1;
        UpdateScoreAndComboUI();
    }
    /// <summary>
    /// 关闭黑幕为退出的动画
    /// </summary>
    /// <returns></returns>
    IEnumerator closeBlackAnim()
    {
        // Polls the image alpha each frame instead of using a timer, so the black screen is hidden
        // exactly when the fade reaches near-transparency.
        yield return new WaitUntil(() => { return black.color.a < 0.01f; });
        black.gameObject.SetActive(false);
    }
    /// <summary>
    /// 播放节拍，而不是节奏
    /// </summary>
    /// <param name="wavIndex"></param>
    /// <param name="beatIndex"></param>
    public virtual void OnBeat(int wavIndex, int beatIndex, int value, int nextBeatIndex, int nextBeatValue)
    {
        // Every full beat returns the player and the companion dog to their idle or normal
        // animations.
        avatarController.PlayerIdleAnimation(1);
        peiJueController.SetDognormaldAniamtion();
    }

    /// <summary>
    /// 控制头像平缓
    /// </summary>
    /// <param name="_beatData">Beat data.</param>
    IEnumerator SetNeedinstanceCombonub(BeatData _beatData)
    {
        // Waits half a beat before switching to the new combo group size, so hits still in flight
        // from the previous group are counted against the old size.
        yield return new WaitForSeconds(musicInterface.GetBeatTime() * 0.5f);
        NeedinstanceCombonub = _beatData.Animation_1;
    }
    /// <summary>
    /// 用于后续逻辑补充的接口
    /// </summary>
    public virtual void UpdateNoiceCount(BeatData beatData)
    {
    }

    /// <summary>
    /// Decodes one decimal digit per field, starting from the lowest digit. For example, 1002311
    /// gives BodyType 1, ActionType 1, FlyTime 3, Animation_1 2, Music_1 0, Animation_2 0 and
    /// Animation_3 1. Digits above the seventh are ignored.
    /// </summary>
    protected BeatData AnalysisBeatValue(int value)
    {
        int bodyType = value % 10;
        int actionType = value / 10 % 10;
        int flyTime = value / 100 % 10;
        int animation1 = value / 1000 % 10;
        int music1 = value / 10000 % 10;
        int animation2 = value / 100000 % 10;
        int animation3 = value / 1000000 % 10;

        BeatData beatdata = new BeatData()
        {
            BodyType = bodyType,
            ActionType = actionType,
            FlyTime = flyTime,
            Animation_1 = animation1,
            Music_1 = music1,
            Animation_2 = animation2,
            Animation_3 = animation3
        };
        return beatdata;
    }
    /// <summary>
    /// 播放节奏
    /// </summary>
    /// <param name="wavIndex"></param>
    /// <param name="beatIndex"></param>
    public virtual void OnHalfBeat(int wavIndex, int beatIndex, int value)
    {
        // The two indices are compared separately. With a gate of wave 2, beat 4, a beat at wave
        // 3, beat 1 is still skipped because 1 is less than 4.
        if (wavIndex >= RebornWaveIndex && beatIndex >= RebornHalfBeatIndex)
        {
            RebornHalfBeatIndex = 0;
            RebornWaveIndex = 0;
            BeatData beatData = AnalysisBeatValue(value);
            UpdateNoiceCount(beatData);
            if (beatData.Animation_1 != 0)
            {
                StartCoroutine(SetNeedinstanceCombonub(beatData));
            }
            // A BodyType of 0 means the beat carries only cues and throws nothing.
            if (beatData.BodyType > 0)
            {
                if (beatData.FlyTime == 0)
                {
                    Debug.LogWarning("飞行时间为0, 请检查sm是否配置正确");
                    // A fly time of 0 would place the hit time at the spawn moment, so it is
                    // forced to one beat.
                    beatData.FlyTime = 1;
                }
                // The pool may return null. In that case InstantiateNoteGameObject builds a new
                // object, and either way it sets the timing and adds the note to noteList.
                var note = PoolMgr.Instance().GetNoteFromPool(beatData.BodyType);
                note = InstantiateNoteGameObject(note, beatData, wavIndex, beatIndex);
                // Skill notes use the multi-object throw sound; all other notes use the
                // single-object throw sound.
                string soundName = IsContinuousSkillNote(note) ? "MoreThrowSound" : "ThrowSound";
                PlayAudio(soundName);
            }

            //提示动画
            PlayPromptAnimation(1, beatData.Animation_1);
            //提示动画 
            PlayPromptAnimation(2, beatData.Animation_2);
            //场景天气动画
            SetWeatherAniamtion(beatData.Animation_2);
            //镜头移动
            Set_MainCameraMove(beatData.Animation_3, beatData.FlyTime);

            // Music_1 values 1 to 6 play the matching numbered hint clip; any other digit falls
            // into the default case of PlayAudio and is silent.
            PlayAudio(beatData.Music_1.ToString());
        }
    }


    /// <summary>
    /// 音乐开始
    /// </summary>
    public void OnMusicStart()
    {
    }
    /// <summary>
    /// 当前音乐完成
    /// </summary>
    public virtual void OnMusicEnd(int optFlag)
    {
        // Stops gameplay, then snapshots this level's evaluation before changing Level, so the
        // score is stored under the level that was just played.
        IsGaming = false;
        Debug.Log("music end");
        if (!evaluationStructs.ContainsKey(Level))
        {
            evaluationStructs.Add(Level, evaluationStruct);
        }
        else
        {
            evaluationStructs[Level] = evaluationStruct;
        }
        // Only an optFlag of 0 advances the level. For example, with 3 levels, finishing level 3
        // makes Level 4, which is greater than the count and triggers the pass-through evaluation
        // instead of the next level's summary.
        if (optFlag == 0)
        {
            Level += 1;

            Debug.Log(" OnMusicEnd level" + Level);
            Debug.Log(" config.GetLevelCount" + config.GetLevelCount());
            if (Level <= config.GetLevelCount())
            {
                RefreshLevelText();
                UpdateLevelEevaluate(Level);
            }
            else
            {
                //该游戏已结束, 计算出排名和票数等	
                UpdatePassthroughEevaluate();
            }
        }

        OnMusicendSetCaeraInit();
    }

    /// <summary>
    ///  当 音乐播放完成会执行的逻辑
    /// </summary>
    public virtual void OnMusicendSetCaeraInit()
    {

    }

    /// <summary>
    /// 总关卡分数
    /// </summary>
    /// <returns>The toatal score.</returns>
    protected int GetToatalScore()
    {
        // Sums the game score of every stored level evaluation.
        int total = 0;
        foreach (int key in evaluationStructs.Keys)
        {
            total += GameEvaluationSystem.GetGameScore(evaluationStructs[key]);
        }
        return total;
    }
    /// <summary>
    /// 存储数据
    /// </summary>
    public void SaveData()
    {
        // Overwrites the stored best score only when the new total is at least as high, for
        // example stored 500 and new 480 keeps 500. The total is posted to the social service in
        // every case.
        int score = 0;
        int lastScore = GetToatalScore();
        if (PlayerPrefs.HasKey("score"))
        {
            score = PlayerPrefs.GetInt("score");
        }
        if (score <= lastScore)
        {
            PlayerPrefs.SetInt("score", lastScore);
        }

        //发送总积分 
        GameSocialManager.PostScore(lastScore);
    }
    /// <summary>
    /// 更新关卡信息, 当波次结束后, 会有一系列的动画, 这些动画会进入下一波次再等待条件做特效
    /// </summary>
    protected void RefreshLevelText()
    {
        // Shows the current level and the level count on the UI.
        uIController.UpdateLevel(Level, config.GetLevelCount());
    }
    /// <summary>
    /// 等到音乐结束再加载下一个关卡
    /// </summary>
    /// <returns></returns>
    public IEnumerator LoadNextLevelCoroutine()
    {
        //黑幕渐变显示  
        black.gameObject.SetActive(true);
        black.color = new Color(black.color.r, black.color.g, black.color.g, 0);
        // The Animator's Fade flag drives alpha toward 1, and the coroutine waits on the alpha
        // itself rather than a fixed time.
        blackanim.SetBool("Fade", true);
        //等到渐变达到次数停止
        yield return new WaitUntil(() => black.color.a >= 1);

        // The black image is hidden again before the countdown, so the countdown is visible.
        black.gameObject.SetActive(false);
        Debug.Log("LoadNextLevelCoroutine");

        // Music stops and the back button stays disabled until the countdown callback restores it
        // and StartGame begins the next level.
        musicInterface.StopPlay();
        SetSystemBackClickAble(false);
        if (isShowCountDown3)
            CountDown3ResumeGame(() =>
            {
                StartGame();
            });
        else
            StartGame();
    }
    /// <summary>
    /// 清除物体
    /// </summary>
    protected void ClearNoteList()
    {
        // Iterates from the end so that RemoveAt does not shift entries that are still to be
        // visited.
        for (int i = noteList.Count - 1; i >= 0; i--)
        {
            noteList[i].Destroyself();
            noteList.RemoveAt(i);
        }
    }

    /// <summary>
    /// Looping is not handled in this class.
    /// </summary>
    public void OnMusicLoop(int loopIndex, float optRate)
    {
    }

    /// <summary>
    /// Disables pause, fades to black, stops the music, and only when alpha reaches 0.99 loads the
    /// scene named by SceneceName, replacing the current one.
    /// </summary>
    public IEnumerator GameEnd()
    {
        CanbeBackClick = false;
        black.color = new Color(black.color.r, black.color.g, black.color.g, 0);
        black.gameObject.SetActive(true);
        blackanim.SetBool("Fade", true);
        musicInterface.StopPlay();

        //等到收到淡出结束信号,跳转场景
        yield return new WaitUntil(() => black.color.a >= .99);
        SceneManager.LoadScene(SceneceName, LoadSceneMode.Single);
    }

    /// <summary>
    /// 游戏开始
    /// </summary>
    public override void StartGame()
    {
        // InitConfig runs first so subclasses can prepare config before the level data is read. A
        // level with no entry throws KeyNotFoundException, which is only logged, so IsGaming is
        // not set to true in that case.
        try
        {
            InitConfig();
            LevelData lev = config.GetLevelDataWitchLevel(Level);
            musicInterface.StartPlay(lev);

            // Notes left from the previous level are destroyed before scoring and life are reset.
            ClearNoteList();

            ResetGameValue();

            ResetBlood();

            CanbeBackClick = true;

            Debug.Log("start game");
            IsGaming = true;
            // A new level starts with camera moves enabled again.
            MainCameraMoveEnd = false;
        }
        catch (KeyNotFoundException ex)
        {
            Debug.Log("song not found:" + ex);
        }
    }
    /// <summary>
    /// Hook that subclasses override to prepare config before StartGame reads it.
    /// </summary>
    public virtual void InitConfig()
    {
    }
    /// <summary>
    /// Pauses the music rather than stopping it, after clearing every pending note.
    /// </summary>
    public override void StopGame()
    {
        IsGaming = false;
        Debug.Log("stop game");

        ClearNoteList();

        musicInterface.PausePlay();
    }
    public override void StartPlaySong(string smPath, float rate)
    {
    }


    public override void OnGameFailed()
    {
    }

    public override void OnGameSuccess()
    {
    }

    /// <summary>
    /// Writes the live evaluationStruct into the per-level map before summing, so the displayed
    /// total includes the hit that was just scored.
    /// </summary>
    void UpdateScoreAndComboUI()
    {
        if (!evaluationStructs.ContainsKey(Level))
        {
            evaluationStructs.Add(Level, evaluationStruct);
        }
        else
        {
            evaluationStructs[Level] = evaluationStruct;
        }
        uIController.UpdateScore(GetToatalScore());
        // A combo of -1 or 0 is shown as 0.
        if (evaluationStruct.COMBO >= 1)
        {
            uIController.UpdateCombo(evaluationStruct.COMBO);
        }
        else
        {
            uIController.UpdateCombo(0);
        }
        uIController.UpdateLevel(Level, config.GetLevelCount());
    }
    /// <summary>
    /// Every tenth combo, that is 10, 20, 30 and so on, plays the dog's special animation; 0 is
    /// excluded.
    /// </summary>
    private void comboHitCount(int Counts)
    {
        if (Counts > 0 && Counts % 10 == 0)
        {
            peiJueController.SetDogXiuJiRoudAniamtion();
        }
    }
    /// <summary>
    /// 播放提示动画  //---提示动画
    /// </summary>
    public override void PlayPromptAnimation(int animationNub, int animNub)
    {
        // animationNub picks the channel. Channel 1 handles the numbered prompt for values 2 to 4
        // and the second effect for 6; channel 2 handles the Quick, Ready and YeeHa sprite for
        // values 7 to 9. Any other value does nothing.
        if (animationNub == 1)
        {
            if (animNub == 2 || animNub == 3 || animNub == 4)
            {
                if (PromptAnimationEffec01 == null)
                {
                    //Z轴越大越前，位置播放轴世界空间旋转 Y 轴90   40%空间  60%游戏画面
                    PromptAnimationEffec01 = Instantiate(PromptAnimationEffec01prefab, new Vector3(-61.7f, 69.2f, 7.4f), Quaternion.Euler(0, 0, -45));
                    foreach (MeshRenderer mr in PromptAnimationEffec01.GetComponentsInChildren<MeshRenderer>())
                    {
                        if (mr.gameObject.name.Contains("Num"))
                        {
                            PromptAnimationMesh = mr;
                        }
                    }
                }
                else
                    PromptAnimationEffec01.SetActive(true);
            }
        }

        if (animationNub == 1 && animNub == 6)
        {
            if (PromptAnimationEffec02 == null)
            {
                //Z轴越大越前位置播放轴世界空间旋转 Y 轴90  40%空间  60%游戏画面
                PromptAnimationEffec02 = Instantiate(PromptAnimationEffec02prefab, new Vector3(-61.7f, 69.2f, 7.4f), Quaternion.Euler(0, 0, -45));
            }
            else
                PromptAnimationEffec02.SetActive(true);
        }

        if (animationNub == 1)
        {
            switch (animNub)
            {
                case 2:
                    // The texture array is indexed by the prompt value itself, so PromptHitTexture
                    // needs at least 5 entries for value 4.
                    PromptAnimationMesh.material.SetTexture("_MainTex", PromptHitTexture[animNub]);
                    // Cancelling first restarts the hide timer, so a repeated prompt stays visible
                    // for its full length; values 3 and 4 last 4 beats, and value 2 lasts 3.
                    CancelInvoke("SetPromptAnimation01");
                    PromptAnimationMesh.gameObject.SetActive(true);
                    Invoke("SetPromptAnimation01", musicInterface.GetBeatTime() * 3);
                    break;

                case 3:
                    PromptAnimationMesh.material.SetTexture("_MainTex", PromptHitTexture[animNub]);
                    CancelInvoke("SetPromptAnimation01");
                    PromptAnimationMesh.gameObject.SetActive(true);
                    Invoke("SetPromptAnimation01", musicInterface.GetBeatTime() * 4);
                    break;

                case 4:
                    PromptAnimationMesh.material.SetTexture("_MainTex", PromptHitTexture[animNub]);
                    CancelInvoke("SetPromptAnimation01");
                    PromptAnimationMesh.gameObject.SetActive(true);
                    Invoke("SetPromptAnimation01", musicInterface.GetBeatTime() * 4);
                    break;

                case 6:
                    CancelInvoke("SetPromptAnimation02");
                    
                    Invoke("SetPromptAnimation02", musicInterface.GetBeatTime() * 2);
                    break;
            }
        }
        else if (animationNub == 2)
        {
            if (animNub == 7 || animNub == 8 || animNub == 9)
            {
                // Cancelling the pending hide keeps a new word from being hidden early by the
                // previous word's timer.
                CancelInvoke("SetQuickOrReadyActiveself");

                if (QuickOrReadyRender == null)
                {
                    //Z轴越大越前
                    QuickOrReadyRender = Instantiate(QuickOrReady, new Vector3(-24f, 76f, 7.5f), Quaternion.identity).GetComponent<SpriteRenderer>();
                }
                else
                    QuickOrReadyRender.gameObject.SetActive(true);
            }
            // Each word is shown for 2 beats.
            switch (animNub)
            {
                //QuickOrReady
                case 7: //setText 1
                    QuickOrReadyRender.sprite = Quick_Sprite;
                    Invoke("SetQuickOrReadyActiveself", musicInterface.GetBeatTime() * 2);
                    break;

                case 8: //setText 2
                    QuickOrReadyRender.sprite = Ready_Sprite;
                    Invoke("SetQuickOrReadyActiveself", musicInterface.GetBeatTime() * 2);
                    break;

                case 9: //setText 3
                    QuickOrReadyRender.sprite = YeeHa_Sprite;
                    Invoke("SetQuickOrReadyActiveself", musicInterface.GetBeatTime() * 2);
                    break;
            }
        }
    }

    /// <summary>
    /// Invoke targets by name: these hide the prompt effects after their beat-based delay.
    /// </summary>
    private void SetPromptAnimation01()
    {
        PromptAnimationEffec01.SetActive(false);
    }
    private void SetPromptAnimation02()
    {
        PromptAnimationEffec02.SetActive(false);
    }

    /// <summary>
    /// Hides the Quick, Ready or YeeHa sprite after its 2-beat display.
    /// </summary>
    private void SetQuickOrReadyActiveself()
    {
        QuickOrReadyRender.gameObject.SetActive(false);
    }
    /// <summary>
    /// 播放天气动画
    /// </summary>
    /// <param name="_Value">Value.</param>
    public virtual void SetWeatherAniamtion(int _Value)
    {
    }
    /// <summary>
    /// 设置主摄像机移动
    /// </summary>
    /// <param name="_Value">Value.</param>
    public void Set_MainCameraMove(int _Value, int _FlyTime = 1)
    {
        // Camera cue values are passed on with a duration of FlyTime beats. Once MainCameraMoveEnd
        // is set, every cue is replaced by value 9 with a duration of 1.
        if (!MainCameraMoveEnd)
        {
            if (_FlyTime == 0)
                _FlyTime = 1;
            mainCameraController.SetMainCameraMove(_Value, musicInterface.GetBeatTime() * _FlyTime);
        }
        else
            mainCameraController.SetMainCameraMove(9, 1);

    }

    /// <summary>
    /// 重置游戏结束归位动作
    /// </summary>
    public virtual void GameEnd_Set_playerIdle()
    {
        // Clears the skill state and returns the avatar to its idle object and animation.
        avatarController.isSkillStart = false;
        avatarController.SetCurrentObject(avatarController.playerIdle);
        avatarController.PlayerIdleAnimation(1);
    }

    /// <summary>
    /// Takes a free pooled source, or adds a new one if all are busy. It maps the key to a clip and
    /// to a name for the Android sound pool; unknown keys return without playing anything.
    /// </summary>
    public override void PlayAudio(string audioName)
    {
        AudioSource auio = GetCurFreeAudioSource();
        if (auio == null)
        {
            auio = gameObject.AddComponent<AudioSource>();
            _Auios.Add(auio);
        }
        string name = string.Empty;
        switch (audioName)
        {
            case "HitAverageSoundClip":
                auio.clip = HitAverageSoundClip;
                name = "击中2";
                break;
            case "HitCrushSoundClip":
                auio.clip = HitCrushSoundClip;
                name = "击碎2";
                break;
            case "HitLightSoundClip":
                auio.clip = HitLightSoundClip;
                name = "击中1";
                break;
            case "HitHeavySoundClip":
                auio.clip = HitHeavySoundClip;
                name = "击中5";
                break;

            case "miss":
                auio.clip = miss;
                name = "Miss落地";
                break;
            case "hitoffectClip":
                auio.clip = hitoffectClip;
                name = "失误4";
                break;
            case "ThrowSound":
                auio.clip = throwSound;
                name = "单物体抛出";
                break;
            case "MoreThrowSound":
                auio.clip = MoreThrowSound;
                name = "多物体抛出";
                break;
            case "PracticeBoingClip":
                auio.clip = PracticeBoxingClip;
                name = "出拳";
                break;
            case "1":
                // Hint digits 1 to 6 map to DigitalHintSoundClip entries 0 to 5.
                auio.clip = DigitalHintSoundClip[0];
                name = "one";
                break;
            case "2":
                auio.clip = DigitalHintSoundClip[1];
                name = "two";
                break;
            case "3":
                auio.clip = DigitalHintSoundClip[2];
                name = "three";
                break;
            case "4":
                auio.clip = DigitalHintSoundClip[3];
                name = "four";
                break;
            case "5":
                auio.clip = DigitalHintSoundClip[4];
                name = "Yelling Yee Ha";
                break;
            case "6":
                auio.clip = DigitalHintSoundClip[5];
                name = "ReadyGO";
                break;
            case "PracticeBomoClip":
                auio.clip = PracticeBomoClip;
                name = "击中2";
                break;
            case "BomoFlyClip":
                auio.clip = BomoFlyClip;
                name = "击中2";
                break;
            case "GameOverWinClip":
                auio.clip = GameOverWinClip;
                break;
            case "GameOverFailClip":
                auio.clip = GameOverFailClip;
                break;
            case "CountDownMusic":
                auio.clip = CountDownMusicClip;
                name = "CountDownMusic";
                break;
            default:
                return;
        }
        // The win and fail clips always play through the AudioSource, even on Android.
        if (audioName.Equals("GameOverWinClip") || audioName.Equals("GameOverFailClip"))
        {
            auio.Play();
            return;
        }
        // On Android the other sounds go through the native sound pool by name. The clip assigned
        // to the AudioSource is not played, so that source stays free.
        if (Application.platform == RuntimePlatform.Android)
        {
            playSound(name);
        }
        else
        {
            auio.Play();
        }
    }

    /// <summary>
    /// Returns the first source that is not playing, or null when all of them are busy.
    /// </summary>
    AudioSource GetCurFreeAudioSource()
    {
        for (int i = 0; i < _Auios.Count; i++)
        {
            if (!_Auios[i].isPlaying)
                return _Auios[i];
        }
        return null;
    }

    /// <summary>
    /// Native iOS vibration entry point, called by _Phoneshock.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "_IPhoneshock")]
    private static extern void _IPhoneshock();


    public override void SubmitScore(int score)
    {
    }

    public override void LaunchLeardboard()
    {
    }

    public override void LaunchSettings()
    {
    }

    /// <summary>
    ///获得音乐播放的实际时间
    /// </summary>
    /// <returns>The current play time.</returns>
    public float getCurrentPlayTime()
    {
        // Play time from the music controller; all note timings and hit windows are measured
        // against it.
        return musicInterface.GetCurrentPlayTime();
    }
    /// <summary>
    /// 获得音乐 逻辑帧时间  // 用来计算打击区域的
    /// </summary>
    /// <returns>The one frame time.</returns>
    public float GetOneFrameTime()
    {
        //这里得到的值有问题， 当FPS没有初始化完成时（或因为其他原因为0），返回0.02秒
        if (m_FPS <= 0)
        {
            return 0.02f;
        }

        // For example, 120 frames in a 2-second window gives 60 fps, which returns about 0.0167.
        return 1f / m_FPS;
    }

    /// <summary>
    /// Applies a new latency calibration to the music controller only; it is not saved to
    /// PlayerPrefs here.
    /// </summary>
    public void SetTimeDelay(float TimeDelay)
    {
        musicInterface.SetDelayTime(TimeDelay);
    }

    /// <summary>
    /// Measures FPS and times out the head note. Ordinary notes are missed once play time passes
    /// deadlineTime. Skill notes get an extra TapContinueTime beats for the hold before they are
    /// dropped.
    /// </summary>
    void Update()
    {
        m_FrameUpdate++;
        if ((Time.realtimeSinceStartup - m_LastUpdateShowTime) >= m_UpdateShowDeltaTime)
        {
            m_FPS = m_FrameUpdate / (Time.realtimeSinceStartup - m_LastUpdateShowTime);
            m_FrameUpdate = 0;
            m_LastUpdateShowTime = Time.realtimeSinceStartup;
        }

        if (noteList.Count > 0)
        {
            NoteControllerBase note = noteList[0];
            if (note.GOType == (int)GameConfig.PrefabEnum.Skill1 || note.GOType == (int)GameConfig.PrefabEnum.Skill2)
            {
                isLianjiState = true;
                // For example, with deadline 11.64, TapContinueTime 3 and a beat of 0.5, the skill
                // note expires after 13.14.
                if (getCurrentPlayTime() > note.deadlineTime + note.TapContinueTime * note.oneBeatTime)
                {
                    // IsMissMaxHitTime marks a skill that was pressed but never released, so the
                    // combo animation has to be ended here.
                    if ((note as ContinuousSkillsBaseContorller).IsMissMaxHitTime)
                    {
                        avatarController.hit2 = false;
                        (note as ContinuousSkillsBaseContorller).IsMissMaxHitTime = false;
                        skillController.combo2End();
                    }
                    // A skill that was never pressed also receives the press-miss penalty, so
                    // together with the release miss below it adds 6 to MISS.
                    if (!(note as ContinuousSkillsBaseContorller).isHit)
                    {
                        ContinuousDownMissHitCallBack();
                    }
                    continuity6ComobSuccessCount = 0;
                    noteList.Remove(note);
                    currentLongTapNote = null;
                    LongTaping = false;
                    PlayAudio("miss");
                    if (note.GOType == (int)GameConfig.PrefabEnum.Skill2)
                    {
                        avatarController.isSkillStart = false;
                    }
                    ContinuousUpMissHitCallBack();
                }
            }
            else
            {
                isLianjiState = false;
                if (getCurrentPlayTime() > note.deadlineTime)
                {
                    noteList.Remove(note);
                    PlayAudio("miss");
                    OnMissSingleBall();
                }
            }
        }
        // Escape works as the system back key for pausing, but only while CanbeBackClick allows
        // it.
        if (CanbeBackClick && Input.GetKey(KeyCode.Escape))
        {
            OnPauseGameClickHandler();
        }

    }

    public virtual void EnterResetGame()
    {

    }
    public void OnExied(GameObject go)
    {

        // Despite the name, the play time is stored rather than a duration, so TouchingLongtimer's
        // 0.1 check compares a playback position.
        TouchEndtimer = 0;
        TouchEndtimer = musicInterface.GetCurrentPlayTime();
        TouchingLongtimer();

    }

    void TouchingLongtimer()
    {
        // Only logs whether the stored time is at most 0.1, as tap, or greater, as long tap.
        if (TouchEndtimer <= 0.1f)
        {
            Debug.Log("ontap");
        }
        else
        {
            Debug.Log("onlongtap");
        }
    }

    /// <summary>
    /// Vibrates on every press and ignores input while a skill animation is running. When IsBandA
    /// is false, A is the kick button and goes straight to the kick path; otherwise A is a plain
    /// punch unless the head note is Skill2.
    /// </summary>
    public void OnPlayBtnAPressed()
    {
        _Phoneshock();
        if (avatarController.isSkillStart)
            return;
        //secondA有无踢腿状态
        if (!SettingConfig.IsBandA())
        {
            SkilltohitTitui = true;
            OnPlayBtnAandBPressed();
        }
        else
        {
            //firstA有无踢腿状态是否处于连击6无法踢腿状态
            if (noteList.Count > 0)
            {
                NoteControllerBase note = noteList[0];
                if (note.GOType == (int)GameConfig.PrefabEnum.Skill2)
                {
                    SkilltohitTitui = false;
                    OnPlayBtnAandBPressed();
                }
                else
                {
                    OnPlayBtnAOrBPressed();
                }
            }
            else
                OnPlayBtnAOrBPressed();
        }
    }

    /// <summary>
    /// Releasing either button ends any hold in progress.
    /// </summary>
    public void OnPlayBtnAReleased()
    {
        OnPlayBtnAandBReleased();
    }

    /// <summary>
    /// Mirror of A: when IsBandA is true, B is the kick button instead.
    /// </summary>
    public void OnPlayBtnBPressed()
    {
        _Phoneshock();
        if (avatarController.isSkillStart)
            return;
        //firstA有无踢腿状态
        if (SettingConfig.IsBandA())
        {
            SkilltohitTitui = true;
            OnPlayBtnAandBPressed();
        }
        else
        {
            //firstA有无踢腿状态是否处于连击6无法踢腿状态
            if (noteList.Count > 0)
            {
                NoteControllerBase note = noteList[0];
                if (note.GOType == (int)GameConfig.PrefabEnum.Skill2)
                {
                    SkilltohitTitui = false;
                    OnPlayBtnAandBPressed();
                }
                else
                {
                    OnPlayBtnAOrBPressed();
                }
            }
            else
                OnPlayBtnAOrBPressed();
        }
    }

    public void OnPlayBtnBReleased()
    {
        OnPlayBtnAandBReleased();
    }

    /// <summary>
    /// 在两个按钮同时按下和firstA无踢腿状态
    /// </summary>
    public void OnPlayBtnAandBPressed()
    {
        // Judges the head note. Ordinary notes are scored at once as a non-click. A Skill2 note
        // hit with the kick flag is treated as a single tap and removed; other skill notes start a
        // hold by comparing the press time with accurateBeatTime.
        if (noteList.Count > 0)
        {
            NoteControllerBase note = noteList[0];
            if (!IsContinuousSkillNote(note))
            {
                SingleObjectHandler(note, false);

                if (this as NoviceGameController)
                {
                    (this as NoviceGameController).CreateHintSpotOnOtherHit();
                }
            }
            else
            {
                if (note.GOType == (int)GameConfig.PrefabEnum.Skill2 && SkilltohitTitui)
                {
                    ClickContinuousSkillsHandler(note);
                    // A kicked Skill2 note is cleared from the hold state so that release and
                    // timeout do not score it again.
                    note.isHit = false;
                    if (this as NoviceGameController)
                    {
                        (this as NoviceGameController).CreateHintSpotOnOtherHit();
                    }
                    noteList.Remove(note);
                    currentLongTapNote = null;
                }
                else
                {
                    // d is positive when the press comes early. For example, with a target of
                    // 11.51 and a press at 11.45, d is 0.06, which is within 0.09, so the press
                    // counts as perfect.
                    float d = note.accurateBeatTime - getCurrentPlayTime();
                    float dis = Math.Abs(d);
                    if (dis <= note.minAccutateBeatTime)
                    {
                        currentLongTapNote = note as ContinuousSkillsBaseContorller;
                        currentLongTapNote.isHit = true;
                        currentLongTapNote.SkillIsPerfectHit = true;
                        StartCoroutine(currentLongTapNote.OnHit(1, 1));//传递按下的动作执行幅度
                        Debug.Log("按下操作命中完美时间区域");
                        if (this as NoviceGameController)
                        {
                            (this as NoviceGameController).CreateSmileOnPerfectHit(currentLongTapNote.NotewavIndex, currentLongTapNote.NoteIndex);
                        }
                        LongTaping = true;
                        LongTapwavIndex = currentLongTapNote.NotewavIndex;
                        // For example, NoteIndex 5 gives 5 / 2 + 2 = 4 in integer division.
                        LongTapbeatIndex = (currentLongTapNote.NoteIndex / 2 + 2);
                        ContinuousDownPerfectHitCallBack();
                    }
                    else if (dis <= note.minDeviationBeatTime)
                    {
                        currentLongTapNote = note as ContinuousSkillsBaseContorller;
                        currentLongTapNote.isHit = true;
                        Debug.Log("按下操作命中合格时间区域");
                        // Early and late presses send different second arguments to OnHit: 3 for
                        // early, 2 for late.
                        if (d > 0)
                        {
                            Debug.Log("击中物体但是偏前");
                            StartCoroutine(currentLongTapNote.OnHit(1, 3));
                        }
                        else
                        {
                            Debug.Log("击中物体但是偏后");
                            StartCoroutine(currentLongTapNote.OnHit(1, 2));
                        }
                        if (this as NoviceGameController)
                        {
                            (this as NoviceGameController).CreateHintSpotOnOtherHit();
                        }
                        ContinuousDownPassHitCallBack();
                    }
                    else
                    {
                        if (this as NoviceGameController)
                        {
                            (this as NoviceGameController).CreateHintSpotOnOtherHit();
                        }
                        Debug.Log("按下操作无效");
                    }
                    (note as ContinuousSkillsBaseContorller).IsMissMaxHitTime = true;
                }
            }

        }

        // The avatar animation depends only on whether a hold is now active: Skill1 plays the
        // six-hit combo, Skill2 the three-hit combo, and anything else the failed six-hit pose.
        if (null != currentLongTapNote && currentLongTapNote.isHit)
        {
            if (currentLongTapNote.GOType == (int)GameConfig.PrefabEnum.Skill1)
            {
                avatarController.PlayerHitSkill_Comb6(true);
            }
            else if (currentLongTapNote.GOType == (int)GameConfig.PrefabEnum.Skill2)
                avatarController.PlayerHitSkill_Combo3();
        }
        else
            avatarController.PlayerHitSkill_Comb6(false);
    }

    /// <summary>
    /// 在两个按钮同时松开主角操作信息
    /// </summary>
    public void OnPlayBtnAandBReleased()
    {
        // Scores the release of the active hold against accurateBtnReleasedTime, which lies
        // ActionType - 1 beats after the press target. It then always ends the combo animation if
        // needed and removes the note.
        LongTaping = false;
        if (null != currentLongTapNote)
        {
            TouchEndtimer = musicInterface.GetCurrentPlayTime();
            float d = currentLongTapNote.accurateBtnReleasedTime - getCurrentPlayTime();
            float dis = Math.Abs(d);
            if (dis <= currentLongTapNote.minAccutateBeatTime)
            {
                Debug.Log("抬起操作命中完美时间区域");
                StartCoroutine(currentLongTapNote.OnHit(currentLongTapNote.TapContinueTime, 1));//传递抬起的动作帧数（抬起的动作帧数）
                avatarController.hit2 = true;
                if (currentLongTapNote.SkillIsPerfectHit)
                {
                    // Only a perfect press followed by a perfect release counts toward the
                    // double-perfect expression streak.
                    ComboperfectDownAndUpCallBack();
                    int PerfectCount = 0;
                    if (currentLongTapNote.GOType == (int)GameConfig.PrefabEnum.Skill1)
                    {
                        // The novice smile is placed at the beat where the hold ends: 4 half-beats
                        // later for Skill1 and 2 for Skill2.
                        PerfectCount = 4;
                    }
                    else if (currentLongTapNote.GOType == (int)GameConfig.PrefabEnum.Skill2)
                        PerfectCount = 2;
                    if (this as NoviceGameController)
                    {
                        (this as NoviceGameController).CreateSmileOnPerfectHit(currentLongTapNote.NotewavIndex, currentLongTapNote.NoteIndex + PerfectCount);
                    }
                }
                else
                {
                    continuity6ComobSuccessCount = 0;
                    if (this as NoviceGameController)
                    {
                        (this as NoviceGameController).CreateHintSpotOnOtherHit();
                    }
                }
                if (currentLongTapNote.isHit)
                {
                    if (currentLongTapNote.GOType == (int)GameConfig.PrefabEnum.Skill2)
                    {
                        avatarController.PlayerHitSkill_titui();
                        InstanceTituieffect();
                    }
                    ComboqualifiedDownAndperfectUpCallBack();
                }

                ContinuousUpPerfectHitCallBack();
            }
            else if (dis <= currentLongTapNote.minDeviationBeatTime)
            {
                Debug.Log("抬起操作命中合格时间区域");
                // A passable release breaks the streak of double-perfect skills.
                continuity6ComobSuccessCount = 0;
                if (d > 0)
                {
                    Debug.Log("击中物体但是偏前");
                    StartCoroutine(currentLongTapNote.OnHit(2, 3));
                }
                else
                {
                    Debug.Log("击中物体但是偏后");
                    StartCoroutine(currentLongTapNote.OnHit(2, 2));
                }
                avatarController.hit2 = true;
                if (this as NoviceGameController)
                {
                    (this as NoviceGameController).CreateHintSpotOnOtherHit();
                }
                ContinuousUpPassHitCallBack();
                if (currentLongTapNote.isHit)
                    if (currentLongTapNote.GOType == (int)GameConfig.PrefabEnum.Skill2)
                    {
                        avatarController.PlayerHitSkill_titui();
                    }
            }
            else
            {
                // A release outside both windows counts as a miss and ends any Skill2 animation.
                continuity6ComobSuccessCount = 0;
                avatarController.hit2 = false;
                if (currentLongTapNote.GOType == (int)GameConfig.PrefabEnum.Skill2)
                {
                    avatarController.isSkillStart = false;
                }
                Debug.Log("抬起操作无效");
                PlayAudio("miss");
                if (this as NoviceGameController)
                {
                    (this as NoviceGameController).CreateHintSpotOnOtherHit();
                }
                ContinuousUpMissHitCallBack();
            }
            if (currentLongTapNote.IsMissMaxHitTime)
            {
                currentLongTapNote.IsMissMaxHitTime = false;
                skillController.combo2End();
            }
            // The note is removed here whatever the result, so Update never times out a hold that
            // has already been released.
            noteList.Remove(currentLongTapNote);
            currentLongTapNote = null;
        }
    }

    /// <summary>
    /// Plain punch. Skill notes go through the single-tap skill handler; ordinary notes are judged
    /// as a click, and stools and bricks get the right-hand animation while other objects get the
    /// left. With no note pending it is an empty practice punch.
    /// </summary>
    private void OnPlayBtnAOrBPressed()
    {
        if (noteList.Count > 0)
        {
            NoteControllerBase note = noteList[0];
            if (IsContinuousSkillNote(note))
            {
                ClickContinuousSkillsHandler(note);
                avatarController.PlayerHitLeftAnimation();
            }
            else
            {
                SingleObjectHandler(note, true);

                if (note.beatData.BodyType == (int)GameConfig.PrefabEnum.Stool || note.beatData.BodyType == (int)GameConfig.PrefabEnum.Brick)
                    avatarController.PlayerHitRightAnimation();
                else
                    avatarController.PlayerHitLeftAnimation();
            }
        }
        else
        {
            PlayAudio("PracticeBoingClip");
            avatarController.PlayerHitLeftAnimation();
            if (this as NoviceGameController)
            {
                (this as NoviceGameController).CreateHintSpotOnOtherHit();
            }
        }
    }

    /// <summary>
    /// Builds a new object when the pool returned none. Skill notes are bare objects with a skill
    /// component added, and other notes are copies of the mapped prefab. It then sets the note's
    /// timing and appends it to noteList.
    /// </summary>
    private NoteControllerBase InstantiateNoteGameObject(NoteControllerBase note, BeatData beatData, int NotewavIndex, int _noteIndex)
    {
        if (note == null)
        {
            if (beatData.BodyType == (int)GameConfig.PrefabEnum.Skill1)
            {
                var gameobject = new GameObject();
                gameobject.name = "PlayerSkill1";
                note = gameobject.AddComponent<ContinuousSkillsContorller_1>();// 添加技能1药水组件
            }
            else if (beatData.BodyType == (int)GameConfig.PrefabEnum.Skill2)
            {
                var gameobject = new GameObject();
                gameobject.name = "PlayerSkill2";
                note = gameobject.AddComponent<ContinuousSkillsContorller_2>();// 添加技能2组件
            }
            else
            {
                note = Instantiate(PrefabConfig[(GameConfig.PrefabEnum)beatData.BodyType], transform.position, Quaternion.identity).GetComponent<NoteController>();
            }
        }


        //FlyTime要加1  从各背景出现到各背景特定消失完成飞行	
        note.NoteIndex = (_noteIndex + beatData.FlyTime) % 8;
        note.NotewavIndex = NotewavIndex;
        note.GOType = beatData.BodyType;
        //技能节拍判断
        note.TapContinueTime = beatData.ActionType;
        note.gameController = this;
        note.beatData = beatData;
        note.CreatTime = musicInterface.GetCurrentPlayTime();
        note.oneBeatTime = musicInterface.GetBeatTime();
        note.TotalflyingTime = beatData.FlyTime * musicInterface.GetBeatTime();
        float flyoffset = 0.01f;
        // For example, at play time 10.0 with a beat of 0.5 and FlyTime 3, accurateBeatTime is
        // 10.0 + 1.5 + 0.01 = 11.51.
        note.accurateBeatTime = musicInterface.GetCurrentPlayTime() + note.TotalflyingTime + flyoffset;
        note.minAccutateBeatTime = PerfectPunchTime; //完美打击区域
        note.minDeviationBeatTime = NonePerfectPunchTime; //不完美打击区域
        // For example, ActionType 3 puts the release target 2 beats after the press: 11.51 + 1.0 =
        // 12.51.
        note.accurateBtnReleasedTime = note.accurateBeatTime + (beatData.ActionType - 1) * musicInterface.GetBeatTime();
        // The deadline is the far edge of the passable window, for example 11.51 + 0.13 = 11.64.
        note.deadlineTime = note.accurateBeatTime + note.minDeviationBeatTime;
        noteList.Add(note);
        note.PopulateInitialValues();
        note.gameObject.SetActive(true);

        // Each spawned note is named with a running counter.
        note.name = SetNoteName.ToString();

        SetNoteName++;
        return note;
    }

    // 点击暂停游戏
    public void OnPauseGameClickHandler()
    {
        // Pauses the music, shows the continue panel, blocks further back presses and marks the
        // game as paused and not playing.
        Debug.Log("pause game");
        musicInterface.PausePlay();
        //关闭Pausebutton按钮
        Go_PauseGame.SetActive(true);
        CanbeBackClick = false;
        isTakePause = true;
        IsGaming = false;
    }

    // 点击退出游戏（返回菜单场景）
    public void OnReturnGameMenuScenceClick()
    {
        // Stops the music and loads the GameMenu scene, replacing this one.
        musicInterface.StopPlay();
        SceneManager.LoadScene("GameMenu", LoadSceneMode.Single);
    }

    // 点击返回游戏
    public void OnResumeGameClickHandler()
    {
        // Hides the panel at once but only resumes the music and input after the countdown
        // finishes.
        Debug.Log("resume game");
        //打开Pausebutton按钮
        Go_PauseGame.SetActive(false);
        ShowCountDown(() =>
        {
            musicInterface.Resume();
            CanbeBackClick = true;
            IsGaming = true;
            isTakePause = false;
        });
    }
    //设置是否可以系统返回
    public void SetSystemBackClickAble(bool isClick)
    {
        // Lets other components enable or disable the back-key pause.
        CanbeBackClick = isClick;
    }

    //语音提示退出页面3，2，1
    public void CountDown3ResumeGame(Action action = null)
    {
        // Back-key pausing is re-enabled before the optional action runs.
        ShowCountDown(() =>
        {
            CanbeBackClick = true;
            if (action != null) action();
        });
    }

    #region 用于其他接口的逻辑补充
    /// <summary>
    /// 当命中的时候, 可以产生特效弹出文字等
    /// </summary>
    public virtual void OnAccurateHit()
    {

    }

    /// <summary>
    /// 是否真的是连续技
    /// </summary>
    bool IsContinuousSkillNote(NoteControllerBase controllerBase)
    {
        // Skill1 and Skill2 are the two note types that need a hold.
        if (controllerBase.GOType == (int)GameConfig.PrefabEnum.Skill1 || controllerBase.GOType == (int)GameConfig.PrefabEnum.Skill2)
        {
            return true;
        }
        else
        {
            return false;
        }


    }
    /// <summary>
    /// 处理技能5和6的点击
    /// </summary>
    void ClickContinuousSkillsHandler(NoteControllerBase note)
    {

        // Handles a single tap on a skill note. Inside either window the note is removed and both
        // the press-miss and release-miss callbacks run; a perfect Skill2 tap also starts the hold
        // state. Outside both windows it is an empty punch and the note stays in the list.
        float dis = Math.Abs(note.accurateBeatTime - getCurrentPlayTime());

        if (dis <= note.minAccutateBeatTime)
        {
            if (note.GOType == (int)GameConfig.PrefabEnum.Skill2)
            {
                currentLongTapNote = note as ContinuousSkillsBaseContorller;
                currentLongTapNote.isHit = true;
                currentLongTapNote.SkillIsPerfectHit = true;
                StartCoroutine(currentLongTapNote.OnHit(1, 1));//传递按下的动作执行幅度
            }
            else
            {
                (note as ContinuousSkillsBaseContorller).SingleObjectHandler(0, 1, "single");
                PlayAudio("HitAverageSoundClip");
            }
            noteList.Remove(note);
            ContinuousDownMissHitCallBack();
            ContinuousUpMissHitCallBack();
        }
        else if (dis <= note.minDeviationBeatTime)
        {
            (note as ContinuousSkillsBaseContorller).SingleObjectHandler(0, 2, "single");
            noteList.Remove(note);
            PlayAudio("hitoffectClip");
            ContinuousDownMissHitCallBack();
            ContinuousUpMissHitCallBack();
        }
        else
        {
            if (this as NoviceGameController)
            {
                (this as NoviceGameController).CreateHintSpotOnOtherHit();
            }
            PlayAudio("PracticeBoingClip");
            Debug.Log("连续技打空拳");
        }
    }


    /// <summary>
    /// isClick chooses the sound for a perfect hit: presses from the two-button path, and
    /// basketballs, white cups and durians, use the average sound, while everything else uses the
    /// heavy sound. A press outside both windows leaves the note in the list so it can still be hit
    /// or time out.
    /// </summary>
    void SingleObjectHandler(NoteControllerBase note, bool isClick)
    {
        float dis = Math.Abs(note.accurateBeatTime - getCurrentPlayTime());
        // For example, with a target of 11.51, a press at 11.60 is 0.09 away, which is perfect; a
        // press at 11.63 is 0.12 away, which is passable; and a press at 11.70 is a whiff.
        if (dis <= note.minAccutateBeatTime)
        {
            Debug.Log("SingleObjectHandler");
            InstanceHiteffect(note.transform.position + hitEffectoffset);
            if (!isClick || note.GOType == (int)GameConfig.PrefabEnum.Busketball || note.GOType == (int)GameConfig.PrefabEnum.WhiteCap || note.GOType == (int)GameConfig.PrefabEnum.LiuLian)
            {
                PlayAudio("HitAverageSoundClip");
            }
            else
            {
                PlayAudio("HitHeavySoundClip");
            }
            note.ChangeToAccuratePunch();
            if (this as NoviceGameController)
            {
                (this as NoviceGameController).CreateSmileOnPerfectHit(note.NotewavIndex, note.NoteIndex);
            }
            PerfectHitCallBack();
            noteList.Remove(note);
        }
        else if (dis <= note.minDeviationBeatTime)
        {
            noteList.Remove(note);
            note.ChangeToNoneAccuratePunch();
            if (this as NoviceGameController)
            {
                (this as NoviceGameController).CreateHintSpotOnOtherHit();
            }
            PlayAudio("hitoffectClip");
            PassHitCallBack();
        }
        else
        {
            if (this as NoviceGameController)
            {
                (this as NoviceGameController).CreateHintSpotOnOtherHit();
            }
            PlayAudio("PracticeBoingClip");
            Debug.Log("空拳");
        }
    }
    /// <summary>
    /// 设置场景动画
    /// </summary>
    public virtual void OnMusicNextWave(List<Notes> notes, List<Notes> NextNotes)
    {

    }

    /// <summary>
    /// 根据类型获取预制体， 注意色同了
    /// </summary>
    /// <returns></returns>
    public GameObject GetPrefabWithType(int _noteType)
    {
        // Only types added in Awake resolve; any other value throws KeyNotFoundException.
        return PrefabConfig[(GameConfig.PrefabEnum)_noteType];
    }

    //实例化enter和hit打击效果	
    public void InstanceHiteffect(Vector3 pos)
    {
        // Reuses one spark object, moving it to the hit position; each call schedules its own hide
        // after 0.1 seconds.
        if (hitEffect == null)
        {
            hitEffect = Instantiate(HitEffectPrefab, pos, Quaternion.identity);
        }
        else
        {
            hitEffect.transform.position = pos;
            hitEffect.SetActive(true);
        }
        StartCoroutine(CloseHiteffect(0.1f));
    }
    /// <summary>
    /// 关闭打击效果
    /// </summary>
    /// <param name="time">Time.</param>
    IEnumerator CloseHiteffect(float time)
    {
        // The null check covers the effect having been destroyed before the delay ends.
        yield return new WaitForSeconds(time);
        if (hitEffect != null)
        {
            hitEffect.SetActive(false);
        }
    }
    public void InstanceTituieffect()
    {
        if (tituiEffect == null)
        {
            // The kick effect always appears at the same fixed world position.
            tituiEffect = Instantiate(TituiEffectPrefab, new Vector3(-10f, 44f, 0f), Quaternion.identity);
        }
        else
        {
            tituiEffect.transform.position = new Vector3(-10f, 44f, 0f);
            tituiEffect.SetActive(true);
        }
        // Hides the effect after its first animation clip's length, or after 0.5 seconds if that
        // clip is 0.1 seconds or shorter.
        float CloseTime = tituiEffect.GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length > 0.1f ? tituiEffect.GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length : 0.5f;
        StartCoroutine(CloseTituiEffect(CloseTime));
    }
    IEnumerator CloseTituiEffect(float time)
    {
        yield return new WaitForSeconds(time);
        if (tituiEffect != null)
        {
            tituiEffect.SetActive(false);
        }
    }


    /// <summary>
    /// HitType 1 is perfect, 2 is passable and anything else is a miss. A perfect hit adds 2 life
    /// once for each full 20 combo, so 20 grants it and 40 grants it again. A passable hit costs 1
    /// and a miss costs 2, and the result is clamped to between 0 and 10.
    /// </summary>
    void LifeHandleint(int HitType)
    {
        if (HitType == 1)
        {
            // For example, with COMBO 40 and a count of 1, 40 / 20 = 2 is greater than 1, so life
            // is granted and the count becomes 2.
            if (evaluationStruct.COMBO / MaxComboHitCount > CurrentAddlifeCount)
            {
                CurrentAddlifeCount += 1;
                if (CurrentLife < Maxlife)
                {
                    CurrentLife += 2;
                    if (CurrentLife <= 0)
                    {
                        CurrentLife = 0;
                    }
                    else if (CurrentLife >= Maxlife)
                    {
                        CurrentLife = Maxlife;
                    }
                    uIController.AddLifeEffect(CurrentLife);
                }
            }
        }
        else if (HitType == 2)
        {
            CurrentLife -= 1;
            CurrentAddlifeCount = 0;
        }
        else
        {
            CurrentLife -= 2;
            CurrentAddlifeCount = 0;
        }
        if (CurrentLife >= Maxlife)
        {
            CurrentLife = Maxlife;
        }
        if (CurrentLife <= 0)
        {
            CurrentLife = 0;
        }
        MyUpdatelife();
    }
    /// <summary>
    /// 技能演技完美命中打击回调函数
    /// </summary>
    public virtual void ContinuousUpPerfectHitCallBack()
    {
        // A perfect release adds one combo and one total combo on top of the press's points.
        evaluationStruct.SHOWTIME_PERFECT += 1;
        evaluationStruct.COMBO += 1;
        if (evaluationStruct.COMBO >= 1)
        {
            evaluationStruct.TOTALCOMBO += 1;
        }

        if (NeedinstanceCombonub > 1)
            MyCurrentComboNub += 1;

        // OnAccurateHit fires only when the press was perfect too.
        if (currentLongTapNote.SkillIsPerfectHit)
        {
            OnAccurateHit();
        }
        HitUnifiedHandler(1);
        comboHitCount(evaluationStruct.COMBO);
    }
    /// <summary>
    /// 技能演技不完美命中打击偏上偏下回调函数
    /// </summary>
    public virtual void ContinuousUpPassHitCallBack()
    {
        // A passable release breaks the combo and costs 1 life.
        evaluationStruct.SHOWTIME_BAD += 1;
        evaluationStruct.COMBO = -1;
        HitUnifiedHandler(2);
        missOrImperfectHitCount += 1;
    }

    /// <summary>
    /// 技能演技线结束点击回调函数
    /// </summary>
    public virtual void ContinuousUpMissHitCallBack()
    {
        // A failed or missing release counts as one miss, breaks the combo and shows the hurt
        // expression.
        evaluationStruct.MISS += 1;
        evaluationStruct.COMBO = -1;
        missOrImperfectHitCount += 1;
        HitUnifiedHandler(3);
        expressionController.SetExpression(3, 1);
    }


    /// <summary>
    /// 技能演技线按下完美命中打击回调函数
    /// </summary>
    public virtual void ContinuousDownPerfectHitCallBack()
    {
        // A perfect press is worth five perfect hits at once.
        if (NeedinstanceCombonub > 1)
            MyCurrentComboNub += 1;

        evaluationStruct.PERFECT += 5;

        // TOTALCOMBO only gains what COMBO actually grew by. From -1, COMBO becomes 4 and adds 4;
        // from 10, COMBO becomes 15 and adds 5.
        int a = evaluationStruct.COMBO;
        evaluationStruct.COMBO += 5;
        if (a != -1)
        {
            //相对大小差
            a = evaluationStruct.COMBO - a;
        }
        else
        {
            //combo中断
            a = evaluationStruct.COMBO;
        }
        evaluationStruct.TOTALCOMBO += a;

        HitUnifiedHandler(1);
    }
    /// <summary>
    /// 技能演技线按下不完美命中打击偏上偏下回调函数
    /// </summary>
    public virtual void ContinuousDownPassHitCallBack()
    {
        evaluationStruct.SHOWTIME_BAD += 1;
        // COMBO is reset before the increment, so a passable press always leaves COMBO at 3 and
        // adds 3 to TOTALCOMBO.
        evaluationStruct.COMBO = -1;
        int a = evaluationStruct.COMBO;
        evaluationStruct.COMBO += 4;
        if (a != -1)
        {
            //相对大小差
            a = evaluationStruct.COMBO - a;
        }
        else
        {
            //combo中断
            a = evaluationStruct.COMBO;
        }
        evaluationStruct.TOTALCOMBO += a;

        missOrImperfectHitCount += 1;

        HitUnifiedHandler(2);
        comboHitCount(evaluationStruct.COMBO);
    }
    /// <summary>
    /// 技能演技线按下失误命中打击回调函数
    /// </summary>
    public virtual void ContinuousDownMissHitCallBack()
    {
        // A missed or ignored press counts as five misses at once.
        evaluationStruct.MISS += 5;
        evaluationStruct.COMBO = -1;
        missOrImperfectHitCount += 1;
        HitUnifiedHandler(3);
        expressionController.SetExpression(3, 1);
    }
    /// <summary>
    /// Shared tail of every judgement: it updates MAXCOMBO, applies life changes, advances combo
    /// group tracking, checks the dog milestone and refreshes the UI, in that order.
    /// </summary>
    public void HitUnifiedHandler(int HitType)
    {
        //计算最大连击数
        if (evaluationStruct.MAXCOMBO < evaluationStruct.COMBO && evaluationStruct.COMBO >= 1)
        {
            evaluationStruct.MAXCOMBO = evaluationStruct.COMBO;
        }
        LifeHandleint(HitType);
        CurrentComboObj();
        comboHitCount(evaluationStruct.COMBO);
        UpdateScoreAndComboUI();
    }
    /// <summary>
    /// 普通物体完美命中打击回调函数
    /// </summary>
    public virtual void PerfectHitCallBack()
    {
        // An ordinary perfect hit counts toward the current combo group, adds one perfect and
        // extends the combo.
        if (NeedinstanceCombonub > 1)
            MyCurrentComboNub += 1;

        evaluationStruct.PERFECT += 1;
        evaluationStruct.COMBO += 1;
        if (evaluationStruct.COMBO >= 1)
        {
            evaluationStruct.TOTALCOMBO += 1;
        }

        HitUnifiedHandler(1);
        OnAccurateHit();
    }

    /// <summary>
    /// 普通物体不完美命中打击回调函数 击打偏了
    /// </summary>
    public virtual void PassHitCallBack()
    {
        // Breaks the combo, counts a BAD and costs 1 life.
        evaluationStruct.COMBO = -1;
        evaluationStruct.BAD += 1;
        missOrImperfectHitCount += 1;

        HitUnifiedHandler(2);
    }

    /// <summary>
    /// Called by Update when an ordinary note passes its deadline; it costs 2 life.
    /// </summary>
    public virtual void OnMissSingleBall()
    {
        evaluationStruct.MISS += 1;
        evaluationStruct.COMBO = -1;
        missOrImperfectHitCount += 1;
        HitUnifiedHandler(3);
        expressionController.SetExpression(3, 1);
    }

    void ComboperfectDownAndUpCallBack()
    {
        // Two or more double-perfect skills in a row switch from the smile expression to the
        // stronger one; any imperfect release resets the count to 0.
        continuity6ComobSuccessCount += 1;
        //设置表情地狱笑
        if (continuity6ComobSuccessCount >= 2)
        {
            expressionController.SetExpression(5, 2);
        }
        else
        {
            expressionController.SetExpression(1, 2);
        }

    }
    void ComboqualifiedDownAndperfectUpCallBack()
    {
        peiJueController.SetDogDuoShandAniamtion();
    }
    /// <summary>
    /// 重置血量 
    /// </summary>
    protected void ResetBlood()
    {
        // Refills life to 10 and refreshes the UI.
        CurrentLife = Maxlife;
        MyUpdatelife();
    }
    /// <summary>
    /// 设置完全死亡结算回调
    /// </summary>
    public virtual void UpdateDiedEvaluate()
    {
    }
    /// <summary>
    /// 通关一个背景结算
    /// </summary>
    public virtual void UpdateLevelEevaluate(int _level = 1)
    {
    }
    /// <summary>
    /// 通关结算
    /// </summary>
    public virtual void UpdatePassthroughEevaluate()
    {
    }
    /// <summary>
    /// 超过自身最大分数结算
    /// </summary>
    public virtual void UpdateMaxScore_GoneBeyondYourself(int NewScore)
    {
    }
    /// <summary>
    /// Counts judged objects within the current group and clears the group after
    /// NeedinstanceCombonub of them. With a group of 3, reaching 3 perfects while COMBO is at least
    /// 50 shows expression 4.
    /// </summary>
    void CurrentComboObj()
    {
        if (NeedinstanceCombonub > 1)
        {
            CurrentNoteObjIndex += 1;
            if (MyCurrentComboNub >= NeedinstanceCombonub && NeedinstanceCombonub == 3 && evaluationStruct.COMBO >= 50)
            {
                expressionController.SetExpression(4, 2);
            }
            if (CurrentNoteObjIndex >= NeedinstanceCombonub)
            {
                NeedinstanceCombonub = 0;
                CurrentNoteObjIndex = 0;
                MyCurrentComboNub = 0;
            }
        }
    }
    /// <summary>
    /// 控制血量 的UI表现
    /// </summary>
    void MyUpdatelife()
    {
        // Life reaching 0 triggers the death evaluation hook on every refresh, including when life
        // was already 0.
        uIController.UpdateLife(CurrentLife);
        if (CurrentLife <= 0)
        {
            UpdateDiedEvaluate();
        }
    }
    /// <summary>
    /// 获取当前音乐是否在播放状态
    /// </summary>
    /// <returns><c>true</c>, if music playing was gotten, <c>false</c> otherwise.</returns>
    public bool GetMusicPlaying()
    {
        // Passes the question through to the music controller.
        return musicInterface.GetMusicPlaying();
    }
    /// <summary>
    /// 用来设置ButtonA和ButtonB按钮功能是否交换
    /// </summary> 
    private void SetbuttonABexchange()
    {
        // Swaps the button images to match which button is the kick.
        if (!SettingConfig.IsBandA())
        {
            GetComponent<ButtonManager>().SetButtonABImage(1);
        }
        else
        { GetComponent<ButtonManager>().SetButtonABImage(0); }
    }
    /// <summary>
    /// 用来设置左右拳ui界面是否显示
    /// </summary>
    /// <param name="_IsActive">If set to <c>true</c> _ is active.</param>
    public virtual void SetUIActive(bool _IsActive)
    {

    }

    /// <summary>
    /// Creates the Android plugin object used for vibration and pooled sound playback; Awake
    /// creates it only on Android.
    /// </summary>
    private void setAndrioObj()
    {
        m_activity = new AndroidJavaObject("com.callavik.nativesoundpool.UnityAndroidPlugin");
    }
    /// <summary>
    /// Does nothing when vibration is off in settings. On Android it passes the current activity
    /// and TIME_VIBRATE as the duration to the plugin, then releases both Java references.
    /// </summary>
    protected void _Phoneshock()
    {
        if (!SettingConfig.IsVibrate())
            return;
        ///IOS
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _IPhoneshock();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            m_activity.CallStatic("vibrator", jo, TIME_VIBRATE);
            jo.Dispose();
            jc.Dispose();
        }
    }
    /// <summary>
    /// Asks the Android plugin to play the named sound from SOUNDPOOLNAME.
    /// </summary>
    private void playSound(string soundName)
    {
        Debug.Log("UnityAndroidPlugin soundName= " + soundName);
        m_activity.CallStatic<int>("playSound", SOUNDPOOLNAME, soundName);
    }
    /// <summary>
    /// Losing focus during play freezes time and pauses the music. Regaining focus resumes through
    /// the countdown unless a countdown is already showing.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus)
    {
        HasFocus = hasFocus;
        //当游戏不为焦点时
        if (!hasFocus)
        {
            if (IsGaming)
            {
                Time.timeScale = 0;
                musicInterface.PausePlay();
                isTakePause = true;
            }
            Debug.Log("离开游戏焦点" + IsGaming);
        }
        //回到游戏焦点时候
        else
        {
            if (IsGaming && !CountDown.gameObject.activeSelf)
            {
                ShowCountDown(() =>
                {
                    musicInterface.Resume();
                    isTakePause = false;
                    Debug.Log("回到游戏焦点");
                });
            }
        }
    }
    #endregion

    /// <summary>
    /// True only while a level is being played; pausing, stopping, focus loss and music end clear
    /// it.
    /// </summary>
    public bool IsGaming;
    public bool isTakePause;
    public CountDownNumber CountDown;
    /// <summary>
    /// Does nothing while a countdown is already active, so the first caller's action is kept and a
    /// later action is dropped.
    /// </summary>
    public void ShowCountDown(Action action)
    {
        if (!CountDown.gameObject.activeSelf)
        {
            Debug.Log("showCountDown");
            CountDown.gameObject.SetActive(true);
            CountDown.action = action;
            CountDown.gameController = this;
        }
    }
}
