/*
 * On scene start, finds the tagged music synth and initializes it, then plays level 1 of a freshly
 * initialized menu config.
 */
using UnityEngine;

/// <summary>
/// 菜单场景开始时播放菜单音乐
/// </summary>
public class GameMenuController : MonoBehaviour
{
    void Start()
    {
        MusicSynthController music = GameObject.FindWithTag("MusicSynthController").GetComponent<MusicSynthController>();
        music.InitController();
        MenuLevelConfig config = new MenuLevelConfig();
        config.InitConfig();
        music.StartPlay(config.GetLevelDataWitchLevel(1));
    }
}
