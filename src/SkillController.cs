/*
 * Sequences the player's skill animations through Animator triggers and coroutines that poll the
 * animator state each frame. The six-hit chain starts with combo1. avatarController.hit1 then
 * selects combo2 or combo4, and combo2End uses hit2 to select combo3 or combo5. The combo3, combo4
 * and combo5 paths wait for the animation to return to idle and then call ResetSkill. Each wait
 * loop also exits as soon as playerSkill is deactivated. The shield and kick paths play clips
 * directly by name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class SkillController : MonoBehaviour {
	private AvatarController avatarController;
	void Awake () {
		// Requires an object tagged GameController that carries an AvatarController, because the
		// three animators are taken from its objects.
		avatarController = GameObject.FindWithTag("GameController").GetComponent<AvatarController>();
		CurrentAnimator_6Combo = avatarController.playerSkill.GetComponent<Animator>();
		CurrentAnimator_TItui = avatarController.Playertitui.GetComponent<Animator>();
		CurrentAnimator_Dun = avatarController.Playerdun.GetComponent<Animator>();

	}
	private Animator CurrentAnimator_6Combo;
	private Animator CurrentAnimator_TItui;
	private Animator CurrentAnimator_Dun;


	public void Combo1Start(){
		StartCoroutine (IECombo1Start());
	}
	IEnumerator IECombo1Start(){
		CurrentAnimator_6Combo.SetTrigger("combo1");
		// Waits until the first combo clip, or the idle state it leaves, reaches 90%, or until the
		// skill object is hidden.
		while(avatarController.playerSkill.activeSelf && (CurrentAnimator_6Combo.GetCurrentAnimatorStateInfo(0).IsName("6Combo_1")||
			CurrentAnimator_6Combo.GetCurrentAnimatorStateInfo(0).IsName("normal"))&& CurrentAnimator_6Combo.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.9f){
			yield return null;
		} 
		if(avatarController.playerSkill.activeSelf)
		{
			combo1End ();
		}
	}
	private void combo1End(){
		// The hit flag is consumed here, so the next chain needs a fresh hit.
		if(avatarController.hit1){
			CurrentAnimator_6Combo.SetTrigger("combo2");
			Debug.Log ("切换动画------combo2");
			avatarController.hit1 = false;
		}else{
			CurrentAnimator_6Combo.SetTrigger("combo4");
			StartCoroutine(Combo3OrCombo4OrCombo5End());
		}
	}
	public void combo2End(){
		if(avatarController.playerSkill.activeSelf)
		{
			if(avatarController.hit2){
				CurrentAnimator_6Combo.SetTrigger("combo3");
				avatarController.hit2 = false;
				StartCoroutine(Combo3OrCombo4OrCombo5End());
			}else{
				CurrentAnimator_6Combo.SetTrigger("combo5");
				StartCoroutine(Combo3OrCombo4OrCombo5End());
			}
			}
		}
	IEnumerator Combo3OrCombo4OrCombo5End(){
		// Phase one waits out combo clips 1 and 2. Phase two waits until clip 3, 4 or 5 reaches
		// 95%.
		while(avatarController.playerSkill.activeSelf &&( CurrentAnimator_6Combo.GetCurrentAnimatorStateInfo(0).IsName("6Combo_1")||
			CurrentAnimator_6Combo.GetCurrentAnimatorStateInfo(0).IsName("6Combo_2")) )
		{
			yield return null;
		}
		while(avatarController.playerSkill.activeSelf &&(CurrentAnimator_6Combo.GetCurrentAnimatorStateInfo(0).IsName("6Combo_3")||
			CurrentAnimator_6Combo.GetCurrentAnimatorStateInfo(0).IsName("6Combo_4")||
			CurrentAnimator_6Combo.GetCurrentAnimatorStateInfo(0).IsName("6Combo_5"))&& CurrentAnimator_6Combo.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.95f){
			yield return null;
		}
		// Phase three waits until the animator is back in "normal" and at least 10% through it.
		// Example: normalizedTime 0.05 keeps it waiting.
		while(avatarController.playerSkill.activeSelf &&(!CurrentAnimator_6Combo.GetCurrentAnimatorStateInfo(0).IsName("normal")||CurrentAnimator_6Combo.GetCurrentAnimatorStateInfo(0).IsName("normal") && CurrentAnimator_6Combo.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.1f)){
			yield return null;
		}
		// Also runs when the loops end because playerSkill was deactivated.
		avatarController.ResetSkill ();
	}
	public void Combo_DunStart(){
		// Restarts the shield clip from time 0 on layer 0, even if it is already playing.
		CurrentAnimator_Dun.PlayInFixedTime("xiongmao_titui_dun", 0, 0f);
	}
	/// <summary>
	/// Public iterator: the caller has to run it with StartCoroutine. It clears isSkillStart and
	/// returns to idle after the kick clip reaches 95% or its object is hidden.
	/// </summary>
	public IEnumerator IECombo_tituiStart(){
		CurrentAnimator_TItui.PlayInFixedTime("xiongmao_titui_xin",0,0);
		while(avatarController.Playertitui.activeSelf &&(CurrentAnimator_TItui.GetCurrentAnimatorStateInfo(0).IsName("xiongmao_titui_xin")
			&& CurrentAnimator_TItui.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.95f)){
			yield return null;
		}
		// Skill结束归零
		avatarController.isSkillStart = false;
		avatarController.PlayerIdleAnimation(1.0f);
	}
}
