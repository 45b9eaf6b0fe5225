/// <summary>
/// 一个节拍值解析出的数据
/// </summary>
public class BeatData
{
    /// <summary>
    /// Seven plain int fields, each zero until something assigns it.
    /// </summary>
    public int BodyType;
    public int ActionType;
    public int FlyTime;
    public int Animation_1;
    public int Music_1;
    public int Animation_2;
    public int Animation_3;
}
