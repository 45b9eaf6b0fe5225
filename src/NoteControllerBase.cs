using UnityEngine;

/// <summary>
/// 音符基类: GameController 生成音符时设置的数据
/// </summary>
public class NoteControllerBase : MonoBehaviour
{
    //默认的打击位置Z
    public const float DefaultPunchPosZ = 8.2f;

    //抛出点 (12, ThrowPosY, ThrowPosZ), Y要高于5, 否则刚抛出就算落地
    public float ThrowPosY = 20f;
    public float ThrowPosZ = 80f;

    //音符在波次中的位置
    [HideInInspector]
    public int NoteIndex;
    //音符所在波次
    [HideInInspector]
    public int NotewavIndex;
    //物体类型
    [HideInInspector]
    public int GOType;
    //技能长按持续的拍数
    [HideInInspector]
    public int TapContinueTime;
    [HideInInspector]
    public GameController gameController;
    [HideInInspector]
    public BeatData beatData;
    //生成时间
    [HideInInspector]
    public float CreatTime;
    //一拍的时间
    [HideInInspector]
    public float oneBeatTime;
    //总飞行时间
    [HideInInspector]
    public float TotalflyingTime;
    //准确打击时间
    [HideInInspector]
    public float accurateBeatTime;
    //完美打击区间
    [HideInInspector]
    public float minAccutateBeatTime;
    //不完美打击区间
    [HideInInspector]
    public float minDeviationBeatTime;
    //准确抬起时间
    [HideInInspector]
    public float accurateBtnReleasedTime;
    //超过此时间算Miss
    [HideInInspector]
    public float deadlineTime;
    [HideInInspector]
    public bool isHit;
    [HideInInspector]
    public bool SkillIsPerfectHit;

    /// <summary>
    /// 初始化飞行数据
    /// </summary>
    public virtual void PopulateInitialValues(bool defaultPunchPosition = true)
    {
    }

    /// <summary>
    /// 回收
    /// </summary>
    public virtual void Destroyself()
    {
    }

    /// <summary>
    /// 准确击打
    /// </summary>
    public virtual void ChangeToAccuratePunch()
    {
    }

    /// <summary>
    /// 不准确击打
    /// </summary>
    public virtual void ChangeToNoneAccuratePunch()
    {
    }

    /// <summary>
    /// 准确击打, 不计偏移
    /// </summary>
    public virtual void ChangeAccuratePunchNotOffset()
    {
    }
}
