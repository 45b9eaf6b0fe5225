/*
 * Checks the scoring rules in two ways: by hitting objects at chosen offsets in the MainGame and
 * tutorial scenes, and by calling the evaluation and log code directly with fixed inputs.
 */
using System.Linq;
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

public class RuleTests
{
    /// <summary>
    /// Hits the next object late by the given seconds; a negative value hits early.
    /// </summary>
    static void Hit(float late)
    {
        WaitFor(() => NextNote != null);
        var note = NextNote;
        WaitFor(() => Now >= note.accurateBeatTime + late);
        Do("press a", "release a");
    }

    [Fact]
    public void ComboScoreAndLifeFollowTheHits()
    {
        Start("MainGame");
        Hit(0.11f);
        Hit(-0.11f);
        // Hits 0.11 s late and 0.11 s early are both imperfect, each costing half a heart, so life
        // goes from 10 to 8.
        Assert.Equal(8, Life);
        for (int i = 0; i < 21; i++) Hit(0);
        Assert.Equal(20, Number("Combo"));
        Assert.Equal(10, Life);                   // 20 combo gives back a heart
        // The expected 165 is written as its parts: 2 for the two imperfect hits at 1 point, 63
        // for the 21 perfect hits at 3, and a further 40 and 60 on top.
        Assert.Equal(2 + 21 * 3 + 20 * 2 + 60, Number("Score"));
        WaitFor(() => NextNote != null);
        var note = NextNote;
        WaitFor(() => !Controller.noteList.Contains(note));
        // Letting the next object pass resets the combo to 0 and costs a whole heart, 10 to 8.
        Assert.Equal(0, Number("Combo"));
        Assert.Equal(8, Life);
    }

    [Fact]
    public void ScoresStarsAndBeatValuesFollowTheTables()
    {
        var played = new EvaluationStruct { MISS = 4, BAD = 2, PERFECT = 10, SHOWTIME_MISS = 1, SHOWTIME_BAD = 1, SHOWTIME_PERFECT = 2, TOTALCOMBO = 9, MAXCOMBO = 45 };
        // The expected 235 is written as its parts; 2 BAD at 1 point and 10 PERFECT at 3 give the
        // 2 and the 30.
        Assert.Equal(2 + 30 + 5 + 60 + 18 + 120, GameEvaluationSystem.GetGameScore(played));

        var song = new NoteData();
        song.bars.Add(new System.Collections.Generic.List<Notes> { new Notes { NotesValue = "211" }, new Notes { NotesValue = "2225" }, new Notes { NotesValue = "0" } });
        song.bars.Add(new System.Collections.Generic.List<Notes> { new Notes { NotesValue = "226" } });
        // The expected total works out to 369.
        Assert.Equal(3 * 2 + 30 * 2 + 4 - 1 + 300, GameEvaluationSystem.GetSongToatalScore(song));

        // Star levels step at 60, 76 and 90: 59 gives 0, 60 and 75 give 1, 76 and 89 give 2, and
        // 90 gives 3.
        Assert.Equal(new[] { 0, 1, 1, 2, 2, 3 }, new[] { 59, 60, 75, 76, 89, 90 }.Select(GameEvaluationSystem.GetStarLevel));

        // The expected fields are the digits of 3021214 read from the right: 4, 1, 2, 1, 2, 0, 3.
        var beat = GameEvaluationSystem.AnalysisBeatValue(3021214);
        Assert.Equal(new[] { 4, 1, 2, 1, 2, 0, 3 }, new[] { beat.BodyType, beat.ActionType, beat.FlyTime, beat.Animation_1, beat.Music_1, beat.Animation_2, beat.Animation_3 });
    }

    [Fact]
    public void TheLogKeepsMessagesWritesThemAndReadsTheFileBack()
    {
        var log = belvolor.LogSystem.LogManager.path;
        File.Delete(log);
        belvolor.LogSystem.LogManager.sb.Clear();
        belvolor.LogSystem.LogManager.OnLog("one");
        belvolor.LogSystem.LogManager.OnLogWarning("two");
        belvolor.LogSystem.LogManager.OnLogError("three");
        belvolor.LogSystem.LogManager.WriteLogToFile();
        Assert.Equal("one\r\ntwo\r\nthree\r\n" + System.Environment.NewLine, File.ReadAllText(log));
        belvolor.LogSystem.LogManager.sb.Clear();
        belvolor.LogSystem.LogManager.OnLog("four");
        Assert.Equal("one\r\ntwo\r\nthree\r\n\r\nfour\r\n", belvolor.LogSystem.LogManager.sb.ToString());
    }

    [Fact]
    public void ATutorialSetCountsOnlyWhenEveryObjectInItIsHitCleanly()
    {
        Start("Game_Novice", () => PlayerPrefs.SetString("isPassNoviceEvaluate2", "true"));
        WaitFor(() => Controller.GetMusicPlaying(), 5);
        Do("wait 2.2");
        // At least one of the four prompts must show the A-press sprite once the set is on screen.
        Assert.Contains(new[] { 0, 1, 2, 3 }, i => SpriteOf("Prompt" + i) == "A-press");
        Hit(0.11f);                                  // the first set has an imperfect hit
        AutoPlay(4);
        // The imperfect hit spoils the first set, so the level stays at 1 and one more set is
        // still needed.
        Assert.Equal(1, Controller.Level);
        Assert.Equal("1 more sets", Obj("SetsText").GetComponent<UnityEngine.UI.Text>().text);
        WaitFor(() => Controller.Level == 2, 20, true);   // a clean set passes the level
        WaitFor(() => Controller.GetMusicPlaying(), 10);
        Assert.Empty(Engine.Exceptions);
    }
}
