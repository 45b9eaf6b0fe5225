/// <summary>
/// 音乐播放接口, MusicSynthController 实现
/// </summary>
public interface IMusicInterface
{
    void InitController();

    /// <summary>
    /// 延时校准时间, 从播放时间中减去
    /// </summary>
    void SetDelayTime(float delay);

    /// <summary>
    /// 半拍(谱面的一步)的时长
    /// </summary>
    float GetBeatTime();

    float GetCurrentPlayTime();

    float GetMusicOffset();

    bool GetMusicPlaying();

    void PausePlay();

    void Resume();

    void StopPlay();

    void StartPlay(LevelData lev);

    int GetTargetWaveIndex();

    int GetTargetHalfBeatIndex();

    /// <summary>
    /// 复活时音乐回退
    /// </summary>
    void BackForSeconds();

    void LoadSingleAsset(string name, System.Action loadComplete);
}
