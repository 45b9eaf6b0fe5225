/*
 * Callbacks for a music clock: per beat with the next beat's index and value, per half beat, at
 * start, at end and for each new wave.
 */
using System.Collections.Generic;

namespace Game.Share
{
    /// <summary>
    /// 音乐节拍监听
    /// </summary>
    public interface IMusicBeatsListener
    {
        void OnBeat(int wavIndex, int beatIndex, int value, int nextBeatIndex, int nextBeatValue);

        void OnHalfBeat(int wavIndex, int beatIndex, int value);

        void OnMusicStart();

        void OnMusicEnd(int optFlag);

        void OnMusicNextWave(List<Notes> notes, List<Notes> NextNotes);
    }
}
