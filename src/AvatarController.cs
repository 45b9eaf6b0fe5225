/*
 * Shows exactly one of the panda's pose or skill objects at a time and restarts its animation from
 * the start. SetCurrentObject is the single switch: it hides the object shown before and activates
 * the new one. The idle and punch calls do nothing while isSkillStart is set.
 * PlayerHitSkill_Combo3 sets that flag, and ResetSkill clears it before returning to idle. Awake
 * caches the three pose Animators and the SkillController found on the skill object's parent, so
 * playerSkill must stay under that object.
 */
using UnityEngine;

/// <summary>
/// 主角(熊猫)动作控制: 同一时间只显示一个动作物体
/// </summary>
public class AvatarController : MonoBehaviour
{
    [Tooltip("待机")]
    public GameObject playerIdle;
    [Tooltip("左拳")]
    public GameObject playerHitLeft;
    [Tooltip("右拳")]
    public GameObject playerHitRight;
    [Tooltip("6连击技能")]
    public GameObject playerSkill;
    [Tooltip("踢腿技能")]
    public GameObject Playertitui;
    [Tooltip("蹲下技能")]
    public GameObject Playerdun;

    //技能动作进行中, 普通动作不能打断
    [HideInInspector]
    public bool isSkillStart;
    //6连击第一段命中
    [HideInInspector]
    public bool hit1;
    //6连击第二段命中
    [HideInInspector]
    public bool hit2;

    /// <summary>
    /// Cached once in Awake, so the pose objects must already have their Animators when this
    /// component wakes.
    /// </summary>
    private Animator idleAnimator;
    private Animator hitLeftAnimator;
    private Animator hitRightAnimator;
    private SkillController skillController;

    /// <summary>
    /// Starts as playerIdle, so the first switch hides the idle pose.
    /// </summary>
    private GameObject currentGameObject;

    void Awake()
    {
        idleAnimator = playerIdle.GetComponent<Animator>();
        hitLeftAnimator = playerHitLeft.GetComponent<Animator>();
        hitRightAnimator = playerHitRight.GetComponent<Animator>();
        skillController = playerSkill.transform.parent.GetComponent<SkillController>();
        currentGameObject = playerIdle;
    }

    /// <summary>
    /// 显示该物体, 隐藏上一个显示的物体
    /// </summary>
    public void SetCurrentObject(GameObject obj)
    {
        // Asking again for the object already shown does not hide it; it is only activated again.
        if (currentGameObject != obj && currentGameObject != null)
        {
            currentGameObject.SetActive(false);
        }
        currentGameObject = obj;
        obj.SetActive(true);
    }

    /// <summary>
    /// 待机动作, 随节拍播放
    /// </summary>
    public void PlayerIdleAnimation(float speed)
    {
        if (isSkillStart)
            return;
        SetCurrentObject(playerIdle);
        idleAnimator.speed = speed;
        // Restarts the idle clip at time zero on layer 0 on every beat, at the speed passed in
        // (ResetSkill passes 1).
        idleAnimator.PlayInFixedTime("idle", 0, 0f);
    }

    /// <summary>
    /// 左拳
    /// </summary>
    public void PlayerHitLeftAnimation()
    {
        if (isSkillStart)
            return;
        SetCurrentObject(playerHitLeft);
        hitLeftAnimator.PlayInFixedTime("hitLeft", 0, 0f);
    }

    /// <summary>
    /// 右拳
    /// </summary>
    public void PlayerHitRightAnimation()
    {
        if (isSkillStart)
            return;
        SetCurrentObject(playerHitRight);
        hitRightAnimator.PlayInFixedTime("hitRight", 0, 0f);
    }

    /// <summary>
    /// 6连击技能, 没有命中时以combo4结束
    /// </summary>
    public void PlayerHitSkill_Comb6(bool hit)
    {
        // hit1 is recorded before the combo starts, so the SkillController can read it from its
        // first step.
        hit1 = hit;
        SetCurrentObject(playerSkill);
        skillController.Combo1Start();
    }

    /// <summary>
    /// 技能6按下: 蹲下
    /// </summary>
    public void PlayerHitSkill_Combo3()
    {
        isSkillStart = true;
        SetCurrentObject(Playerdun);
        skillController.Combo_DunStart();
    }

    /// <summary>
    /// 技能6抬起: 踢腿
    /// </summary>
    public void PlayerHitSkill_titui()
    {
        SetCurrentObject(Playertitui);
        // The coroutine runs on this component, not on the SkillController, so it stops if this
        // object is disabled.
        StartCoroutine(skillController.IECombo_tituiStart());
    }

    /// <summary>
    /// 技能结束, 回到待机
    /// </summary>
    public void ResetSkill()
    {
        // The flag is cleared first because PlayerIdleAnimation returns early while it is still
        // set.
        isSkillStart = false;
        hit1 = false;
        hit2 = false;
        PlayerIdleAnimation(1);
    }
}
