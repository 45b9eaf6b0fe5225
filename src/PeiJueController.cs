/*
 * Shows one of three dog objects at a time and fires its "Hit" trigger, hiding the previously
 * shown dog when switching. The normal hit is suppressed while either special dog is active and
 * its named clip has played less than 70%, so ordinary hits do not cut off a special reaction.
 */
using UnityEngine;

public class PeiJueController : MonoBehaviour
{
	public GameObject NormalDog;

	public GameObject XiuJiRouDog;
	public GameObject DuoShanDog;

	private Animator normalDogAnimator;

	private Animator XiuJiRouDogAnimator;
	private Animator DuoShanDogAniamtor;

	private string XiuJiRouDogAnimatorName="peijue_gou01";
	private string DuoShanDogAniamtorName="peijue_gou02";

	/// <summary>
	/// Starts as NormalDog. SetCurrentObject keeps it pointing at the one dog it last activated.
	/// </summary>
	private GameObject currentGameObject;
	void Awake () {
		normalDogAnimator = NormalDog.GetComponent<Animator>();
		XiuJiRouDogAnimator = XiuJiRouDog.GetComponent<Animator>();
		DuoShanDogAniamtor = DuoShanDog.GetComponent<Animator>();
		currentGameObject = NormalDog;
	}
	public void SetDognormaldAniamtion()
	{
		if(!CanPlayNormalAnimation())
		{
			return;
		}
		SetCurrentObject(NormalDog);
		normalDogAnimator.SetTrigger("Hit");

	}

	public void SetDogXiuJiRoudAniamtion()
	{
		SetCurrentObject(XiuJiRouDog);
		XiuJiRouDogAnimator.SetTrigger("Hit");
	}

	public void SetDogDuoShandAniamtion()
	{
		SetCurrentObject(DuoShanDog);
		DuoShanDogAniamtor.SetTrigger("Hit");
	}
	/// <summary>
	/// Returns false only when the current dog is a special one, it is active, it is in its named
	/// state, and normalizedTime is below 0.7. Example: 0.5 blocks the normal hit, while 0.8 allows
	/// it.
	/// </summary>
	bool CanPlayNormalAnimation()
	{
		if (currentGameObject == XiuJiRouDog)
		{
			if (XiuJiRouDog.activeSelf) {
				if (XiuJiRouDogAnimator.GetCurrentAnimatorStateInfo (0).IsName (XiuJiRouDogAnimatorName)) {
					if (XiuJiRouDogAnimator.GetCurrentAnimatorStateInfo (0).normalizedTime < 0.7f) {
						return false;
					}
				}
			}
		} else if (currentGameObject == DuoShanDog)
		{
			if (DuoShanDog.activeSelf) {
				if (DuoShanDogAniamtor.GetCurrentAnimatorStateInfo (0).IsName (DuoShanDogAniamtorName)) {
					if (DuoShanDogAniamtor.GetCurrentAnimatorStateInfo (0).normalizedTime < 0.7f) {
						return false;

					}
				}
			}
		} else {
			return true;
		}
			return true;
	}
	void SetCurrentObject(GameObject DogObject)
	{
		// Does nothing when the dog is already current, so repeated hits do not toggle its active
		// state.
		if (currentGameObject != DogObject) {
			currentGameObject.SetActive (false);
			currentGameObject = DogObject;
			DogObject.SetActive (true);
		}
	}
}
