using System.Collections.Generic;

/// <summary>
/// 谱面数据, 一个波次一个List
/// </summary>
public class NoteData
{
    public List<List<Notes>> bars = new List<List<Notes>>();
}
