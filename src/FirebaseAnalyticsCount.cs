/// <summary>
/// 统计用的计数
/// </summary>
public class FirebaseAnalyticsCount
{
    private static FirebaseAnalyticsCount instance;

    //重新开始次数
    public int Analytics_Restart_Count;
    //跳过新手教程次数
    public int Analytics_Skip_Count;

    /// <summary>
    /// Creates the shared instance on the first call and returns that same one afterwards, so both
    /// counters last for the whole run.
    /// </summary>
    public static FirebaseAnalyticsCount GetInstance()
    {
        if (instance == null)
        {
            instance = new FirebaseAnalyticsCount();
        }
        return instance;
    }
}
