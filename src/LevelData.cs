/// <summary>
/// 一个关卡的配置数据
/// </summary>
public class LevelData
{
    /// <summary>
    /// Plain data with no checks; fields default to zero or null.
    /// </summary>
    public int Level;
    public string SongName;
    public string SmName;
    public float Volume;
    public int UnitCount;
    public int UnitCellCount;
}
