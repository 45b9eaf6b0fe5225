/*
 * Drives the end-of-round panel, which is either a fail screen with restart, revive and back
 * buttons or a success screen the player taps to continue. ShowDiedEvaluateData,
 * ShowLevelEvaluateData and ShowPassthroughEevaluate each choose a layout through ShowEvaluateUI,
 * draw score and combo as digit sprites, and set a rating image. Restart and back first try an
 * interstitial ad whose close callback resets or reloads the game. Revive shows a rewarded ad, and
 * its result either revives the player or returns to the menu. After a level pass,
 * IsAssetLoadComplete and IsClickSwitch pair the asset-load callback with the player's tap, so the
 * level switch runs once both have happened, in either order.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoseUIController : MonoBehaviour {

    //Evaluate程度
    public Sprite[] DiedEvaluateSprite=new Sprite[5];
    public Sprite[] LevelEvaluateDataSprite = new Sprite[6];
    public Sprite PassthroughEevaluateSprite;
	public Image[] Scores;
	public Image[] Combos;
	private GoogleMobileAdsScript googleMobileAdsScript;
	public MainGameController gameController;
	private UIController uIController;
    public Text TapScreenToContine;
    public Image SuccessAppraiseImage;
    public Image failAppraiseImage;


	//button--Restart
	public Button Button_Restart;
	public Button Button_Reborn;
	public Button Button_Back;
	public Image Score;
	public Image ScoreNub;
	public Image Combo;
	public Image ComboNub;
	public Sprite[] RebornSprites;

	/// <summary>
	/// Set by AssetLoadComplete when the next song finishes loading before the player taps. Both
	/// flags are cleared together once the switch runs.
	/// </summary>
	private bool IsAssetLoadComplete=false;
	/// <summary>
	/// Set by ClickSwitchLevel when the tap comes before the load has finished, so that
	/// AssetLoadComplete performs the switch itself.
	/// </summary>
	private bool IsClickSwitch=false;
	public GameObject LoadingAnimation;
	void Awake () {
		GetGoogleMobileAdsScript();
		// Hides everything at startup. State 4 does not touch the ad script or uIController.
		ShowEvaluateUI(4);
		OnStartinitialize();

		// Must be assigned before any Show* call, because UpdateScore and UpdateCombo read
		// uIController.numberSprite.
		uIController=gameController.gameObject.GetComponent<UIController>();
		Button_Restart.onClick.AddListener(ClickResetButton);
		Button_Reborn.onClick.AddListener(ClickButtonResurgence);
		Button_Back.onClick.AddListener(ClickButtonBack);
	}

	void GetGoogleMobileAdsScript(){
		googleMobileAdsScript=GameObject.FindWithTag("GoogleMobileAdsScript").GetComponent<GoogleMobileAdsScript>();
		// Uses plain assignment, so this panel replaces any earlier reward-close callback rather
		// than adding to it.
		googleMobileAdsScript.RewardAdsCloseAction = RewardCloseCallBack;
	}
	void OnEnable(){
	}
    //关卡失败评价
    public void ShowDiedEvaluateData(int _Leve,int _score,int _combo)
    {
		ShowEvaluateUI(1);
		UpdateScore(_score);
		UpdateCombo(_combo);
		// Level 1 or lower uses sprite 0, level 2 sprite 1, level 3 sprite 2, and every higher
		// level sprite 3.
		if (_Leve <= 1) {
			failAppraiseImage.sprite = DiedEvaluateSprite [0];
		} else if (_Leve == 2) {
			failAppraiseImage.sprite = DiedEvaluateSprite [1];
		} else if (_Leve == 3) {
			failAppraiseImage.sprite = DiedEvaluateSprite [2];
		} else {
			failAppraiseImage.sprite = DiedEvaluateSprite [3];
		}
		// Reads the best score saved under "score". When the key is absent, or the saved best is
		// 0, the level-based sprite stays.
		int _bestScore = 0;
		if (PlayerPrefs.HasKey("score"))
		{
			_bestScore = PlayerPrefs.GetInt("score");
		}
		// Example: a stored best of 1200 with a score of 1200 or more switches to sprite 4.
		if (_bestScore != 0 && _score >= _bestScore)
			failAppraiseImage.sprite = DiedEvaluateSprite [4];
		
    }
	/// <summary>
	/// Callback for LoadSingleAsset. If the tap already happened, it runs the switch now, removes
	/// the tap Button and hides the loading animation. Otherwise it only records that loading is
	/// done.
	/// </summary>
	void AssetLoadComplete(){
		if (IsClickSwitch)
		{
			gameController.LoadGame();
			ShowEvaluateUI(4);
			Destroy(gameObject.GetComponent<Button>());
			IsClickSwitch = false;
			IsAssetLoadComplete = false;
			LoadingAnimation.SetActive(false);
		}
		else
		{
			IsAssetLoadComplete = true;
		}
	}
    public void ShowLevelEvaluateData(int _Leve,int _score,int _combo)
    {
		ShowEvaluateUI(2);
		UpdateScore(_score);
		UpdateCombo(_combo);
        // The next song's load starts while the success screen appears, so it may finish before or
        // after the player taps.
        gameController.LoadSingleAsset(gameController.config.GetLevelDataWitchLevel(_Leve).SongName,AssetLoadComplete);
        // Level 2 maps to sprite 0 and so on up to level 6 to sprite 4, with anything higher using
        // sprite 5. Level 1 or lower leaves the current sprite unchanged.
        if (_Leve <=1) {

        }
        else if (_Leve == 2)
        {
            SuccessAppraiseImage.sprite = LevelEvaluateDataSprite[0];
        }
        else if (_Leve == 3)
        {
            SuccessAppraiseImage.sprite = LevelEvaluateDataSprite[1];
        }
        else if (_Leve == 4)
        {
            SuccessAppraiseImage.sprite = LevelEvaluateDataSprite[2];
        }
        else if (_Leve == 5)
        {
            SuccessAppraiseImage.sprite = LevelEvaluateDataSprite[3];
        }
	    else if (_Leve == 6)
	    {
		    SuccessAppraiseImage.sprite = LevelEvaluateDataSprite[4];
	    }
	    else
	    {
		    SuccessAppraiseImage.sprite = LevelEvaluateDataSprite[5];
	    }
    }
    // 通关评价
    public void ShowPassthroughEevaluate(int _Leve,int _score,int _combo)
    {
	    ShowEvaluateUI(3);
	    SuccessAppraiseImage.sprite = PassthroughEevaluateSprite;
	    UpdateScore(_score);
	    UpdateCombo(_combo);
    }
	/// <summary>
	/// States: 1 is the fail screen, 2 is a level pass, 3 is clearing the whole game, and 4 hides
	/// everything. Any other value changes nothing.
	/// </summary>
	void ShowEvaluateUI(int currentState){
		switch (currentState){
		case 1://死亡评价	 
			failAppraiseImage.gameObject.SetActive(true);
            Button_Restart.gameObject.SetActive(true);
            Button_Back.gameObject.SetActive(true);
            Button_Reborn.gameObject.SetActive(true);
            Debug.Log("RebornCount "+gameController.RebornCount);
            // Revive is usable only when Level is at least 1, RebornCount is positive and a
            // rewarded ad is loaded. Every other case shows RebornSprites[1] and disables the
            // button.
            if(gameController.Level>=1&&gameController.RebornCount>0)
            {
                    Button_Reborn.interactable = true;
                if(!googleMobileAdsScript.RewardAdIsLoaded())
                    {
                        Button_Reborn.GetComponent<Image>().sprite = RebornSprites[1];
                        Button_Reborn.interactable = false;
                    }
                    else
                    {
                        Button_Reborn.GetComponent<Image>().sprite = RebornSprites[0];
                    }
                }
                else
                {
                    Button_Reborn.GetComponent<Image>().sprite = RebornSprites[1];
                    Button_Reborn.interactable = false;
                }

          Score.gameObject.SetActive(true);
			ScoreNub.gameObject.SetActive(true);
			Combo.gameObject.SetActive(true);
			ComboNub.gameObject.SetActive(true);
			TapScreenToContine.gameObject.SetActive(false);
            SuccessAppraiseImage.gameObject.SetActive(false);
            break;
		case 2://过关评价
		case 3:

			failAppraiseImage.gameObject.SetActive(false);
			Button_Restart.gameObject.SetActive(false);
			Button_Reborn.gameObject.SetActive(false);
			Button_Back.gameObject.SetActive(false);
			Score.gameObject.SetActive(true);
			ScoreNub.gameObject.SetActive(true);
			Combo.gameObject.SetActive(true);
			ComboNub.gameObject.SetActive(true);
			TapScreenToContine.gameObject.SetActive(true);
	        SuccessAppraiseImage.gameObject.SetActive(true);
			// 因为预设在一张UI上，在通关界面时，需要添加button到底层button上
			Button button=gameObject.AddComponent<Button>();
	        button.onClick.RemoveAllListeners();
			if(currentState==2){
				// A level pass waits for the asset load, while state 3 ends the game directly.
				button.onClick.AddListener(ClickSwitchLevel);
			}else{
				button.onClick.AddListener(GameEnd);
			}
			break;
		case 4:
			failAppraiseImage.gameObject.SetActive(false);
			Button_Restart.gameObject.SetActive(false);
			Button_Reborn.gameObject.SetActive(false);
			Button_Back.gameObject.SetActive(false);
			Score.gameObject.SetActive(false);
			ScoreNub.gameObject.SetActive(false);
			Combo.gameObject.SetActive(false);
			ComboNub.gameObject.SetActive(false);
			TapScreenToContine.gameObject.SetActive(false);
	        SuccessAppraiseImage.gameObject.SetActive(false);
			break;
		default:
			break;
		}
	}


	void InsCloseCallBackHandler()
	{
		gameController.ResetGame();
	}
	void ReturnMenu()
	{
		gameController.LoadGame();
		ShowEvaluateUI(4);
	}
	/// <summary>
	/// A completed reward revives the player. A skipped or closed ad sends the player back to the
	/// menu.
	/// </summary>
	void RewardCloseCallBack(bool _isRewarded){
		if (_isRewarded) {
			gameController.Reborn ();
		} else {
			ReturnMenu();
		}
	}
	/**
	 * Button的按键设置
	 */
	public void ClickResetButton()
	{
		ShowEvaluateUI(4);
		// The close callback is set before the ad is shown. If ShowInterstitialAds returns false,
		// no callback will come, so the reset happens here.
		googleMobileAdsScript.InterstitialAdsCloseAction = InsCloseCallBackHandler;
		belvolor.LogSystem.LogManager.OnLog("ClickResetButton", true);
		if (!googleMobileAdsScript.ShowInterstitialAds()) {
			gameController.ResetGame();
		}
	}
	void ClickButtonResurgence()
	{
		ShowEvaluateUI(4);
		if(googleMobileAdsScript.RewardAdIsLoaded())
		{
			googleMobileAdsScript.ShowRewardAd();
		}
	}
	void ClickButtonBack()
	{
		// Same pattern as restart, but closing the ad returns to the menu.
		googleMobileAdsScript.InterstitialAdsCloseAction = ReturnMenu;
		belvolor.LogSystem.LogManager.OnLog("ClickResetButton", true);
		if (!googleMobileAdsScript.ShowInterstitialAds()) {
				ReturnMenu();
		}
	}
	void GameEnd(){
		gameController.LoadGame();
		ShowEvaluateUI(4);
		Destroy(gameObject.GetComponent<Button>());
	}
	void ClickSwitchLevel(){
		// Example: if the load finished first, this tap switches at once. If not, the loading
		// animation shows until AssetLoadComplete runs.
		if (IsAssetLoadComplete) {
			gameController.LoadGame();
			ShowEvaluateUI(4);
			Destroy(gameObject.GetComponent<Button>());
			IsClickSwitch = false;
			IsAssetLoadComplete = false;
		} else {
			LoadingAnimation.SetActive(true);
			IsClickSwitch = true;
		}

	}
	void OnStartinitialize()
	{
		// Hides all digit images until the first UpdateScore or UpdateCombo call.
		for (int i=0; i < Scores.Length; i++)
		{
			Scores[i].gameObject.SetActive(false);
		}
		for (int i=0; i < Combos.Length; i++)
		{
			Combos[i].gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Turns the number into decimal digits and shows one sprite per digit. Example: 305 fills
	/// Scores[0..2] with digits 3, 0 and 5 and hides the rest. Digits beyond Scores.Length are
	/// dropped.
	/// </summary>
	void UpdateScore(int Scoretext = 0)
	{
		string _score = Scoretext.ToString();

		for (int i=0; i < Scores.Length; i++)
		{
			if (i < _score.Length)
			{
				Scores[i].gameObject.SetActive(true);
				string _num = _score.Substring(i, 1);
				Scores[i].sprite = uIController.numberSprite[int.Parse(_num)];
			}
			else
			{
				Scores[i].gameObject.SetActive(false);
			}
		}
	}
	void UpdateCombo(int Combotext = 0)
	{
		// Clamps negative combos to 0, so the string holds only digits.
		if (Combotext <= 0) {
			Combotext = 0;
		}
		string _combo = Combotext.ToString();
		for (int i=0; i < Combos.Length; i++)
		{
			if (i < _combo.Length)
			{
				Combos[i].gameObject.SetActive(true);
				string _num = _combo.Substring(i, 1);
				Combos[i].sprite = uIController.numberSprite[int.Parse(_num)];
			}
			else
			{
				Combos[i].gameObject.SetActive(false);
			}
		}
	}
}
