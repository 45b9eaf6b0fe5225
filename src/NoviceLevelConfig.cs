/*
 * Fills a three-entry table, levels 1 to 3, each with UnitCount 1 at full volume.
 */
using UnityEngine;

public class NoviceLevelConfig : BaseConfig
{
    public NoviceLevelConfig()
    {
        
    }

    public override void InitConfig()
    {
        LevelData mData;

        // These three songs reappear in DelayNoviceLevelConfig as levels 2 to 4 with UnitCount 2.
        mData = new LevelData();
        mData.Level = 1;
        mData.SongName = "rev_tengoku_000009b8";
        mData.SmName = "rev_tengoku_000009b8";
        mData.UnitCount = 1;
        // Level 1 uses UnitCellCount 9; levels 2 and 3 use 3.
        mData.UnitCellCount = 9;
        mData.Volume = 1f;
        Config.Add(mData.Level, mData);

        mData = new LevelData();
        mData.Level = 2;
        mData.SongName = "rev_tengoku_000009c0";
        mData.SmName = "rev_tengoku_000009c0";
        mData.UnitCount = 1;
        mData.UnitCellCount = 3;
        mData.Volume = 1f;
        Config.Add(mData.Level, mData);

        mData = new LevelData();
        mData.Level = 3;
        mData.SongName = "rev_tengoku_000009b9";
        mData.SmName = "rev_tengoku_000009b9";
        mData.UnitCount = 1;
        mData.UnitCellCount = 3;
        mData.Volume = 1f;
        Config.Add(mData.Level, mData);


    }
}
