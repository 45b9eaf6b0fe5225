/*
 * Declares, with no bodies, what a concrete game controller must supply: starting and stopping
 * play, starting a song from a path at a rate, win and fail handling, prompt animations, audio,
 * score upload and the leaderboard and settings screens.
 */
using UnityEngine;

namespace Game.Share
{
    /// <summary>
    /// 游戏控制器基类
    /// </summary>
    public abstract class GameControllerBase : MonoBehaviour
    {
        public abstract void StartGame();

        public abstract void StopGame();

        public abstract void StartPlaySong(string smPath, float rate);

        public abstract void OnGameFailed();

        public abstract void OnGameSuccess();

        public abstract void PlayPromptAnimation(int animationNub, int animNub);

        public abstract void PlayAudio(string audioName);

        public abstract void SubmitScore(int score);

        public abstract void LaunchLeardboard();

        public abstract void LaunchSettings();
    }
}
