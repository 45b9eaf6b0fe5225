/*
 * Six-hit skill in which the base class spawns four basketballs, a brick and a stool, and OnHit
 * strikes them in order across two beats. The first beat hits children 0 to 4 with pauses that
 * match their spawn gaps, and the second beat hits the stool alone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Skill1 连续6击，当打到要消掉的物品时，实时消除.
/// </summary>
public class ContinuousSkillsContorller_1 : ContinuousSkillsBaseContorller
{
    public override void PopulateInitialValues(bool defaultPunchPosition = true)
    {
        Int_CurCreatNoteCount = 1; // restore to default
        Int_TotalNoteCount = 6;
        // Six entries, one per note; index 5 is the stool that SingleObjectHandler shatters.
        List_GoType = new List<int>() { (int)GameConfig.PrefabEnum.Busketball, (int)GameConfig.PrefabEnum.Busketball, (int)GameConfig.PrefabEnum.Brick,
            (int)GameConfig.PrefabEnum.Busketball, (int)GameConfig.PrefabEnum.Busketball, (int)GameConfig.PrefabEnum.Stool};
        Debug.Log("ContinuousSkillsContorller_1 PopulateInitialValues");
    }

    // 设置攻击姿势位置
    public override void SetNoteAttackPos(NoteController noteController)
    {
        float PunchPosX = -18f;
        float PunchPosY = 47f;
        float PunchPosZ = DefaultPunchPosZ;

        // Int_CurCreatNoteCount is the one-based number of the note being placed, and any other
        // value keeps the -18, 47 fallback.
        switch (Int_CurCreatNoteCount)
        {
            case 1:
                PunchPosX = -16f; PunchPosY = 50f;
                break;
            case 2:
                PunchPosX = -5f; PunchPosY = 55f;
                break;
            case 3:
                PunchPosX = -10f; PunchPosY = 35f;
                break;
            case 4:
                PunchPosX = 5f; PunchPosY = 5f;
                break;
            case 5:
                PunchPosX = -5f; PunchPosY = 25f;
                break;
            case 6:
                PunchPosX = -20f; PunchPosY = 60f;
                break;
            default:
                break;
        }

        noteController.PunchPosX = PunchPosX;
        noteController.PunchPosY = PunchPosY;
        noteController.PunchPosZ = PunchPosZ;
    }

    /// <summary>
    /// 按节拍依次打击已生成的音符
    /// </summary>
    public override IEnumerator OnHit(int _BeatIndex, int _type)
    {
        m_CurHitBeat = _BeatIndex;
        int _StartIndex;
        int _EndIndex;
        float _waitForSeconds;
        // Any beat index other than 1 is handled as the second beat.
        if (_BeatIndex == 1)
        {
            _StartIndex = 0;
            _EndIndex = 5;
            _waitForSeconds = oneBeatTime / 3f;
        }
        else
        {
            _StartIndex = 5;
            _EndIndex = 6;
            _waitForSeconds = 0;
        }

        float _DelayTime = 0; // 打击后,对象销毁时间---可能会导致同时出现
        while (_StartIndex < _EndIndex)
        {
            // If this child has not spawned yet, the hits stop for this beat after a short wait.
            if (_StartIndex + 1 > List_NoteControllers.Count) // 当前打击次数大于总计的GameObject时的情况
            {
                _DelayTime += 0.02f;
                yield return new WaitForSeconds(0.02f);
                break;
            }
            // Children 1 to 4 are always judged accurate, and only the first and last use the
            // judgement type that was passed in.
            if (_StartIndex > 0 && _StartIndex < 5)
            {
                SingleObjectHandler(_StartIndex, 1);
            }
            else
            {
                SingleObjectHandler(_StartIndex, _type);
            }

            // After children 3 and 4 the pause grows to half a beat to match their spawn gaps;
            // with oneBeatTime 0.6 the hits land at 0, 0.2, 0.4, 0.6 and 0.9.
            if (_StartIndex >= 3 && _StartIndex < 5)
            {
                _waitForSeconds = oneBeatTime / 2f;
            }

            _waitForSeconds = _waitForSeconds - _DelayTime <= 0 ? 0 : _waitForSeconds - _DelayTime;
            _StartIndex++;
            yield return new WaitForSeconds(_waitForSeconds);
        }

    }
}
