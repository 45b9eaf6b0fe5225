// Stand-in for Firebase Analytics (Firebase.Analytics), an analytics service: it prints each event
// with its parameters and sends nothing.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string text;
        public Parameter(string name, string value) { text = name + "=" + value; }
        public Parameter(string name, double value) { text = name + "=" + value; }
    }

    public static class FirebaseAnalytics
    {
        public static void SetCurrentScreen(string screenName, string screenClass) { Debug.Log("[analytics] screen " + screenName + " (" + screenClass + ")"); }
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log("[analytics] " + name + (parameters.Length > 0 ? " " + string.Join(", ", parameters.Select(p => p.text)) : ""));
        }
    }
}
