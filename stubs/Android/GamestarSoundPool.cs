// Stand-in for the Android Java plugin com.gamestar.nativesoundpool.UnityAndroidPlugin, the native
// music player that AndroidAudioSource drives. A stand-in: it plays no sound, it keeps the song's
// clock from engine time (Time.realtimeSinceStartup) and prints each action.
using System.IO;
using UnityEngine;

namespace com.gamestar.nativesoundpool
{
    public static class UnityAndroidPlugin
    {
        static bool playing;
        // The song time while not playing; while playing the time is realtimeSinceStartup - startedAt.
        static float position;
        static float startedAt;
        static float volume = 1f;

        public static bool Load(string path)
        {
            bool exists = File.Exists(path);
            Debug.Log("UnityAndroidPlugin (stand-in) Load " + path + (exists ? "" : " (missing)"));
            playing = false;
            position = 0;
            return exists;
        }

        public static void Play()
        {
            Debug.Log("UnityAndroidPlugin (stand-in) Play at " + position + " s, volume " + volume);
            startedAt = Time.realtimeSinceStartup - position;
            playing = true;
        }

        public static void Pause()
        {
            Debug.Log("UnityAndroidPlugin (stand-in) Pause");
            position = GetCurrentTime();
            playing = false;
        }

        public static void Resume()
        {
            Debug.Log("UnityAndroidPlugin (stand-in) Resume");
            if (!playing)
            {
                startedAt = Time.realtimeSinceStartup - position;
                playing = true;
            }
        }

        public static void Stop()
        {
            Debug.Log("UnityAndroidPlugin (stand-in) Stop");
            playing = false;
            position = 0;
        }

        public static void Seek(float time)
        {
            Debug.Log("UnityAndroidPlugin (stand-in) Seek " + time);
            position = time;
            startedAt = Time.realtimeSinceStartup - time;
        }

        // Read every frame, so not printed.
        public static float GetCurrentTime()
        {
            return playing ? Time.realtimeSinceStartup - startedAt : position;
        }

        public static bool IsPlaying()
        {
            return playing;
        }

        public static void SetVolume(float value)
        {
            Debug.Log("UnityAndroidPlugin (stand-in) SetVolume " + value);
            volume = value;
        }
    }
}
