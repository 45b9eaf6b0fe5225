/*
 * Base behaviour for a skill note that spawns a timed run of child notes and recycles itself once
 * they are all gone. Each frame, Update first lets BatchCreatNote spawn one child whose play time
 * has come, then TestingToRemove checks whether every child has been deactivated. Spawn times are
 * CreatTime plus a running sum of gaps set by ComputerOffsetTime, and each child's judgement times
 * are shifted by the same sum. Subclasses supply List_GoType, Int_TotalNoteCount, attack positions
 * and an OnHit coroutine that strikes the children by index through SingleObjectHandler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 连续打击技能的音符基类
/// </summary>
public class ContinuousSkillsBaseContorller : NoteControllerBase
{
    protected int m_CurHitBeat;
    public bool IsMissMaxHitTime = false;
    /// <summary>
    /// Children in spawn order, so index i holds the (i+1)th spawned note; OnHit and
    /// SingleObjectHandler index into it, and only ResetData clears it.
    /// </summary>
    protected List<NoteController> List_NoteControllers = new List<NoteController>();
    protected List<int> List_GoType;

    /// <summary>
    /// One-based number of the next note to spawn; InstantiateNoteGameObject and SetNoteAttackPos
    /// read it before BatchCreatNote increments it.
    /// </summary>
    protected int Int_CurCreatNoteCount = 1; // 当前生成多少个音符
    protected int Int_TotalNoteCount = 6; // 总共可以生成多少个音符

    private float m_CurTime = 0;
    protected float offsetTime;
    private float NextCreatTime = 0; // 下次生成音符的时间
    private float TotalOffsetTime = 0; // 总间隔时间

    void Awake()
    {
    }

    void Start()
    {
    }

	// 每一帧检测
    void Update()
    {
        BatchCreatNote();
        TestingToRemove();
    }

    // 当全都被消灭时才回收
    private void TestingToRemove()
    {
        // An empty list means nothing has spawned yet, so a fresh skill is not recycled before its
        // first child appears.
        if (List_NoteControllers.Count > 0)
        {
            bool IsAllUnActive = true;
            for (int i = 0; i < List_NoteControllers.Count; i++)
            {
                if (List_NoteControllers[i].gameObject.activeSelf == true)
                {
                    IsAllUnActive = false; // 当有一个不是false 时
                }
            }

            if (IsAllUnActive == true)
            {
                // ResetData leaves Int_TotalNoteCount and List_GoType as they are; the subclasses
                // restore them in PopulateInitialValues.
                ResetData();
            }
        }

    }

    private void ResetData()
    {
        PoolMgr.Instance().ReturnNoteToPool(this);
        gameObject.SetActive(false);
        List_NoteControllers.Clear();
        Int_CurCreatNoteCount = 1;
        offsetTime = 0;
        NextCreatTime = 0f;
        TotalOffsetTime = 0f;
        SkillIsPerfectHit = false;
        isHit = false;
    }
    public override void Destroyself()
    {

        // Only children that are still active are destroyed, because the others were already hit
        // or recycled.
        for (int i = 0; i < List_NoteControllers.Count; i++)
        {
            if (List_NoteControllers[i].gameObject.activeSelf == true)
            {
                List_NoteControllers[i].Destroyself();
            }
        }
        ResetData();
    }

    // 批量创建音符
    private void BatchCreatNote()
    {
        // At most one note spawns per frame, so if several spawn times have passed the rest follow
        // on later frames; List_GoType must hold at least Int_TotalNoteCount entries.
        if (Int_CurCreatNoteCount <= Int_TotalNoteCount && gameController.getCurrentPlayTime() >= NextCreatTime)
        {
            int noteType = List_GoType[Int_CurCreatNoteCount - 1];
            InstantiateNoteGameObject(noteType, TotalOffsetTime);
            Int_CurCreatNoteCount++;
            // The gap is computed after the increment. With oneBeatTime 0.6, notes 1 to 6 get
            // total offsets 0, 0.2, 0.4, 0.6, 0.9 and 1.2, and the gap computed after note 6 is
            // never used.
            ComputerOffsetTime();
            TotalOffsetTime += offsetTime;
            NextCreatTime = CreatTime + TotalOffsetTime;
        }
    }

    /// <summary>
    /// 重新计算偏移时间
    /// 前几个音符之间间隔三分之一拍，之后间隔半拍
    /// </summary>
    public virtual void ComputerOffsetTime()
    {
        // Int_CurCreatNoteCount is at most 4 only while computing the gaps that follow notes 1 to
        // 3. From the gap after note 4 onward, the half-beat interval is used.
        offsetTime = Int_CurCreatNoteCount <= 4 ? oneBeatTime / 3f : oneBeatTime / 2f;
    }

    /// <summary>
    /// 多个Note,连续生成多个Note
    /// </summary>
    /// <param name="_noteType"></param>
    protected NoteController InstantiateNoteGameObject(int _noteType, float _TotalOffsetTime)
    {
        float _offsettime = 0.01f; // 微调offset , 使skills 连击显示更加自然
        NoteController noteController = PoolMgr.Instance().GetNoteFromPool(_noteType) as NoteController;
        if (noteController == null)
        {
            // On a pool miss a new note is built from the prefab at the game controller's
            // position.
            noteController = Instantiate(gameController.GetPrefabWithType(_noteType), gameController.transform.position, Quaternion.identity).GetComponent<NoteController>();
        }
        else
        {
            noteController.gameObject.SetActive(true);
        }

        noteController.gameObject.name = Int_CurCreatNoteCount.ToString(); // 设置名字;

        UnityEngine.Rendering.SortingGroup sortingGroup = noteController.GetComponent<UnityEngine.Rendering.SortingGroup>();
        if (sortingGroup == null)
        {
            sortingGroup = noteController.gameObject.AddComponent<UnityEngine.Rendering.SortingGroup>();
        }
        // Later notes get a higher sorting order, so overlapping children draw in spawn order.
        sortingGroup.sortingOrder = Int_CurCreatNoteCount;

        SetNoteAttackPos(noteController); // 设置攻击角色
        noteController.GOType = _noteType;
        noteController.gameController = gameController;
        noteController.beatData = beatData;
        noteController.oneBeatTime = oneBeatTime; // 第n个节拍 = 第一个节拍 + offsettime(间隔时间)
        noteController.TotalflyingTime = beatData.FlyTime * oneBeatTime;
        // The child's perfect-hit time is the skill's own beat time shifted by the accumulated
        // gap, plus the 0.01 nudge.
        noteController.accurateBeatTime = accurateBeatTime + _TotalOffsetTime + _offsettime;
        noteController.minAccutateBeatTime = GameController.PerfectPunchTime;
        noteController.minDeviationBeatTime = GameController.NonePerfectPunchTime;
        noteController.accurateBtnReleasedTime = noteController.accurateBeatTime + beatData.ActionType * oneBeatTime; //this is to compute the long press duration
        // The child can still be judged until minDeviationBeatTime after its perfect time.
        noteController.deadlineTime = noteController.accurateBeatTime + noteController.minDeviationBeatTime;
        // Called last, once the timing fields and the attack position have been assigned.
        noteController.PopulateInitialValues(false);
        List_NoteControllers.Add(noteController);
        return noteController;
    }

    /// <summary>
    /// Does nothing here; subclasses set PunchPosX, PunchPosY and PunchPosZ from
    /// Int_CurCreatNoteCount.
    /// </summary>
    public virtual void SetNoteAttackPos(NoteController noteController)
    {
    }

    /// <summary>
    /// 打击之前创建的单个对象
    /// </summary>
    /// <param name="_index"></param>
    public void SingleObjectHandler(int _index, int HitType, string state = "single")
    {
        // _index must be below List_NoteControllers.Count, so the child must already have spawned.
        NoteController noteController = List_NoteControllers[_index];
        // HitType 1 takes the accurate path, and any other value counts as a non-accurate punch.
        if (HitType == 1)
        {
            gameController.InstanceHiteffect(noteController.transform.position + gameController.hitEffectoffset);
            // When the sixth child is a stool it is shattered: a particle is spawned and the note
            // goes back to the pool hidden, instead of being punched away.
            if (_index == 5 && noteController.GOType == (int)GameConfig.PrefabEnum.Stool)
            {
                Instantiate(gameController.ParticleStool, noteController.transform.position, Quaternion.identity);
                PoolMgr.Instance().ReturnNoteToPool(noteController);
                noteController.gameObject.SetActive(false);
                gameController.PlayAudio("HitCrushSoundClip");
            }
            else
            {
                noteController.ChangeAccuratePunchNotOffset();
                // A wine bucket plays the crush sound only when it is hit in the "Combo" state.
                if (noteController.GOType == (int)GameConfig.PrefabEnum.Winebucket && state == "Combo")
                {
                    gameController.PlayAudio("HitCrushSoundClip");
                }
                else
                {
                    gameController.PlayAudio("HitAverageSoundClip");
                    if (noteController.GOType == (int)GameConfig.PrefabEnum.Bomb)
                    {
                        gameController.PlayAudio("BomoFlyClip");
                    }
                }
            }
        }
        else
        {
            noteController.ChangeToNoneAccuratePunch();
            gameController.PlayAudio("hitoffectClip");
        }
    }

    /// <summary>
    /// The default waits one second and hits nothing, and subclasses override it.
    /// </summary>
    public virtual IEnumerator OnHit(int _BeatIndex, int _type)
    {
        yield return new WaitForSeconds(1f);
    }
}
