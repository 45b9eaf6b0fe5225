/*
 * Runs the end-of-round flow of the rhythm game on top of the GameController base: death, level
 * advance, full clear, restart and revival. Each end event returns the camera to its normal field
 * of view and idles the player. It then waits until CanbeBackClick is true, logs to Firebase
 * Analytics and records results. After that it plays a delayed background-then-animation sequence
 * and shows the result panel. ResultGameOver remembers which outcome happened, and LoadGame and
 * initUIdata read it to choose the next step. CanbeBackClick works as a shared lock: it is cleared
 * while a sequence or level load runs and set again in initUIdata or after a revival countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class MainGameController : GameController
{
    [Tooltip("复活次数")]
    public int RebornCount = 3;

    public LoseUIController FailurePanel;

    [Tooltip("雨动画")]
    public GameObject YupaticlePrefab;

    [Tooltip("印章")]
    public GameObject seal_prefab;

    [Tooltip("创建评语位置")]
    public Transform OverEvaluateposObj;

    private YuParticle Yupaticle;

    [Tooltip("胜利 失败背景")]
    public GameObject[] victoryBG;

    [Tooltip("失败动画 5个")]
    public GameObject[] DiedEvaluateAnimation_Prefab;

    [Tooltip("胜利动画 7 个")]
    public GameObject[] victoryAnimation_Prefab;

    [Tooltip("通关动画 1个")]
    public GameObject[] PassthroughAnimation_prefab;


    /// <summary>
    /// Empty until the first round ends. initUIdata and LoadGame compare against it, and the empty
    /// value matches none of the three outcome constants.
    /// </summary>
    private string ResultGameOver = string.Empty;

    /// <summary>
    /// Guards the death flow so that repeated death reports within one round open the panel only
    /// once. ResetGame and Reborn clear it.
    /// </summary>
    private bool bShowPanel;

    protected const string FAILUREGAME = "failure";

    protected const string ADVANCEDGAME = "advanced";

    protected const string PASSALLGAME = "passAllGame";

    private GameObject EvaluateAnimation;

    private GameObject seal_Obj;

    private GameObject L_EvaluateBG;



    /// <summary>
    /// 撤退波数
    /// </summary>
    private int retreatWave = 1;

    private void Start()
    {
        FirebaseAnalytics.SetCurrentScreen("Game", "MainGameController");
        SetSceneceName();
        initUIdata();
    }

    public void ResetGame()
    {
        // The pre-increment means the first restart is logged with count 1.
        FirebaseAnalytics.LogEvent(
            "Restart",
            new Parameter[] {
                new Parameter("RestartCount", (++FirebaseAnalyticsCount.GetInstance().Analytics_Restart_Count).ToString())
            }
        );
        Level = 1;
        RebornCount = 3;
        evaluationStructs.Clear();
        initUIdata();
        uIController.UpdateLevel(Level, config.GetLevelCount());

        // This is set after initUIdata, which may have set the flag to true, so the lock holds
        // while the next level loads.
        CanbeBackClick = false;

        StartCoroutine(LoadNextLevelCoroutine());

        bShowPanel = false;
    }

    public void Reborn()
    {
        RebornCount--;
        FirebaseAnalytics.LogEvent("Reborn");
        initUIdata();

        RebornWaveIndex = musicInterface.GetTargetWaveIndex();
        RebornHalfBeatIndex = musicInterface.GetTargetHalfBeatIndex();
        // The half-beat is capped at 7. The wave is rewound by retreatWave but never below wave 1,
        // and at wave 1 the half-beat starts over. For example, target wave 5 and half-beat 9
        // become wave 4 and half-beat 7, while wave 2 becomes wave 1 and half-beat 0.
        if (RebornHalfBeatIndex >= 7)
        {
            RebornHalfBeatIndex = 7;
        }
        if(RebornWaveIndex - retreatWave <= 1)
        {
            RebornWaveIndex = 1;
            RebornHalfBeatIndex = 0;
        }
        else
        {
            RebornWaveIndex = RebornWaveIndex - retreatWave;
        }
        CanbeBackClick = false;
        // Input stays locked and the music stays paused until the countdown callback rewinds the
        // music, resumes it and reopens the game.
        ShowCountDown(delegate
        {
            musicInterface.BackForSeconds();
            musicInterface.Resume();
            CanbeBackClick = true;
            IsGaming = true;
        });

        bShowPanel = false;
    }

    private void SetSceneceName()
    {
        SceneceName = "ScoreBoard";
    }

    public override void InitConfig()
    {
        config = new LevelConfig();
        config.InitConfig();
    }

    public override void UpdateDiedEvaluate()
    {
        Debug.Log("died");
        IsGaming = false;
        // Command 9 restores the normal field of view. A factor of 1 makes the lerp reach the
        // target on the next frame.
        Set_MainCameraMove(9, 1);
        GameEnd_Set_playerIdle();
        if (!bShowPanel)
        {
            bShowPanel = true;
            // If a result sequence or level load holds the lock, the death panel waits for it
            // through the polling coroutine below.
            if (CanbeBackClick)
            {
                DiedEvaluate();
            }
            else
            {
                StartCoroutine(IEUpdateDiedEvaluate());
            }
            
        }
    }

    IEnumerator IEUpdateDiedEvaluate()
    {
        // Polls every 0.1 seconds rather than every frame.
        while (!CanbeBackClick)
        {
            yield return new WaitForSeconds(0.1f);
        }
        DiedEvaluate();
    }

    private void DiedEvaluate()
    {
        FirebaseAnalytics.LogEvent(
            "Dead",
            new Parameter[] {
                new Parameter("songName", config.GetLevelDataWitchLevel(Level).SmName),
                new Parameter("PlayTime", musicInterface.GetCurrentPlayTime())
            }
        );
        ResultGameOver = MainGameController.FAILUREGAME;
        StopGame();
        // Each level keeps one result entry, so a later death on the same level replaces the
        // earlier one.
        if (evaluationStructs.ContainsKey(Level))
        {
            evaluationStructs[Level] = evaluationStruct;
        }
        else
        {
            evaluationStructs.Add(Level, evaluationStruct);
        }

        CreateEvaluateAndBG(ResultGameOver, true);

        FailurePanel.ShowDiedEvaluateData(Level, GetToatalScore(), evaluationStruct.MAXCOMBO);

        // Weather value 6 removes the rain effect before the results are shown.
        SetWeatherAniamtion(6);
        SetUIActive(false);
        SaveData();
    }

    public override void UpdateLevelEevaluate(int _level = 1)
    {
        Set_MainCameraMove(9, 1);
        GameEnd_Set_playerIdle();
        // Unlike the death flow, there is no bShowPanel guard here, so each call runs the
        // evaluation again.
        if (CanbeBackClick)
        {
            LevelEevaluate(_level);
        }
        else
        {
            StartCoroutine(IEUpdateLevelEevaluate(_level));
        }
    }

    IEnumerator IEUpdateLevelEevaluate(int _level = 1)
    {
        while (!CanbeBackClick)
        {
            yield return new WaitForSeconds(0.1f);
        }
        LevelEevaluate(_level);
    }

    private void LevelEevaluate(int _level = 1)
    {
        FirebaseAnalytics.LogEvent(
            "Upgrade",
            new Parameter[] {
                new Parameter("UpgradedSong", config.GetLevelDataWitchLevel(Level).SmName),
            }
        );
        ResultGameOver = MainGameController.ADVANCEDGAME;

        CreateEvaluateAndBG(ResultGameOver, true);

        FailurePanel.ShowLevelEvaluateData(Level, GetToatalScore(), evaluationStruct.MAXCOMBO);

        SetWeatherAniamtion(6);
        SetUIActive(false);
        SaveData();
    }

    public override void UpdatePassthroughEevaluate()
    {
        Set_MainCameraMove(9, 1);
        GameEnd_Set_playerIdle();
        if (CanbeBackClick)
        {
            PassthroughEevaluate();
        }
        else
        {
            StartCoroutine(IEUpdatePassthroughEevaluate());
        }
    }

    IEnumerator IEUpdatePassthroughEevaluate()
    {
        while (!CanbeBackClick)
        {
            yield return new WaitForSeconds(0.1f);
        }
        PassthroughEevaluate();
    }
    private void PassthroughEevaluate()
    {
        FirebaseAnalytics.LogEvent(
            "StageClear"
        );
        ResultGameOver = MainGameController.PASSALLGAME;

        CreateEvaluateAndBG(ResultGameOver, true);

        FailurePanel.ShowPassthroughEevaluate(Level, GetToatalScore(), evaluationStruct.MAXCOMBO);

        SetWeatherAniamtion(6);
        SetUIActive(false);
        SaveData();
    }



    /// <summary>
    /// 加载单个资源 可用来加载大型文件
    /// </summary>
    public void LoadSingleAsset(string _AssetPath, System.Action _loadComplete)
    {
        musicInterface.LoadSingleAsset(_AssetPath, _loadComplete);
    }

    /// <summary>
    /// 创建评语
    /// </summary>
    private void CreateEvaluateAndBG(string _resultGame, bool _IsActive)
    {
        // The delay is 1.5 seconds when isLianjiState is set and 1.0 second otherwise. Either way
        // the lock is taken before waiting, so end events that come in the meantime queue behind
        // it.
        if (_IsActive == false)
        {
            CloseFailurePanel();
        }
        else if (isLianjiState)
        {
            CanbeBackClick = false;
            StartCoroutine(IECreateEvaluateAndBG(_resultGame, _IsActive, 1.5f));
        }
        else
        {
            CanbeBackClick = false;
            StartCoroutine(IECreateEvaluateAndBG(_resultGame, _IsActive, 1.0f));
        }
    }

    IEnumerator IECreateEvaluateAndBG(string _resultGame, bool _IsActive, float _waitingtime)
    {
        // Earlier result objects are destroyed only after the delay, so a repeated call replaces
        // them instead of stacking them.
        yield return new WaitForSeconds(_waitingtime);
        if (L_EvaluateBG != null)
        {
            Destroy(L_EvaluateBG);
        }
        if (EvaluateAnimation != null)
        {
            Destroy(EvaluateAnimation);
        }

        // Index 1 of victoryBG is the failure background and index 0 is used for both kinds of
        // win.
        if (_resultGame.Equals(MainGameController.FAILUREGAME))
        {
            L_EvaluateBG = GameObject.Instantiate(victoryBG[1], Vector3.zero, Quaternion.identity);
        }
        else
        {
            L_EvaluateBG = GameObject.Instantiate(victoryBG[0], Vector3.zero, Quaternion.identity);
        }

        L_EvaluateBG.transform.SetParent(OverEvaluateposObj);

        // success background stamp screen 
        yield return new WaitUntil(() => L_EvaluateBG.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.99f);

        // This runs only after the background's first animator layer reaches 99% of its normalized
        // time.
        switch (_resultGame)
        {
            case MainGameController.FAILUREGAME:
                Vector3 diedAnimationPosition = new Vector3(30.0f, 10.0f, 0.0f);
                // Level 1 or lower uses entry 0, level 2 uses entry 1 with a lower y of 7, level 3
                // uses entry 2, and every higher level shares entry 3.
                if (Level <= 1)
                {
                    EvaluateAnimation = GameObject.Instantiate(DiedEvaluateAnimation_Prefab[0], diedAnimationPosition, Quaternion.identity);
                }
                else if (Level == 2)
                {
                    diedAnimationPosition = new Vector3(30.0f, 7.0f, 0.0f);
                    EvaluateAnimation = GameObject.Instantiate(DiedEvaluateAnimation_Prefab[1], diedAnimationPosition, Quaternion.identity);
                }
                else if (Level == 3)
                {
                    EvaluateAnimation = GameObject.Instantiate(DiedEvaluateAnimation_Prefab[2], diedAnimationPosition, Quaternion.identity);
                }
                else
                {
                    EvaluateAnimation = GameObject.Instantiate(DiedEvaluateAnimation_Prefab[3], diedAnimationPosition, Quaternion.identity);
                }
                PlayAudio("GameOverFailClip");
                break;
            case MainGameController.ADVANCEDGAME:
                Vector3 victoryAnimationPosition = new Vector3(30.0f, 15.0f, 0.0f);
                // Levels 1 to 6 map to entries 0 to 5, and level 7 and above share entry 6.
                if (Level <= 1)
                {
                    EvaluateAnimation = GameObject.Instantiate(victoryAnimation_Prefab[0], victoryAnimationPosition, Quaternion.identity);
                }
                else if (Level == 2)
                {
                    EvaluateAnimation = GameObject.Instantiate(victoryAnimation_Prefab[1], victoryAnimationPosition, Quaternion.identity);
                }
                else if (Level == 3)
                {
                    EvaluateAnimation = GameObject.Instantiate(victoryAnimation_Prefab[2], victoryAnimationPosition, Quaternion.identity);
                }
                else if (Level == 4)
                {
                    EvaluateAnimation = GameObject.Instantiate(victoryAnimation_Prefab[3], victoryAnimationPosition, Quaternion.identity);
                }
                else if (Level == 5)
                {
                    EvaluateAnimation = GameObject.Instantiate(victoryAnimation_Prefab[4], victoryAnimationPosition, Quaternion.identity);
                }
                else if (Level == 6)
                {
                    EvaluateAnimation = GameObject.Instantiate(victoryAnimation_Prefab[5], victoryAnimationPosition, Quaternion.identity);
                }
                else
                {
                    EvaluateAnimation = GameObject.Instantiate(victoryAnimation_Prefab[6], victoryAnimationPosition, Quaternion.identity);
                }
                PlayAudio("GameOverWinClip");
                break;
            case MainGameController.PASSALLGAME:
                // A full clear uses the single pass-through animation and the win sound.
                EvaluateAnimation = GameObject.Instantiate(PassthroughAnimation_prefab[0], new Vector3(15.0f, 0.0f, 0.0f), Quaternion.identity);
                PlayAudio("GameOverWinClip");
                break;
            default:
                break;
        }
        
        // The panel becomes visible only after the outcome animation has been created, and its
        // Animation component plays the entrance.
        FailurePanel.gameObject.SetActive(true);
        FailurePanel.GetComponent<Animation>().Play();
        EvaluateAnimation.transform.SetParent(OverEvaluateposObj);
    }

    public override void SetUIActive(bool _IsActive)
    {
        // Shows or hides every object in the UI controller's closeUIObj list together.
        for (int i = 0; i < uIController.closeUIObj.Length; i++)
        {
            uIController.closeUIObj[i].SetActive(_IsActive);
        }
    }

    public override void EnterResetGame()
    {
        // A reset request counts only while the result panel is showing, and it goes through the
        // panel's own reset button.
        if (FailurePanel.gameObject.activeSelf == true)
        {
            FailurePanel.ClickResetButton();
        }
    }

    public void CloseFailurePanel()
    {
        // Destroys only the result objects it holds; hiding the panel is left to initUIdata.
        if (L_EvaluateBG != null)
        {
            Destroy(L_EvaluateBG);
        }
        if (EvaluateAnimation != null)
        {
            Destroy(EvaluateAnimation);
        }
        if (seal_Obj != null)
        {
            Destroy(seal_Obj);
        }
    }

    private void initUIdata()
    {
        ResetBlood();
        CloseFailurePanel();
        // After a level advance the lock stays as it is, so a level load already running keeps
        // input blocked.
        if (ResultGameOver.Equals(MainGameController.ADVANCEDGAME)==false)
        {
            CanbeBackClick = true;
        }
        SetUIActive(true);
        FailurePanel.gameObject.SetActive(false);
    }

    public void LoadGame()
    {
        SceneceName = "GameMenu";
        CloseFailurePanel();
        // With no recorded outcome, nothing happens apart from the scene name change and the
        // cleanup.
        switch (ResultGameOver)
        {
            case MainGameController.FAILUREGAME:
                StartCoroutine(GameEnd());
                break;
            case MainGameController.ADVANCEDGAME:
                // StartCoroutine runs the coroutine up to its first yield before initUIdata is
                // called. initUIdata then leaves the lock set, because the result is still the
                // advance outcome.
                CanbeBackClick = false;
                StartCoroutine(LoadNextLevelCoroutine());
                initUIdata();
                break;
            case MainGameController.PASSALLGAME:
                StartCoroutine(GameEnd());
                break;
            default:
                break;
        }
    }

    public override void OnMusicendSetCaeraInit()
    {
        MainCameraMoveEnd = true;
    }


    public override void SetWeatherAniamtion(int _Value)
    {
        // 0 and values above 6 are ignored, 6 removes the rain, and any other value is passed on
        // as the rain level.
        if (_Value == 0 || _Value > 6)
        {
            return;
        }
        if (_Value == 6)
        {
            if (Yupaticle != null)
            {
                Destroy(Yupaticle.gameObject);
            }

            return;
        }
        // The rain object is created on first use and reused after that. After value 6 destroys
        // it, the next level value creates a new one.
        if (Yupaticle == null)
        {
            Yupaticle = GameObject.Instantiate(YupaticlePrefab).GetComponent<YuParticle>();
        }
        Yupaticle.SetYuParticlelevel(_Value);
    }

    public override void GameEnd_Set_playerIdle()
    {
        base.GameEnd_Set_playerIdle();
    }
}
