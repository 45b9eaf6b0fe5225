// Stand-in for the Android Java plugin com.callavik.nativesoundpool.UnityAndroidPlugin (the native
// sound pool for effects, and the vibrator). A stand-in: it only prints what it would do.
using UnityEngine;

namespace com.callavik.nativesoundpool
{
    public static class UnityAndroidPlugin
    {
        public static int playSound(string pool, string name)
        {
            Debug.Log("UnityAndroidPlugin (stand-in) playSound " + name + " from pool " + pool);
            return 1;
        }

        public static void vibrator(AndroidJavaObject activity, int milliseconds)
        {
            Debug.Log("UnityAndroidPlugin (stand-in) vibrate " + milliseconds + " ms");
        }
    }
}
