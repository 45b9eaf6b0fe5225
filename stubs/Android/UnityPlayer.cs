// Stand-in for the Android Java class com.unity3d.player.UnityPlayer, which gives the running
// activity. A stand-in: currentActivity is a plain object.
namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static UnityEngine.AndroidJavaObject currentActivity = new UnityEngine.AndroidJavaObject("com.unity3d.player.UnityPlayer");
    }
}
