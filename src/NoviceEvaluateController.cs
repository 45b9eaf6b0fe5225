/*
 * Runs the tutorial dialogue between levels. Start fills five groups of lines and, unless the
 * tutorial was already passed with no replay requested, pauses the music and shows the first line.
 * Each click advances one step counter that runs across all groups. At the last line of a group
 * the panel slides out and StartNextLevel loads the next level, also opening the latency slider
 * after the first group. ShowNextLevelGuide then resumes the dialogue at the next group. Pass and
 * replay flags persist in PlayerPrefs as the strings "true" and "false".
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NoviceEvaluateController : MonoBehaviour
{
	public Image EevaluatePanel; // 教程对话的主界面
	public Text EvaluateText; // 教程对话的文字
	public Image EvaluatePlayerimage; //人物图片
	public Sprite[] EvaluatePlayersprites = new Sprite[14]; //人物列表
	public Button againNoviceButton; //重新 下一大题
	[HideInInspector]
	public string EvaluateMoveAniamtionbackward = "EvaluateMoveAniamtionbackward";
	[HideInInspector]
	public string EvaluateMoveAniamtionforward = "EvaluateMoveAniamtionforward";
	public Animation EvaluateAnimation;

	public Image SetDelayTimePanel; // 设置延时界面
	public Slider TimeDelaySlider; // 滑动条
	public Text TimeDelaySliderText; // 滑动条的数值

	public Image LightingImage; // 对话图片的闪电图
	public Sprite LightingSpreteOpen;
	public Sprite LightingSpreteClose;

	public NoviceGameController gameController;

	// 关卡的引导语句
	string[][] EvaluateTexts = new string[5][];
 
	/// <summary>
	/// A global index over all lines. The groups hold 2, 2, 5, 3 and 2 lines, so step runs from 0
	/// to 13; it also picks one of the 14 character sprites.
	/// </summary>
	private int step;

	public bool isAgainPlayer;

	void Start ()
	{
		EvaluateTexts[0] = new string[]{"Hi, let’s do some preparation first!", "We need to detect your phone’s audio latency"};
		EvaluateTexts[1] = new string[]{"Good! Time for some punch training now.", "Follow the music and press A button to punch the objects"};
		EvaluateTexts[2] = new string[]{"Very well, just like that.", "Time to smash some stuff with your combos.", "Press and hold A button to punch the barrel", "Then release A to kick the bomb.", "Watch for yellow beer glass!"};
		EvaluateTexts[3] = new string[]{"Great!", "Now press and hold B button for 2 beats then release.", "Watch for white beer glass!"};
		EvaluateTexts[4] = new string[]{"Exellent!", "Are your knuckles ready for a challenge?"};
		
		againNoviceButton.onClick.AddListener (againNoviceButtonOnclick);

		EevaluatePanel.gameObject.SetActive (false);
		if (!PlayerPrefs.GetString ("isPassNoviceEvaluate2").Equals ("true") || PlayerPrefs.GetString ("isAgainNovice").Equals ("true")) {

			isAgainPlayer = true;
			// Clearing the replay request here makes it apply to one scene load only.
			PlayerPrefs.SetString ("isAgainNovice", "false");
			IMusicInterface musicInterface = gameController.getMusicInterface ();
			if (musicInterface != null) {
				musicInterface.PausePlay ();
				gameController.SetSystemBackClickAble(false);
			}
			EevaluatePanel.gameObject.SetActive (true);
			EvaluateAnimation.Play (EvaluateMoveAniamtionforward);
			UpdateEvaluateText ();
		}
	}

	public void ControllerLighting ()
	{
		LightingImage.sprite = LightingSpreteOpen;
		// The open sprite shows for 0.06 s before it is swapped back.
		Invoke ("CloseEvaluateLighting", 0.06f);
	}

	void CloseEvaluateLighting ()
	{
		LightingImage.sprite = LightingSpreteClose; 
	}

	/// <summary>
	/// The conditions match the last line of each group, steps 1, 3, 8, 11 and 13. There the panel
	/// slides out and the next level starts after the clip's length; otherwise the next line is
	/// shown.
	/// </summary>
	public void EvaluateButtonOnClick ()
	{
		// 0, 0 + A[1], 0 + A[1] + A[2], 0 + A[1] + A[2] + A[3]
		if (step == EvaluateTexts [0].Length - 1 
		    || step == EvaluateTexts [0].Length + EvaluateTexts [1].Length - 1
		    || step == EvaluateTexts [0].Length + EvaluateTexts [1].Length + EvaluateTexts [2].Length - 1
		    || step == EvaluateTexts [0].Length + EvaluateTexts [1].Length + EvaluateTexts [2].Length + EvaluateTexts [3].Length - 1
		    || step == EvaluateTexts [0].Length + EvaluateTexts [1].Length + EvaluateTexts [2].Length + EvaluateTexts [3].Length + EvaluateTexts [4].Length - 1) 
		{
			EvaluateAnimation.Play (EvaluateMoveAniamtionbackward);
			Invoke ("StartNextLevel", EvaluateAnimation.clip.length);
		}
		else
		{
			++step;
			UpdateEvaluateText ();
		}
	}

	// 调整延时时间条
	public void OnSliderValueChange ()
	{
		// The slider value maps linearly to seconds: 0.5 gives 0.15 s, shown as "150ms".
		gameController.TimeDelay = TimeDelaySlider.value * 0.3f;
		TimeDelaySliderText.text = ((int)(gameController.TimeDelay * 1000)).ToString () + "ms";
		IMusicInterface musicInterface = gameController.getMusicInterface ();
		if (musicInterface != null) {
			musicInterface.SetDelayTime (gameController.TimeDelay);
		}
	}

	// 设置延时的应答按键
	public void OnSetDelayOKClick ()
	{
		gameController.StartOneNovice ();
		CloseSetDelayTimePanel();
	}

	void StartNextLevel ()
	{
		EevaluatePanel.gameObject.SetActive (false);
		int count = 0;
		for (int i = 0; i < EvaluateTexts.Length; ++i)
		{
			count += EvaluateTexts [i].Length;
		}

		// The tutorial counts as passed only once the last line, step 13, is reached.
		if (step >= count - 1) {
			PlayerPrefs.SetString ("isPassNoviceEvaluate2", "true");
		}
		// After the first group (step 1), the countdown is hidden and the latency panel opens once
		// the black transition time has passed; the level loads either way.
		if (step == EvaluateTexts [0].Length - 1) {
			gameController.SetCountDown3ShowAble (false);
			StartCoroutine (ShowDelayTimeUI ());
		}
		gameController.LoadNextLevelData ();
	}

	IEnumerator ShowDelayTimeUI () {
		yield return new WaitForSeconds (gameController.BlackAniTimer);
		SetDelayTimePanel.gameObject.SetActive (true);
		// Inverts the mapping in OnSliderValueChange; a zero or negative delay puts the slider at
		// 0.
		TimeDelaySlider.value = gameController.TimeDelay <= 0 ? 0 : gameController.TimeDelay / 0.3f;
		TimeDelaySliderText.text = ((int)(gameController.TimeDelay * 1000)).ToString () + "ms";
	}

	void UpdateEvaluateText ()
	{
		// 0, A[0], A[0] + A[1], A[0] + A[1] + A[2]（初始每关设置的个数）
		int count1 = EvaluateTexts [0].Length;
		int count2 = EvaluateTexts [0].Length + EvaluateTexts [1].Length;
		int count3 = EvaluateTexts [0].Length + EvaluateTexts [1].Length + EvaluateTexts [2].Length;
		int count4 = EvaluateTexts [0].Length + EvaluateTexts [1].Length + EvaluateTexts [2].Length + EvaluateTexts [3].Length;
		int count5 = EvaluateTexts [0].Length + EvaluateTexts [1].Length + EvaluateTexts [2].Length + EvaluateTexts [3].Length + EvaluateTexts [4].Length;
		
		// Turns the global step into a group and an index inside it: step 4 is
		// EvaluateTexts[2][0]. A step past 13 matches no branch and leaves the text unchanged.
		if (step >= 0 && step <= count1 - 1) 
		{
			EvaluateText.text = EvaluateTexts [0][step];
			EvaluatePlayerimage.sprite = EvaluatePlayersprites [step];
		}
		else if (step >= count1 && step <= count2 - 1) 
		{
			EvaluateText.text = EvaluateTexts [1][step - count1];
			EvaluatePlayerimage.sprite = EvaluatePlayersprites [step];
		}
		else if (step >= count2 && step <= count3 - 1) 
		{
			EvaluateText.text = EvaluateTexts [2][step - count2];
			EvaluatePlayerimage.sprite = EvaluatePlayersprites [step];
		}
		else if (step >= count3 && step <= count4 - 1) 
		{
			EvaluateText.text = EvaluateTexts [3][step - count3];
			EvaluatePlayerimage.sprite = EvaluatePlayersprites [step];
		}
		else if (step >= count4 && step <= count5 - 1) 
		{
			EvaluateText.text = EvaluateTexts [4][step - count4];
			EvaluatePlayerimage.sprite = EvaluatePlayersprites [step];
		}
	}

	public void ShowNextLevelGuide ()
	{
		// Players who passed and did not ask for a replay skip the dialogue and go straight on.
		if (PlayerPrefs.GetString ("isPassNoviceEvaluate2").Equals ("true")
		    && !isAgainPlayer) {
			gameController.LoadNextLevelData ();
		} else {
			IMusicInterface musicInterface = gameController.getMusicInterface ();
			if (musicInterface != null) {
				musicInterface.PausePlay ();
				gameController.SetSystemBackClickAble(false);
			}
			EevaluatePanel.gameObject.SetActive (true);
			EvaluateAnimation.Play (EvaluateMoveAniamtionforward);
			// Moves from the last line of the finished group to the first line of the next one.
			++step;
			UpdateEvaluateText ();
		}
	}

	void againNoviceButtonOnclick ()
	{
		// The replay flag is needed only for players who passed, because after the scene reloads
		// Start already shows the dialogue to everyone else.
		if (PlayerPrefs.GetString ("isPassNoviceEvaluate2").Equals ("true")) {
			PlayerPrefs.SetString ("isAgainNovice", "true");
		}
		SceneManager.LoadScene ("Game_Novice", LoadSceneMode.Single);
	}

	// 关闭设置延时面板动画结束后调用
	public void CloseSetDelayTimePanel ()
	{
		SetDelayTimePanel.gameObject.SetActive (false);
	}
}
