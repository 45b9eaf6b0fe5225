/// <summary>
/// 谱面中的一个节拍值
/// </summary>
public class Notes
{
    public string NotesValue;
}
