/*
 * Drives the tutorial button prompts. Awake collects every child Novice and Animation and resets
 * all prompt images to the normal sprite. SetNoviceUISprite swaps one prompt's sprite and records
 * on its Novice whether it marks an accurate hit time, and EnlargeEffectFunc later reads that flag
 * to choose which animation the same index plays.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageEffect : MonoBehaviour {
    private Novice[] MyNovice;

	[HideInInspector]
	public Animation[] MyAniamtion;

	public Sprite APressed;
	public Sprite APresseding;
	public Sprite AReleased;

	public Sprite BPressed;
	public Sprite BPresseding;
	public Sprite BReleased;
	public Sprite normal;

	void Awake()
	{
		MyNovice = GetComponentsInChildren<Novice>();
		MyAniamtion = GetComponentsInChildren<Animation>();
		// Must come after the lookups above, because setspritenormal walks MyNovice and would find
		// it unset otherwise.
		setspritenormal ();
	}

	public void EnlargeEffectFunc (int _index)
	{
		// The same _index selects from both arrays, so the Novice and Animation lists must line up
		// child for child.
		if (MyNovice[_index].iSaccurateHitTime) 
		{
			MyAniamtion[_index].Play("NoviceHitAnimation");
		}
		else 
		{
			MyAniamtion[_index].Play("NoviceNomalAnimation");
		}
	}
	/// <summary>
	/// When _isAccurateHitTime is true, the prompt is marked as an accurate hit time and _state
	/// chooses the A or B button sprite. Any other state leaves the sprite unchanged.
	/// </summary>
	public void SetNoviceUISprite(int _index,bool _isAccurateHitTime,int _state) {
		if (_isAccurateHitTime) {
			MyNovice [_index].iSaccurateHitTime = true;
			// The states do not run A then B: 1, 5 and 6 pick the A sprites, while 2, 3 and 4 pick
			// the B ones.
			switch (_state) 
			{
			case 1:
				MyNovice[_index].gameObject.GetComponent<Image> ().sprite = APressed;
				break;
			case 2:
				MyNovice[_index].gameObject.GetComponent<Image> ().sprite = BPresseding;
				break;
			case 3:
				MyNovice[_index].gameObject.GetComponent<Image> ().sprite = BPressed;
				break;
			case 4:
				MyNovice[_index].gameObject.GetComponent<Image> ().sprite = BReleased;
				break;
			case 5:
				MyNovice[_index].gameObject.GetComponent<Image> ().sprite = APresseding;
				break;
			case 6:
				MyNovice[_index].gameObject.GetComponent<Image> ().sprite = AReleased;
				break;
			default:
				break;
			}
		} else{
			MyNovice [_index].iSaccurateHitTime = false;
			MyNovice[_index].gameObject.GetComponent<Image> ().sprite = normal;
		}
	}
	public void setspritenormal() {
		for (int i=0; i < MyNovice.Length; i++) 
		{
			MyNovice[i].gameObject.GetComponent<Image> ().sprite = normal;
		}

	}
}
