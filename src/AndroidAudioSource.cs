/*
 * Wraps a Java audio plugin class so Unity code can load, play, pause, resume, stop, seek and set
 * volume on Android. Each method forwards to a static Java method through the one
 * AndroidJavaObject made in the constructor, and the time property reads and writes the position
 * through the same calls.
 */
using UnityEngine;

public class AndroidAudioSource
{
    AndroidJavaObject m_activity;

    /// <summary>
    /// The Java object is created only when running on Android; elsewhere m_activity keeps its null
    /// default.
    /// </summary>
    public AndroidAudioSource()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_activity == null)
                m_activity = new AndroidJavaObject("com.gamestar.nativesoundpool.UnityAndroidPlugin");
        }
    }


    public float time
    {
        get
        {
            return GetCurrentTime();
        }
        set
        {
            Seek(value);
        }
    }

    public void Load(string name)
    {

        if (IsPlaying())
        {
            Stop();
        }
        // For name "Remix1" this gives persistentDataPath + "/Songs/Remix1/Remix1.ogg".
        string path = Application.persistentDataPath + "/Songs/" + name + "/" + name + ".ogg";

        m_activity.CallStatic<bool>("Load", path);

        Debug.Log("UnityAndroidPlugin Load() " + path);

    }

    public void Play()
    {


        Debug.Log("unity Play() ");

        m_activity.CallStatic("Play");

    }
    public void Resume()
    {
        Debug.Log("UnityAndroidPlugin Resume() ");
        m_activity.CallStatic("Resume");
    }

    public void Pause()
    {
        Debug.Log("UnityAndroidPlugin Play() ");

        m_activity.CallStatic("Pause");

    }

    public void Stop()
    {
        Debug.Log("UnityAndroidPlugin Stop() ");
        m_activity.CallStatic("Stop");
    }

    public void Seek(float s)
    {
        m_activity.CallStatic("Seek", s);
    }

    public float GetCurrentTime()
    {
        float time = m_activity.CallStatic<float>("GetCurrentTime");
        // Negative readings from the plugin are clamped, so -1 comes back as 0.
        if (time < 0)
            return 0;
        else
            return time;
    }

    public bool IsPlaying()
    {
        return m_activity.CallStatic<bool>("IsPlaying");
    }

    public void SetVolume(float volume)
    {
        m_activity.CallStatic("SetVolume", volume);
    }
}
