/*
 * Reads a song chart and plays it step by step, reporting each step to the listener found by
 * InitController. StartPlay loads and caches the chart and resets the state. Off Android it starts
 * a clock from engine time; on Android it starts the native audio. Each Update turns the music
 * time into chart time and calls ReachStep for every step whose time has come. ReachStep reports
 * the wave, half-beat and beat callbacks. When the last step has run out, the song stops and the
 * listener is told it ended. InitController must run before StartPlay, or there is no listener and
 * no Android audio.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Game.Share;

/// <summary>
/// 音乐和谱面播放: 按谱面的步(半拍)回调 IMusicBeatsListener
/// </summary>
public class MusicSynthController : MonoBehaviour, IMusicInterface
{
    // A chart: BPM, offset, and 8 values a wave.
    class Chart
    {
        /// <summary>
        /// Used when the file has no #BPM line: at 120 BPM, GetBeatTime is 60 / 120 / 2 = 0.25 s a
        /// step, so a wave of 8 steps lasts 2 s.
        /// </summary>
        public float Bpm = 120f;
        public float Offset;
        public NoteData Data = new NoteData();
    }

    // Retreat of BackForSeconds, in steps: two waves.
    const int BackSteps = 16;

    IMusicBeatsListener listener;
    AndroidAudioSource androidAudio;
    Dictionary<string, Chart> charts = new Dictionary<string, Chart>();
    Chart chart = new Chart();
    float delayTime;
    // Off Android the music clock is kept here from engine time; on Android it is androidAudio.time.
    float clock;
    float volume;
    bool started;
    bool paused;
    // Global index (wave - 1) * 8 + step of the next step to be reached.
    int nextStep;
    int targetWaveIndex;
    int targetHalfBeatIndex;

    public void InitController()
    {
        // The menu scene has no GameController, so there is no listener there.
        GameObject go = GameObject.FindWithTag("GameController");
        listener = go == null ? null : go.GetComponent<IMusicBeatsListener>();
        // Android audio is created only once and only on Android; when it is null, every time
        // reading falls back to clock.
        if (Application.platform == RuntimePlatform.Android && androidAudio == null)
            androidAudio = new AndroidAudioSource();
    }

    public void SetDelayTime(float delay) { delayTime = delay; }
    public float GetBeatTime() { return 60f / chart.Bpm / 2f; }
    float GetMusicTime() { return androidAudio != null ? androidAudio.time : clock; }
    /// <summary>
    /// Subtracting the calibration delay makes steps fire later: a delay of 0.05 s moves every step
    /// 0.05 s behind the music time.
    /// </summary>
    public float GetCurrentPlayTime() { return GetMusicTime() - delayTime; }
    public float GetMusicOffset() { return chart.Offset; }
    public bool GetMusicPlaying() { return started && !paused; }

    public void PausePlay()
    {
        paused = true;
        if (androidAudio != null) androidAudio.Pause();
    }

    public void Resume()
    {
        // A stopped song is not restarted by Resume; only StartPlay starts it.
        if (!started || !paused)
            return;
        paused = false;
        if (androidAudio != null) androidAudio.Resume();
    }

    public void StopPlay()
    {
        started = false;
        paused = false;
        clock = 0;
        nextStep = 0;
        if (androidAudio != null) androidAudio.Stop();
    }

    public void StartPlay(LevelData lev)
    {
        // Resetting first means a restart always begins at step 0. If the chart is missing, the
        // method returns with the music stopped and the previous chart still in place.
        StopPlay();
        Chart loaded = LoadChart(lev.SmName);
        if (loaded == null)
            return;
        chart = loaded;
        volume = lev.Volume;
        targetWaveIndex = 1;
        targetHalfBeatIndex = 0;
        if (androidAudio != null)
        {
            androidAudio.Load(lev.SmName);
            androidAudio.SetVolume(volume);
            androidAudio.Play();
        }
        started = true;
        // started is already true here, so the listener sees GetMusicPlaying as true inside
        // OnMusicStart.
        if (listener != null) listener.OnMusicStart();
    }

    public int GetTargetWaveIndex() { return targetWaveIndex; }
    public int GetTargetHalfBeatIndex() { return targetHalfBeatIndex; }

    public void BackForSeconds()
    {
        // At 120 BPM, 16 steps are 16 * 0.25 = 4 s, so a music time of 10 s moves back to 6 s.
        float back = GetMusicTime() - BackSteps * GetBeatTime();
        if (back < 0) back = 0;
        if (androidAudio != null) androidAudio.time = back;
        else clock = back;
        // Every step after the new time is reached again.
        float t = back - delayTime + chart.Offset;
        // With no delay or offset and back = 6 s, t / 0.25 = 24 and nextStep becomes 25. Step 24,
        // due exactly at 6 s, counts as already reached.
        nextStep = t < 0 ? 0 : (int)(t / GetBeatTime()) + 1;
    }

    public void LoadSingleAsset(string name, System.Action loadComplete)
    {
        LoadChart(name);
        // The callback runs one frame later even when the chart was not found.
        StartCoroutine(IELoadComplete(loadComplete));
    }

    IEnumerator IELoadComplete(System.Action loadComplete)
    {
        yield return null;
        if (loadComplete != null) loadComplete();
    }

    void Update()
    {
        if (!GetMusicPlaying())
            return;
        // Unscaled time keeps the clock running at timeScale 0; only the paused flag stops it.
        if (androidAudio == null)
            clock += Time.unscaledDeltaTime;
        // In chart time, step i is due at i * beat time. With offset 0.1, delay 0.05 and music
        // time 1.0, now is 1.05, so steps 0 to 4 are due and step 5 (1.25 s) is not.
        float now = GetCurrentPlayTime() + chart.Offset;
        int total = chart.Data.bars.Count * 8;
        // A listener may pause or stop the music from a callback, which ends the loop.
        while (GetMusicPlaying() && nextStep < total && now >= nextStep * GetBeatTime())
        {
            ReachStep(nextStep++);
        }
        // The end comes one full step after the last step starts, at total * beat time. The
        // listener gets 0.
        if (GetMusicPlaying() && nextStep >= total && now >= total * GetBeatTime())
        {
            StopPlay();
            if (listener != null) listener.OnMusicEnd(0);
        }
    }

    void ReachStep(int index)
    {
        // Index 19 gives wave 3, step 3.
        int wave = index / 8 + 1;
        int step = index % 8;
        targetWaveIndex = wave;
        targetHalfBeatIndex = step;
        if (listener == null)
            return;
        List<List<Notes>> bars = chart.Data.bars;
        List<Notes> notes = bars[wave - 1];
        if (step == 0)
        {
            // The last wave gets null as the next wave.
            listener.OnMusicNextWave(notes, wave < bars.Count ? bars[wave] : null);
        }
        // A chart value that is not an integer throws here.
        int value = int.Parse(notes[step].NotesValue);
        listener.OnHalfBeat(wave, step, value);
        if (step % 2 == 0)
        {
            // Each wave holds at least 8 values, so step + 1 (at most 7) is always present.
            listener.OnBeat(wave, step, value, step + 1, int.Parse(notes[step + 1].NotesValue));
        }
    }

    /// <summary>
    /// 读取谱面 persistentDataPath/Songs/name/name.sm, 读过的直接复用
    /// </summary>
    Chart LoadChart(string name)
    {
        // A missing chart is not cached, so every later call checks the file again.
        if (charts.ContainsKey(name))
            return charts[name];
        string path = Application.persistentDataPath + "/Songs/" + name + "/" + name + ".sm";
        if (!File.Exists(path))
        {
            Debug.LogWarning("song chart not found: " + path);
            return null;
        }
        Chart c = new Chart();
        string text = File.ReadAllText(path);
        foreach (string line in text.Split('\n'))
        {
            string l = line.Trim();
            if (l.StartsWith("#BPM:"))
                c.Bpm = float.Parse(l.Substring(5).TrimEnd(';'), CultureInfo.InvariantCulture);
            else if (l.StartsWith("#OFFSET:"))
                c.Offset = float.Parse(l.Substring(8).TrimEnd(';'), CultureInfo.InvariantCulture);
        }
        // After #NOTES: come the waves, separated by ',' and ended by ';'.
        string notes = text.Substring(text.IndexOf("#NOTES:") + 7).Split(';')[0];
        foreach (string wave in notes.Split(','))
        {
            List<Notes> bar = new List<Notes>();
            foreach (string value in wave.Split('\n'))
            {
                if (value.Trim().Length > 0)
                    bar.Add(new Notes() { NotesValue = value.Trim() });
            }
            // A short wave is filled with empty steps, so every wave holds 8 values.
            while (bar.Count < 8)
                bar.Add(new Notes() { NotesValue = "0" });
            c.Data.bars.Add(bar);
        }
        charts[name] = c;
        return c;
    }
}
