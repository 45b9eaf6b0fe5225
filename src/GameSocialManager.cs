/*
 * Reports a score to the "total_score" leaderboard through Unity's Social API; the outcome is only
 * logged and never returned to the caller.
 */
using UnityEngine;

/// <summary>
/// 排行榜
/// </summary>
public static class GameSocialManager
{
    //排行榜ID
    const string LeaderboardID = "total_score";

    /// <summary>
    /// 上传总分
    /// </summary>
    public static void PostScore(int score)
    {
        Social.ReportScore(score, LeaderboardID, (bool success) =>
        {
            Debug.Log("PostScore " + score + (success ? " success" : " failed"));
        });
    }
}
