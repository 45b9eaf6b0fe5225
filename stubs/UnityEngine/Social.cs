// Stand-in for Unity's Social API (UnityEngine.Social), the leaderboard service: no user is signed
// in here, so every report answers false. Not the service itself.
using System;

namespace UnityEngine
{
    public static class Social
    {
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social.ReportScore " + score + " to " + board + ": not signed in");
            callback(false);
        }
    }
}
