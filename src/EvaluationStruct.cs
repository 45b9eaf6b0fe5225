/// <summary>
/// 用于评价的数据结构
/// </summary>
public struct EvaluationStruct
{
    /// <summary>
    /// Plain counters with no logic; the struct's default value starts every count at zero.
    /// </summary>
    public int MISS;
    public int BAD;
    public int PERFECT;
    public int SHOWTIME_MISS;
    public int SHOWTIME_BAD;
    public int SHOWTIME_PERFECT;
    public int COMBO;
    public int TOTALCOMBO;
    public int MAXCOMBO;
}
