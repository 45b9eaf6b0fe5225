/*
 * Fills the main level table with seven entries, levels 1 to 7, each naming one song used for both
 * SongName and SmName.
 */
using UnityEngine;

public class LevelConfig: BaseConfig
{
    public LevelConfig()
    {
        
    }

    public override void InitConfig()
    {
        LevelData mData;

        // No entry here sets UnitCount or UnitCellCount, unlike the novice tables.
        mData = new LevelData();
        mData.Level = 1;
        // Level 1 plays at 0.35 volume; every other level here uses 0.7.
        mData.Volume = 0.35f;
        mData.SongName = "Shooting01";
        mData.SmName = "Shooting01";
        // Config.Add throws ArgumentException on a duplicate key, so calling InitConfig twice on
        // the same instance fails at this first Add.
        Config.Add(mData.Level, mData);

        mData = new LevelData();
        mData.Level = 2;
        mData.SongName = "MaoZiWen";
        mData.SmName = "MaoZiWen";
        mData.Volume = 0.7f;
        Config.Add(mData.Level, mData);

        mData = new LevelData();
        mData.Level = 3;
        mData.SongName = "RetroGameLV3";
        mData.SmName = "RetroGameLV3";
        mData.Volume = 0.7f;
        Config.Add(mData.Level, mData);

        mData = new LevelData();
        mData.Level = 4;
        mData.SongName = "Notathing2_Full";
        mData.SmName = "Notathing2_Full";
        mData.Volume = 0.7f;
        Config.Add(mData.Level, mData);

        mData = new LevelData();
        mData.Level = 5;
        mData.SongName = "Action_Node";
        mData.SmName = "Action_Node";
        mData.Volume = 0.7f;
        Config.Add(mData.Level, mData);


        mData = new LevelData();
        mData.Level = 6;
        mData.SongName = "Chaos_In_The_Bubblebath";
        mData.SmName = "Chaos_In_The_Bubblebath";
        mData.Volume = 0.7f;
        Config.Add(mData.Level, mData);


        mData = new LevelData();
        mData.Level = 7;
        mData.SongName = "Remix1";
        mData.SmName = "Remix1";
        mData.Volume = 0.7f;
        // Level 7 is the last entry, so GetLevelCount returns 7 after InitConfig.
        Config.Add(mData.Level, mData);
    }
}
