/*
 * Runs the tutorial mode on top of GameController. It loops a level's music, counts clean passes
 * through each unit of cells, and advances once the configured number of sets is reached.
 * OnMusicNextWave fills beatDatas and the eight-cell guide strip in imageEffect for the current
 * and next wave. OnHalfBeat pulses the strip and marks long-tap perfect hits.
 * CreateHintSpotOnOtherHit places a marker where the current playback time falls on the strip.
 * UpdateNoiceCount counts cells half a beat late, and OnAccurateHit checks for a complete clean
 * unit. mAutoLoopOn decides whether OnMusicEnd restarts the music; finishing a level clears it and
 * LoadNextLevelData sets it again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;

public class NoviceGameController : GameController {
	public Text countstext;
	int cellCounts=0;

	public ImageEffect imageEffect;
	float WaveTime=0;
	private List<BeatData> beatDatas=new List<BeatData>();
	float WaveWidth=560;
	float InitPostion=40;
	public Image HintInformation;
	public Button Skipbutton;
	public NoviceEvaluateController noviceEvaluateController;
	/// <summary>
	/// Starts at -1 because OnMusicNextWave increments it at the end of each wave setup.
	/// </summary>
	float m_WaveIndex=-1;
	private bool mAutoLoopOn=true;

	void Start ()
    {
        mAutoLoopOn = true;
        SceneceName = "MainGame";
        Skipbutton.onClick.AddListener(SkipNoviceMode);
		//firebase Analytics
		FirebaseAnalytics.SetCurrentScreen("Novice","NoviceGameController");
        InitConfig ();
			// Players who passed the second evaluation and are not replaying start after a
			// three-count. Otherwise Start does not begin the game.
			if(PlayerPrefs.GetString("isPassNoviceEvaluate2").Equals("true")&&!PlayerPrefs.GetString("isAgainNovice").Equals("true"))
			{
				SetSystemBackClickAble(false);
				CountDown3ResumeGame(()=>{
					StartGame();
				});
			}
	}

	void OnPerfecthit(){

		// A set counts only when the cell counter reaches the level's UnitCellCount with no miss
		// or imperfect hit in that unit.
		if (cellCounts == config.GetLevelDataWitchLevel(Level).UnitCellCount&&missOrImperfectHitCount==0) {
			loopCount++;
			// Example: ToatalLoopCount 3 and loopCount 1 shows "2 more sets".
			countstext.text=string.Format((ToatalLoopCount - (loopCount))+" more sets");
			if (loopCount >= ToatalLoopCount) {
				Level += 1;
				IsGaming = false;
				// Clearing mAutoLoopOn stops OnMusicEnd from restarting the music while the
				// next-level guide is shown.
				mAutoLoopOn = false;
				musicInterface.PausePlay();
				SetSystemBackClickAble(false);
				StartCoroutine(IEToNextLevel());
				Set_MainCameraMove(9,1);
			}
		}

	}
	IEnumerator IEToNextLevel(){
		// Waits one second before showing the guide, then resets the strip sprites and clears the
		// counter text.
		yield return new WaitForSeconds(1);
		noviceEvaluateController.ShowNextLevelGuide();
		imageEffect.setspritenormal ();
		countstext.text = string.Format("");
	}

	public void LoadNextLevelData(){
		// Levels run from 1 up to GetLevelCount. Past the last level, Level is clamped and the
		// tutorial ends.
		if (Level <= config.GetLevelCount ()) {
			loopCount = config.GetLevelDataWitchLevel (Level).UnitCount;
			musicInterface.StopPlay();
			CanbeBackClick=false;
			mAutoLoopOn=true;
			StartCoroutine(LoadNextLevelCoroutine());
			// m_WaveIndex is reset to -1 because OnMusicNextWave increments it before the first
			// wave, making the first wave index 0.
			m_WaveIndex = -1;
			RefreshLevelText();
			loopCount = 0;
			curImaeIndex = 0;
			ClearNoteList();
		} else {
			Level =config.GetLevelCount ();
			musicInterface.StopPlay();
			EndNoviceMode();
			ClearNoteList();
			return;
		}
	}

	public override void OnMusicEnd (int optFlag)
	{
		// Each music loop restarts wave counting, so hint-spot timing lines up with the new
		// playback.
		m_WaveIndex = -1;
		if (mAutoLoopOn) {
			StartGame ();
		}

		Set_MainCameraMove(9,1);
	}

	public override void OnAccurateHit ()
	{
		OnPerfecthit ();
	}
	void SkipNoviceMode(){
			// firebase Analytics
			Firebase.Analytics.FirebaseAnalytics.LogEvent("Skip",new Parameter("SkipCount",(++FirebaseAnalyticsCount.GetInstance().Analytics_Skip_Count).ToString()));
			EndNoviceMode();
	}
	void EndNoviceMode(){
		noviceEvaluateController.EvaluateAnimation.Play (noviceEvaluateController.EvaluateMoveAniamtionbackward);
		StartCoroutine(GameEnd());
	}
	int curImaeIndex=0;
	public override void OnHalfBeat (int wavIndex, int beatIndex, int value)
	{
		base.OnHalfBeat (wavIndex, beatIndex, value);
		// Only even half-beats act, which means once per whole beat. curImaeIndex cycles 0 to 7
		// over the eight strip cells.
		if (beatIndex % 2 == 0) {
			imageEffect.EnlargeEffectFunc(curImaeIndex);
			noviceEvaluateController.ControllerLighting();
			curImaeIndex++;
			curImaeIndex %= 8;
			if(Islongtaping(wavIndex,beatIndex)){
				CreateSmileOnPerfectHit(wavIndex,LongTapbeatIndex);
			}
		}
	}
	bool Islongtaping(int wavIndex,int beatIndex)
	{
		// LongTapbeatIndex is in whole beats and compared with beatIndex / 2. Example: half-beat 6
		// matches long-tap beat 3. A long-tap beat index of 0 never matches.
		return LongTaping && LongTapbeatIndex != 0 && LongTapwavIndex == wavIndex && LongTapbeatIndex == beatIndex / 2;
	}
	public override void OnMusicNextWave (List<Notes> notes, List<Notes> NextNotes)
	{
			if (notes != null) {
				for (int i = 0; i < notes.Count; i++) {
					// Only even-indexed notes are used, so each pair of notes fills one strip
					// cell. The current wave fills cells 0 to 3 and the next wave fills cells 4 to
					// 7. Example: NextNotes index 6 goes to cell 7.
					if (i % 2 == 0) {
						beatDatas.Add (AnalysisBeatValue (int.Parse (notes [i].NotesValue)));
						// An offset of 2 to 6 means a skill note lies just behind this entry, and
						// the cell is drawn as hit with that offset as its style. Otherwise the
						// hit state comes from GetCurBeatIsHit with style 1.
						if (GetbeatDatasOffset (beatDatas) >= 2 && GetbeatDatasOffset (beatDatas) <= 6) {
							imageEffect.SetNoviceUISprite (i / 2, true, GetbeatDatasOffset (beatDatas));
						} else {
							imageEffect.SetNoviceUISprite (i / 2, GetCurBeatIsHit (beatDatas.Count - 1), 1);
						}
					}
				}
			}
			if (NextNotes != null) {
				for (int index = 0; index < NextNotes.Count; index++) {
					if (index % 2 == 0) {
						beatDatas.Add (AnalysisBeatValue (int.Parse (NextNotes [index].NotesValue)));
						if (GetbeatDatasOffset (beatDatas) >= 2 && GetbeatDatasOffset (beatDatas) <= 6) {
							imageEffect.SetNoviceUISprite (index / 2 + 4, true, GetbeatDatasOffset (beatDatas));
						} else {
							imageEffect.SetNoviceUISprite (index / 2 + 4, GetCurBeatIsHit (beatDatas.Count - 1), 1);
						}
					}
				}
			}

			// m_WaveIndex counts waves since the last reset and is used by CreateHintSpotOnOtherHit
			// to find the time within the current wave.
			m_WaveIndex += 1;
	}
	/// <summary>
	/// Walks back up to nine entries from _Index. It returns true when the entry i steps back has a
	/// body and a FlyTime of exactly i. Example: an entry two back with FlyTime 2 matches.
	/// </summary>
	bool GetCurBeatIsHit(int _Index){
		for (int i = 1; i <= 9&&_Index-1>=0; i++) {
			_Index -= 1;
			if (beatDatas [_Index].BodyType > 0) {
				if (beatDatas [_Index].FlyTime == i) {
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Checks in a fixed order. A Skill1 note 1, 2 or 3 entries back gives 2, 3 or 4, and this
	/// takes precedence. A Skill2 note 1 or 2 back gives 5 or 6. -1 means none.
	/// </summary>
	int GetbeatDatasOffset(List<BeatData> beatData){
		if (beatData.Count >= 2) {
			if (beatData [beatData.Count - 2].BodyType == (int)GameConfig.PrefabEnum.Skill1) {
				return 2;
			}
		}
		if (beatData.Count >= 3) {
			if (beatData [beatData.Count - 3].BodyType == (int)GameConfig.PrefabEnum.Skill1) {
				return 3;
			}
		}
		if (beatData.Count >= 4) {
			if (beatData [beatData.Count - 4].BodyType == (int)GameConfig.PrefabEnum.Skill1) {
				return 4;
			}
		}
		if (beatData.Count >= 2) {
			if (beatData [beatData.Count - 2].BodyType == (int)GameConfig.PrefabEnum.Skill2) {
				return 5;
			}
		}
		if (beatData.Count >= 3) {
			if (beatData [beatData.Count - 3].BodyType == (int)GameConfig.PrefabEnum.Skill2) {
				return 6;
			}
		}
		return -1;
	}
	public RectTransform rectTransformparrent;
	public RectTransform Firstchide;
	public RectTransform Thefifthchide;
	[Tooltip("按下完美黄色圆圈图片")]
	public Sprite PerfactHitSprite;
	public void CreateSmileOnPerfectHit(int NotewavIndex,int index)
	{
		// Converts the beat to a strip slot. Example: index 5 gives 5 / 2 + 1 = 3, which takes its
		// x from MyAniamtion[3].
		int  allocation= index / 2;
		allocation++;
		Image newwavepoint = Instantiate(HintInformation);
		newwavepoint.rectTransform.SetParent(rectTransformparrent);
		newwavepoint.rectTransform.localScale = new UnityEngine.Vector3(1,1,1);
		newwavepoint.sprite = PerfactHitSprite;
		Vector3 tmpVec3=Firstchide.anchoredPosition3D;
		// Odd wave indices use the first row's y and z, and even ones use the fifth child's row.
		if (NotewavIndex % 2 != 0)
		{
			tmpVec3=new Vector3(imageEffect.MyAniamtion[allocation].GetComponent<RectTransform> ().anchoredPosition3D.x,Firstchide.anchoredPosition3D.y,Firstchide.anchoredPosition3D.z);
		}
		else 
		{
			tmpVec3=new Vector3(imageEffect.MyAniamtion[allocation].GetComponent<RectTransform> ().anchoredPosition3D.x,Thefifthchide.anchoredPosition3D.y,Thefifthchide.anchoredPosition3D.z);
		}
		newwavepoint.rectTransform.anchoredPosition3D=tmpVec3;
	}
	[Tooltip("正常黄色圆圈图片")]
	public Sprite NormalHitSprite;
	private int loopCount=0;
	private int ToatalLoopCount=0;
	public void CreateHintSpotOnOtherHit()
	{
		if (!GetMusicPlaying ()) {
			return;
		}
		// A wave spans eight beats. rate is the fraction of the current wave elapsed, counted from
		// m_WaveIndex.
		WaveTime = musicInterface.GetBeatTime () * 8;
		float curTime = getCurrentPlayTime() + musicInterface.GetMusicOffset();
		float curwaveDuring=curTime-(m_WaveIndex)*WaveTime;
		float rate = curwaveDuring / WaveTime;
		Image newwavepoint = Instantiate(HintInformation);
		newwavepoint.rectTransform.SetParent(rectTransformparrent);
		newwavepoint.rectTransform.localScale = new UnityEngine.Vector3(1,1,1);
		newwavepoint.sprite = NormalHitSprite;
		Vector3 tmpVec3=Firstchide.anchoredPosition3D;
		float tmppostion=InitPostion;
		// The wave is split across two rows of WaveWidth each. Example: rate 0.25 gives 0.25 / 0.5
		// × 560 + 40 = 320 on the first row. Rate 0.75 gives 320 on the second row. Rates above
		// 7/16 already use the second row.
		if (rate  <= 7f / 16f) {
			tmppostion = rate / (0.5f) * WaveWidth + InitPostion;
			tmpVec3=new Vector3(tmppostion,Firstchide.anchoredPosition3D.y,Firstchide.anchoredPosition3D.z);
		} else {
			tmppostion = (rate - (0.5f)) / (0.5f) * WaveWidth + InitPostion;
			tmpVec3=new Vector3(tmppostion,Thefifthchide.anchoredPosition3D.y,Thefifthchide.anchoredPosition3D.z);
		}
		newwavepoint.rectTransform.anchoredPosition3D=tmpVec3;
		Debug.Log ("curtime    "+curTime+"_postion    " + tmppostion+"_rate    "+rate+"index     "+ m_WaveIndex+"_offsetTime    "+curwaveDuring+"WaveTime    "+WaveTime);
	}
	public override void InitConfig ()
	{
		// The choice of config depends on the stored evaluation flag and on whether this is a
		// replay. ToatalLoopCount is read for the current Level.
		if (PlayerPrefs.GetString ("isPassNoviceEvaluate2").Equals ("true") && !noviceEvaluateController.isAgainPlayer) {
			config = new NoviceLevelConfig ();
			config.InitConfig ();
		} else {
			config = new DelayNoviceLevelConfig ();
			config.InitConfig ();
		}
		ToatalLoopCount = config.GetLevelDataWitchLevel (Level).UnitCount;
	}


	public override void UpdateNoiceCount (BeatData beatData)
	{
		StartCoroutine(IEShowCountsText(beatData));
	}
	IEnumerator IEShowCountsText(BeatData beatData){
		// Waits half a beat before counting. Only notes with a non-zero body type count.
		yield return new WaitForSeconds(musicInterface.GetBeatTime() / 2.0f);
		if (beatData.BodyType != 0) {
			cellCounts++;
			// Passing UnitCellCount starts a new unit at 1 and clears the miss count. Example:
			// with a unit of 4, the fifth cell resets the counter to 1.
			if (cellCounts >config.GetLevelDataWitchLevel(Level).UnitCellCount) {
				missOrImperfectHitCount = 0;
				cellCounts = 1;
			}
		}
		// The text is blank when no sets remain.
		countstext.text=(ToatalLoopCount-(loopCount)!=0)?string.Format((ToatalLoopCount-(loopCount))+" more sets"):string.Empty;
	}
	public IMusicInterface getMusicInterface()
	{
		return musicInterface;
	}
	/// <summary>
	/// Saves the current TimeDelay, enables the three-count, and moves to the next level the same
	/// way a completed level does, but without the camera move.
	/// </summary>
	public void StartOneNovice()
	{
		PlayerPrefs.SetFloat("TimeDelay",TimeDelay);
		SetCountDown3ShowAble(true);
		Level += 1;
		mAutoLoopOn = false;
		musicInterface.PausePlay();
		SetSystemBackClickAble(false);
		StartCoroutine(IEToNextLevel());
	}
	public void SetCountDown3ShowAble(bool _isShowCountDown3)
	{
		isShowCountDown3 = _isShowCountDown3;
	}
}
