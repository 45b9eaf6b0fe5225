/*
 * Two-stage skill in which the base update loop spawns only the wine bucket, because
 * Int_TotalNoteCount is 1. Hitting the bucket on the first beat spawns a bomb timed one beat
 * later, plays an explosion at the bucket and hides the bucket; the second beat hits the bomb. The
 * skill recycles once the bomb is inactive too.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 处理第二个连击技能：先打击酒桶，酒桶爆炸后生成炸弹，再打击炸弹。
/// </summary>
public class ContinuousSkillsContorller_2 : ContinuousSkillsBaseContorller
{
    /// <summary>
    /// The explosion effect is made on first use, then moved and reactivated on later hits.
    /// </summary>
    private GameObject jiutongbaozha;
    public override void PopulateInitialValues(bool defaultPunchPosition = true)
    {
        Int_CurCreatNoteCount = 1; // restore to default
        // Only the bucket is spawned automatically; the bomb, the last entry of List_GoType, is
        // created in CreatNextGameObject.
        Int_TotalNoteCount = 1;
        List_GoType = new List<int>() { (int)GameConfig.PrefabEnum.Winebucket, (int)GameConfig.PrefabEnum.Bomb };
    }

    // 设置攻击姿势位置
    public override void SetNoteAttackPos(NoteController noteController)
    {
        float PunchPosX = -18f;
        float PunchPosY = 47f;
        float PunchPosZ = DefaultPunchPosZ;
        // This switch places both notes, the bucket at count 1 and the bomb at count 2, because
        // the count has already moved past the bucket when the bomb spawns.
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
    /// 第一拍打击酒桶并生成炸弹，之后打击炸弹
    /// </summary>
    public override IEnumerator OnHit(int _BeatIndex, int _type)
    {
        m_CurHitBeat = _BeatIndex;
        if (_BeatIndex == 1)
        {
            SingleObjectHandler(0, _type, "Combo"); // combo连击状态下，第一个对象有判定
            CreatNextGameObject();
        }
        else
        {
            // Any other beat hits the bomb at index 1, which exists only if beat 1 was handled
            // first.
            SingleObjectHandler(1, _type);
        }

        yield return new WaitForSeconds(0);

    }

    // 酒桶爆炸对象
    private void CreatNextGameObject()
    {
        int _goType = List_GoType[List_GoType.Count - 1];
        // An offset of oneBeatTime puts the bomb's perfect time one beat after the bucket's.
        NoteController tempNoteController = InstantiateNoteGameObject(_goType, oneBeatTime);

        Vector3 目标位置 = List_NoteControllers[0].transform.position;
        if (jiutongbaozha == null)
        {
            jiutongbaozha = Instantiate(gameController.ParticleWinebucket, 目标位置, Quaternion.identity);
        }
        else
        {
            jiutongbaozha.transform.position = 目标位置;
            jiutongbaozha.SetActive(true);
        }
        List_NoteControllers[0].gameObject.SetActive(false); // omg!!! closed it off directly,
        // 因为是根据 bomb爆炸的时间去显示爆炸效果
        tempNoteController.isSpecialGameObject = true;
        // 赋值第二个对象的初始值
        tempNoteController.PopulateInitialValues(false);
    }
}
