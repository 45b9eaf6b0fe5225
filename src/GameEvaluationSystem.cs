 /// <summary>
 /// Scores a finished play from its hit and combo counts, computes a reference total for a song
 /// from its note data, maps a score to a 0–3 star level and unpacks a note's packed decimal value
 /// into a BeatData. Every method is static and shares only the point constants, so the two perfect
 /// values drive both the earned score and the song total. GetSongToatalScore relies on
 /// AnalysisBeatValue to sort each note into a skill or rhythm note by the note value's lowest
 /// digit.
 /// </summary>
 public class GameEvaluationSystem
{



    #region CONFIG漏音节奏游戏、卡点游戏
    /// <summary>
    /// 漏音节奏游戏配置
    /// </summary>
    const int CONFIG_MISS_BASICS_SCORE = 0;
    /// <summary>
    /// Points per rhythm-note hit; the perfect value also prices every non-skill note in
    /// GetSongToatalScore.
    /// </summary>
    const int CONFIG_BAD_BASICS_SCORE = 1;
    const int CONFIG_PERFECT_BASICS_SCORE = 3;

    /// <summary>
    /// 卡点游戏配置
    /// </summary>
    const int CONFIG_SHOWTIME_MISS_BASICS_SCORE = 0;
    /// <summary>
    /// Points per skill-note hit; the perfect value also prices each Skill1 or Skill2 note in the
    /// song total.
    /// </summary>
    const int CONFIG_SHOWTIME_BAD_BASICS_SCORE = 5;
    const int CONFIG_SHOWTIME_PERFECT_BASICS_SCORE = 30;


    /// <summary>
    /// Each combo counted in TOTALCOMBO earns 2, and each complete run of 20 within MAXCOMBO earns
    /// 60; GetStarLevel also uses 60 as its one-star bound.
    /// </summary>
    const int CONFIG_COMBO_BASICS_SCORE = 2;
    const int CONFIG_COMBO_EXTRA_BASICS_SCORE = 60;
    const int CONFIG_COMBO_EXTRA_COUNT = 20;
    #endregion
    #region 计算已经游戏的评价分
    /// <summary>
    /// 得到游戏得分
    /// </summary>
    /// <param name="evaluationStruct">结构体数据 </param>
    /// <returns>得分</returns>
    public static int GetGameScore(EvaluationStruct evaluationStruct)
    {
        //单个评级得分
        int MissScore = evaluationStruct.MISS * CONFIG_MISS_BASICS_SCORE;
        int BadScore = evaluationStruct.BAD * CONFIG_BAD_BASICS_SCORE;
        int PerfectScore = evaluationStruct.PERFECT * CONFIG_PERFECT_BASICS_SCORE;
        int ShowTimeMissScore = evaluationStruct.SHOWTIME_MISS * CONFIG_SHOWTIME_MISS_BASICS_SCORE;
        int ShowTimeBadScore = evaluationStruct.SHOWTIME_BAD * CONFIG_SHOWTIME_BAD_BASICS_SCORE;
        int ShowTimePerfectScore = evaluationStruct.SHOWTIME_PERFECT * CONFIG_SHOWTIME_PERFECT_BASICS_SCORE;
        //combo得分
        int comBoScore = evaluationStruct.TOTALCOMBO * CONFIG_COMBO_BASICS_SCORE;
        // Integer division drops partial runs: a MAXCOMBO of 45 gives 45 / 20 = 2 runs, worth 120.
        int extraScore = (evaluationStruct.MAXCOMBO / CONFIG_COMBO_EXTRA_COUNT) * CONFIG_COMBO_EXTRA_BASICS_SCORE;
        // Example: BAD 3, PERFECT 10, SHOWTIME_PERFECT 1, TOTALCOMBO 15 and MAXCOMBO 45 give 3 +
        // 30 + 30 + 30 + 120 = 213; misses of either kind add nothing.
        int count = MissScore + BadScore + PerfectScore +
            ShowTimeMissScore + ShowTimeBadScore + ShowTimePerfectScore
            + comBoScore + extraScore;
        return count;
    }
    #endregion



    #region 计算歌曲评价总分
    /// <summary>
    /// 计算这首歌的总分数
    /// </summary>
    /// <param name="noteData"></param>
    /// <returns></returns>
    public static int GetSongToatalScore(NoteData noteData)
    {
        int showTimeNoteCount = 0;      //卡点音符数量
        int noShowTimeNoteCount = 0;    //节奏音符数量
        int totalCount = 0;             //音符数量
        //计算单个音符数量
        System.Collections.Generic.List<System.Collections.Generic.List<Notes>> bar = noteData.bars;
        for (int i = 0; i < bar.Count; i++)
        {
            System.Collections.Generic.List<Notes> notesDatas = bar[i];
            for (int j = 0; j < notesDatas.Count; j++)
            {
                // int.Parse throws if NotesValue is not a whole number within int range.
                BeatData beat = AnalysisBeatValue(int.Parse(notesDatas[j].NotesValue));
                if (beat.BodyType == (int)GameConfig.PrefabEnum.Skill1 || beat.BodyType == (int)GameConfig.PrefabEnum.Skill2)
                {
                    showTimeNoteCount++;
                }
                else
                {
                    noShowTimeNoteCount++;
                }
            }
        }
        // Example: 10 rhythm notes and 2 skill notes give 30 + 60 + 10 + 2 - 1 + 300 = 401.
        totalCount = (CONFIG_PERFECT_BASICS_SCORE * noShowTimeNoteCount) + CONFIG_SHOWTIME_PERFECT_BASICS_SCORE * showTimeNoteCount + noShowTimeNoteCount + showTimeNoteCount - 1 + 300;
        return totalCount;
    }
    #endregion


    #region 得到评价星级 0、1、2、3
    /// <summary>
    /// 得到评价星级
    /// </summary>
    /// <param name="_score">分数</param>
    /// <returns></returns>
    public static int GetStarLevel(int _score)
    {
        // Ranges: below 60 gives 0 stars, 60 to 75 gives 1, 76 to 89 gives 2, and 90 or more gives
        // 3.
        if (_score < CONFIG_COMBO_EXTRA_BASICS_SCORE)//NONE
        {
            return 0;

        }
        else if (_score >= CONFIG_COMBO_EXTRA_BASICS_SCORE && _score <= 75)//1 star
        {
            return 1;
        }
        else if (_score >75 && _score < 90)//2 stars
        {
            return 2;
        }
        else//3 stars
        {
            return 3;
        }

    }
    #endregion


    #region 得到节拍结构数据
    /// <summary>
    /// 得到节拍结构数据
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static BeatData AnalysisBeatValue(int value)
    {
        // Each field takes one decimal digit, lowest first: 1234567 yields BodyType 7, ActionType
        // 6, FlyTime 5, Animation_1 4, Music_1 3, Animation_2 2 and Animation_3 1; digits past the
        // seventh are ignored, and a negative value gives negative digits.
        BeatData tempBeatData = new BeatData()
        {
            BodyType = value % 10,
            ActionType = value / 10 % 10,
            FlyTime = value / 100 % 10,
            Animation_1 = value / 1000 % 10,
            Music_1 = value / 10000 % 10,
            Animation_2 = value / 100000 % 10,
            Animation_3 = value / 1000000 % 10
        };
        return tempBeatData;
    }
    #endregion

}
