/*
 * Keeps recycled notes in one list per GOType and hands back an inactive one on request, so
 * callers can reuse objects instead of making new ones. A note stays listed until it is taken, and
 * an active note is never handed out, so a returned note must be deactivated before it can be
 * reused.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音符对象池, 按 GOType 存放回收的音符
/// </summary>
public class PoolMgr
{
    private static PoolMgr instance;

    private Dictionary<int, List<NoteControllerBase>> pool = new Dictionary<int, List<NoteControllerBase>>();

    public static PoolMgr Instance()
    {
        if (instance == null)
        {
            instance = new PoolMgr();
        }
        return instance;
    }

    /// <summary>
    /// 取出一个该类型的未激活音符, 没有时返回null
    /// </summary>
    public NoteControllerBase GetNoteFromPool(int type)
    {
        List<NoteControllerBase> notes;
        if (!pool.TryGetValue(type, out notes))
        {
            return null;
        }
        // Scans from the end so RemoveAt does not shift entries not yet visited; with [a, dead, b]
        // it checks b first.
        for (int i = notes.Count - 1; i >= 0; i--)
        {
            // Unity's overloaded == makes a destroyed note compare equal to null, which is how the
            // next check finds it.
            NoteControllerBase note = notes[i];
            // 场景切换后已销毁的对象直接丢弃
            if (note == null)
            {
                notes.RemoveAt(i);
                continue;
            }
            if (!note.gameObject.activeSelf)
            {
                notes.RemoveAt(i);
                return note;
            }
        }
        return null;
    }

    /// <summary>
    /// 回收音符, 同一个音符只存一次
    /// </summary>
    public void ReturnNoteToPool(NoteControllerBase note)
    {
        if (note == null)
        {
            return;
        }
        List<NoteControllerBase> notes;
        if (!pool.TryGetValue(note.GOType, out notes))
        {
            notes = new List<NoteControllerBase>();
            pool.Add(note.GOType, notes);
        }
        // A note returned twice is stored once, so it cannot later be handed to two callers.
        if (!notes.Contains(note))
        {
            notes.Add(note);
        }
    }
}
