/*
 * Holds a single entry, level 1, for the menu song at 0.8 volume, so GetLevelCount returns 1.
 */
using UnityEngine;

public class MenuLevelConfig : BaseConfig
{
    public MenuLevelConfig()
    {
        
    }

    public override void InitConfig()
    {
        LevelData mData;

        mData = new LevelData();
        mData.Level = 1;
        mData.SongName = "MenuSong";
        mData.SmName = "MenuSong";
        mData.Volume = 0.8f;
        Config.Add(mData.Level, mData);
    }
}
