/*
 * Fills a four-entry table, levels 1 to 4, each pointing at one song and a matching SmName at full
 * volume.
 */
using UnityEngine;

public class DelayNoviceLevelConfig : BaseConfig
{
    public DelayNoviceLevelConfig()
    {

    }

    public override void InitConfig()
    {
        LevelData mData;

        // Level 1 sets no UnitCount or UnitCellCount, so those keep whatever LevelData starts
        // with.
        mData = new LevelData();
        mData.Level = 1;
        mData.SongName = "DelayTest";
        mData.SmName = "DelayTest";
        mData.Volume = 1f;
        Config.Add(mData.Level, mData);

        mData = new LevelData();
        mData.Level = 2;
        mData.SongName = "rev_tengoku_000009b8";
        mData.SmName = "rev_tengoku_000009b8";
        // Levels 2 to 4 use the same songs and cell counts as NoviceLevelConfig levels 1 to 3, but
        // with UnitCount 2 instead of 1.
        mData.UnitCount = 2;
        mData.UnitCellCount = 9;
        mData.Volume = 1f;
        Config.Add(mData.Level, mData);

        mData = new LevelData();
        mData.Level = 3;
        mData.SongName = "rev_tengoku_000009c0";
        mData.SmName = "rev_tengoku_000009c0";
        mData.UnitCount = 2;
        mData.UnitCellCount = 3;
        mData.Volume = 1f;
        Config.Add(mData.Level, mData);

        mData = new LevelData();
        mData.Level = 4;
        mData.SongName = "rev_tengoku_000009b9";
        mData.SmName = "rev_tengoku_000009b9";
        mData.UnitCount = 2;
        mData.UnitCellCount = 3;
        mData.Volume = 1f;
        Config.Add(mData.Level, mData);


    }
}
