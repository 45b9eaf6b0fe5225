/*
 * Drives the in-game display by turning numbers into rows of digit images and heart images. Score,
 * combo and the level count are spelled left to right with sprites from numberSprite, the level
 * number is filled right to left so it ends on the last image, and unused slots are hidden. Life
 * is drawn as alternating left and right half hearts, red up to the current value and gray after
 * it. The add-life effect object is created once and then reused.
 */
using UnityEngine;
using UnityEngine.UI;
// UI控制组件
public class UIController : MonoBehaviour {
	
	// 容错UI
	public GameObject Continue_On;

	/// <summary>
	/// Digit slots for the score, filled left to right; digits beyond the slot count are not shown.
	/// numberSprite must hold a sprite for each digit 0 to 9.
	/// </summary>
	public Image[] ScoreImage;

	public Image[] ComboImage;
	
	// 关卡个位开始图片
	public Image[] levelImage;

	// 关卡十位开始位置
	public Image[] levelCountImage;

	// 数字图片
	public Sprite[] numberSprite;

	[Tooltip("血量心形游戏对象")]
	public Image[] lifeObj;
	public Sprite Leftredheart;
	public Sprite Rightredheart;
	public Sprite Leftgrayheart;
	public Sprite Rightgrayheart;
	public RectTransform[] heartparent;
	public GameObject AddlifeEffect;
	private GameObject AddlifeEffectObj;

	public GameObject[] closeUIObj;
	#region  UI显示处理

	// 更新游戏内分数
	public void UpdateScore(int Scoretext=0)
	{
		// A negative value puts '-' in the first slot, and int.Parse throws on it.
		string ScoreValue=Scoretext.ToString();
		for(int i=0;i<ScoreImage.Length;i++)
		{
			if(i<ScoreValue.Length)
			{
				ScoreImage[i].gameObject.SetActive(true);
				string score=ScoreValue.Substring(i,1);
				ScoreImage[i].sprite=numberSprite[int.Parse(score)];
			}
			else
			{
				ScoreImage[i].gameObject.SetActive(false);
			}
		}
	}
	
	// 更新游戏内连击数
	public void UpdateCombo(int Combotext=0)
	{
		string ComboValue=Combotext.ToString();
		for(int i=0;i<ComboImage.Length;i++)
		{
			if(i<ComboValue.Length)
			{
				ComboImage[i].gameObject.SetActive(true);
				string combo=ComboValue.Substring(i,1);
				ComboImage[i].sprite=numberSprite[int.Parse(combo)];
			}
			else
			{
				ComboImage[i].gameObject.SetActive(false);
			}
		}
	}
	
	// 更新游戏内关卡
	public void UpdateLevel(int leveltext=1,int levelCount=0)
	{
		string LevelDigits=leveltext.ToString();
		for(int i=0;i<levelImage.Length;i++)
		{
			if(i<LevelDigits.Length)
			{
				// Filled from the right: leveltext 12 with three images puts 2 in the last, 1 in
				// the middle and hides the first.
				string levelValue=LevelDigits.Substring(LevelDigits.Length-1-i,1);
				levelImage[levelImage.Length-1-i].gameObject.SetActive(true);
				levelImage[levelImage.Length-1-i].sprite=numberSprite[int.Parse(levelValue)];
			}
			else
			{
				levelImage[levelImage.Length-1-i].gameObject.SetActive(false);
			}
		}

		string LevelCountDigits=levelCount.ToString();
		for(int i=0;i<levelCountImage.Length;i++)
		{
			if(i<LevelCountDigits.Length)
			{
				string levelValue=LevelCountDigits.Substring(i,1);
				levelCountImage[i].gameObject.SetActive(true);
				levelCountImage[i].sprite=numberSprite[int.Parse(levelValue)];
			}
			else
			{
				levelCountImage[i].gameObject.SetActive(false);
			}
		}
	}

	// 更新游戏内玩家生命值
	public void UpdateLife(int currentLife)
	{

		for(int i=0;i<lifeObj.Length;i++)
		{
			// currentLife counts half hearts: with 3, images 0 and 2 get the red left half, image
			// 1 the red right half, and the rest gray halves.
			if(i<currentLife)
			{
				if(i%2==0)
				{
					lifeObj[i].sprite=Leftredheart;
				}
				else
				{
					lifeObj[i].sprite=Rightredheart;
				}
			}
			else
			{
				if(i%2==0)
				{
					lifeObj[i].sprite=Leftgrayheart;
				}
				else
				{
					lifeObj[i].sprite=Rightgrayheart;
				}
			}
		}
	}


	// 添加生命值特效
	public void AddLifeEffect(int index)
	{
		// Maps a life value to a heart: 3 and 4 both give 1, and 0 gives 0 because -1 / 2
		// truncates toward zero.
		index--;
		index/=2;
		if(index>=0&&index<lifeObj.Length)
		{
			// Instantiated on first use, then reactivated and moved under the new heart on later
			// calls.
			if(AddlifeEffectObj==null){
				AddlifeEffectObj=Instantiate(AddlifeEffect);
			}else{
				AddlifeEffectObj.SetActive(true);
			}
			AddlifeEffectObj.transform.SetParent(heartparent[index]);
			AddlifeEffectObj.transform.position=heartparent[index].position;
		}
	}
	#endregion

}
