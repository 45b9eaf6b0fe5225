/*
 * Drives the MainGame scene the way a player would, through the Play helpers. Each test starts
 * from a reset engine with cleared PlayerPrefs, steps frames with WaitFor until a condition holds,
 * and reads score, combo, level and life back from the digit and heart images on screen. When
 * autoplay is passed to WaitFor or used through ClearLevel, it presses on each object's beat, so
 * tests can reach later levels or keep a perfect run without scripting every hit. The classes
 * cover the opening state, hit judgment, misses, level results, a full seven-level run, held skill
 * objects, death and its three exits, pauses, beat cues and settings that change play.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MainGameTests
{
    /// <summary>
    /// Life counts red half-heart images, so 10 is five full hearts; the 0.6 s wait gives the first
    /// throw time to happen, so an object is queued and its sound is printed.
    /// </summary>
    [Fact]
    public void ARunStartsAtLevelOneWithFullLifeAndThrowsOnTheBeat()
    {
        Start("MainGame");
        Do("wait 0.6");
        Assert.Equal(1, Number("Level"));
        Assert.Equal(7, Number("LevelCount"));
        Assert.Equal(10, Life);
        Assert.Equal(0, Number("Score"));
        Assert.NotNull(NextNote);
        Assert.Contains("[sound] throw", Printed());
    }

    /// <summary>
    /// late is the press time minus the object's beat, in seconds. On the beat scores 3 and keeps
    /// life at 10; 0.11 s late scores 1 and costs one half heart, 10 to 9; 0.3 s early scores
    /// nothing, costs nothing and leaves the object in noteList.
    /// </summary>
    [Theory]
    [InlineData(0f, 3, 10)]      // perfect: 3 points
    [InlineData(0.11f, 1, 9)]    // imperfect: 1 point, half a heart
    [InlineData(-0.3f, 0, 10)]   // too early: an empty punch
    public void APunchIsJudgedByHowCloseToTheBeatItComes(float late, int score, int life)
    {
        Start("MainGame");
        WaitFor(() => NextNote != null);
        var note = NextNote;
        // Stepping frames until play time passes the beat plus late makes the press land at that
        // offset, give or take one frame.
        WaitFor(() => Now >= note.accurateBeatTime + late);
        Do("press a", "release a", "wait 0.1");
        Assert.Equal(score, Number("Score"));
        Assert.Equal(life, Life);
        // Only a negative offset, the early punch, is expected to leave the object waiting to be
        // hit.
        Assert.Equal(late < 0, Controller.noteList.Contains(note));
    }

    [Fact]
    public void AnObjectLetPastItsDeadlineIsAMissThatCostsAHeart()
    {
        Start("MainGame");
        WaitFor(() => NextNote != null);
        var note = NextNote;
        // The 0.05 s past deadlineTime lets the miss be handled; life going from 10 to 8 means a
        // miss costs a whole heart, two halves.
        WaitFor(() => Now > note.deadlineTime + 0.05f);
        Assert.DoesNotContain(note, Controller.noteList);
        Assert.Equal(8, Life);
        Assert.Contains("[sound] miss", Printed());
    }

    [Fact]
    public void APlayedLevelShowsItsResultAndATapGoesOnToTheNext()
    {
        Start("MainGame");
        // With autoplay every object is hit on its beat, which is why no miss sound may be printed
        // before the result screen appears.
        WaitFor(() => Showing("TapToContinue"), 40, true);
        Assert.DoesNotContain("[sound] miss", Printed());
        Assert.True(Number("ScoreDigit") > 0);
        // The result panel takes taps only once it has a Button component; the extra half second
        // passes before it is tapped.
        WaitFor(() => Obj("FailurePanel").GetComponent<UnityEngine.UI.Button>() != null, 5);
        Do("wait 0.5", "click FailurePanel");
        // Music playing again marks the next level as started, and only then do the level digits
        // read 2.
        WaitFor(() => Controller.GetMusicPlaying(), 10);
        Assert.Equal(2, Number("Level"));
    }
}

/// <summary>
/// After the seventh level the result shows the all-clear rating, a tap leads back to GameMenu, no
/// engine exception was raised, and a best score above zero is left under the score key.
/// </summary>
public class MainGameRunTests
{
    [Fact]
    public void ClearingAllSevenLevelsEndsTheRunAndGoesBackToTheMenu()
    {
        Start("MainGame");
        // The loop stops at six because each ClearLevel taps from one level's result into the
        // next; the seventh level's result ends the run instead.
        for (int level = 1; level <= 6; level++)
        {
            Assert.Equal(level, Number("Level"));
            ClearLevel();
        }
        Assert.Equal(7, Number("Level"));
        WaitFor(() => Showing("TapToContinue"), 40, true);
        Assert.Equal("all-clear-rating", SpriteOf("SuccessRating"));
        Assert.Contains("[analytics] StageClear", Printed());
        WaitFor(() => Obj("FailurePanel").GetComponent<UnityEngine.UI.Button>() != null, 5);
        Do("click FailurePanel");
        WaitFor(() => Scene == "GameMenu", 5);
        Assert.Empty(Engine.Exceptions);
        Assert.True(PlayerPrefs.GetInt("score") > 0);
    }
}

public class SkillNoteTests
{
    /// <summary>
    /// Each row names a level and the GOType it throws: 6 is held on A and 5 on B, and Autoplay
    /// lets go at accurateBtnReleasedTime. Clearing the skill object must add 6 to the combo and
    /// leave life full.
    /// </summary>
    [Theory]
    [InlineData(4, 6)]   // level 4 throws a barrel: hold A, let go to kick the bomb
    [InlineData(5, 5)]   // level 5 throws the six-object skill: hold B for two beats
    public void AHeldSkillNoteScoresSixComboOnItsPressAndRelease(int level, int type)
    {
        Start("MainGame");
        while (Number("Level") < level) ClearLevel();
        // Autoplay stays on while waiting, so the objects before the skill are hit and cost no
        // life.
        WaitFor(() => NextNote != null && NextNote.GOType == type, 20, true);
        var skill = NextNote;
        int combo = Number("Combo");
        float fourth = 0;
        // Watch runs after every frame, so fourth keeps the beat time of the object named 4
        // whenever one exists, ending on the last one seen.
        Watch = () => { var note = Obj("4")?.GetComponent<NoteController>(); if (note != null) fourth = note.accurateBeatTime; };
        // The skill is done once it leaves noteList; autoplay performs its press and its release
        // in between.
        WaitFor(() => !Controller.noteList.Contains(skill), 10, true);
        Assert.Equal(combo + 6, Number("Combo"));
        Assert.Equal(10, Life);
        // The six-object skill strikes its fourth object one beat after the first: it is due then.
        if (type == 5) Assert.Equal(skill.accurateBeatTime + skill.oneBeatTime + 0.01f, fourth, 3);
    }
}

public class DeathTests
{
    /// <summary>Hits the first two objects, then lets the rest fall until the player dies.</summary>
    static int DieWithAScore()
    {
        Start("MainGame");
        // Autoplay scores until the list is empty with more than 3 points. The next wait runs
        // without autoplay, so every object after that falls unhit and drains the hearts until
        // FailRating shows.
        WaitFor(() => Controller.noteList.Count == 0 && Number("Score") > 3, 10, true);
        int score = Number("Score");
        WaitFor(() => Showing("FailRating"), 20);
        return score;
    }

    [Fact]
    public void DeathShowsTheResultAndSavesAndPostsTheBestScore()
    {
        // The shown, saved and reported scores must all equal the score reached before autoplay
        // stopped, since nothing is scored after it.
        int score = DieWithAScore();
        Assert.Equal("died-rating0", SpriteOf("FailRating"));
        Assert.Equal(score, Number("ScoreDigit"));
        Assert.Equal(score, PlayerPrefs.GetInt("score"));
        string printed = Printed();
        Assert.Contains("[analytics] Dead songName=Shooting01", printed);
        Assert.Contains("Social.ReportScore " + score, printed);
        Assert.True(Showing("RestartButton") && Showing("BackButton") && Showing("ReviveButton"));
    }

    [Fact]
    public void RestartShowsAnInterstitialAndStartsAgainAtLevelOne()
    {
        // A restart begins again from level 1 with score 0 and full life once the music plays.
        DieWithAScore();
        Do("click RestartButton");
        string printed = Printed();
        Assert.Contains("[ad] interstitial shown", printed);
        Assert.Contains("[analytics] Restart RestartCount=", printed);
        WaitFor(() => Controller.GetMusicPlaying(), 10);
        Assert.Equal(1, Number("Level"));
        Assert.Equal(0, Number("Score"));
        Assert.Equal(10, Life);
    }

    [Fact]
    public void ReviveWatchesARewardAdAndGoesOnTwoWavesBackUntilNoRevivesAreLeft()
    {
        // Dies without hitting anything, then revives three times and dies again after each.
        Start("MainGame");
        WaitFor(() => Showing("FailRating"), 20);
        for (int revive = 3; revive > 0; revive--)
        {
            // died is the play time at death; after a revive, play must resume 4 s earlier,
            // clamped at 0, to one decimal place. A death at 9.3 resumes at 5.3, and a death at
            // 2.5 resumes at 0.
            float died = Now;
            Assert.Equal("revive", SpriteOf("ReviveButton"));
            Do("click ReviveButton");
            Assert.Contains("[ad] reward video watched", Printed());
            // RebornCount reads 2, 1 and 0 after the three revives.
            Assert.Equal(revive - 1, ((MainGameController)Controller).RebornCount);
            WaitFor(() => Controller.GetMusicPlaying(), 5);
            Assert.Equal(System.Math.Max(0, died - 4), Now, 1);
            Assert.Equal(10, Life);
            WaitFor(() => Showing("FailRating"), 20);
        }
        // With no revives left the button shows its off sprite and cannot be clicked. Execute is
        // called directly because Do fails on any reply other than ok.
        Assert.Equal("revive-off", SpriteOf("ReviveButton"));
        Assert.Equal("no clickable ReviveButton", Program.Execute("click ReviveButton"));
    }

    [Fact]
    public void BackShowsAnInterstitialAndReturnsToTheMenu()
    {
        DieWithAScore();
        Do("click BackButton");
        Assert.Contains("[ad] interstitial shown", Printed());
        WaitFor(() => Scene == "GameMenu", 5);
        // Back in the menu, its own music must be playing within 0.1 s.
        Do("wait 0.1");
        Assert.True(Obj("MusicSynthController").GetComponent<MusicSynthController>().GetMusicPlaying());
    }
}

public class InterruptionTests
{
    [Fact]
    public void PauseStopsTheMusicAndResumeCountsDownFirst()
    {
        Start("MainGame");
        Do("wait 1", "click PauseButton");
        Assert.True(Showing("PausePanel"));
        Assert.False(Controller.GetMusicPlaying());
        float paused = Now;
        Do("wait 2");
        Assert.Equal(paused, Now);
        Do("click ResumeButton", "wait 1.1");
        Assert.Equal("2", SpriteOf("CountDown"));
        Assert.Contains("[sound] countdown", Printed());
        Do("wait 2.1");
        Assert.True(Controller.GetMusicPlaying());
        Assert.False(Showing("CountDown"));
    }

    [Fact]
    public void EscapePausesAndQuitGoesToTheMenu()
    {
        Start("MainGame");
        Do("wait 1", "key escape");
        Assert.True(Showing("PausePanel"));
        Do("click MenuButton", "wait 0.1");
        Assert.Equal("GameMenu", Scene);
    }

    [Fact]
    public void LosingFocusStopsTimeAndReturningCountsDownBeforePlayGoesOn()
    {
        Start("MainGame");
        Do("wait 1", "focus off", "wait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.False(Controller.GetMusicPlaying());
        Do("focus on", "wait 2");
        Assert.True(Showing("CountDown"));
        Do("wait 1.1");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Controller.GetMusicPlaying());
    }
}

public class CueTests
{
    [Fact]
    public void BeatCuesShowPromptsCallsRainCameraMovesCountsTheDogAndFaces()
    {
        Start("MainGame");
        var seen = new System.Collections.Generic.HashSet<string>();
        Watch = () =>
        {
            foreach (var go in Engine.Objects)
            {
                if (!go.activeInHierarchy) continue;
                if (go.GetComponent<SpriteRenderer>() is SpriteRenderer r) seen.Add("call " + r.sprite?.name);
                if (go.name == "Num") seen.Add("prompt " + go.GetComponent<MeshRenderer>().material.GetTexture("_MainTex")?.name);
                if (go.name == "PromptEffect02(Clone)" || go.name == "PromptEffect02") seen.Add("prompt 6");
                if (go.GetComponent<ParticleSystem>() is ParticleSystem p) seen.Add("rain " + p.emission.rateOverTime);
                if (go.name == "XiuJiRouDog" || go.name == "DuoShanDog") seen.Add(go.name);
            }
            // The cast truncates the field of view, so any value from 76 up to but not including
            // 77 is recorded as fov 76.
            seen.Add("fov " + (int)Camera.main.fieldOfView);
            seen.Add("face " + Obj("Face")?.GetComponent<MeshRenderer>().material.GetTexture("_MainTex")?.name);
        };
        while (Number("Level") < 5) ClearLevel();
        WaitFor(() => Showing("TapToContinue"), 40, true);
        // Printed is first called here, so it holds all output since Start, covering every level
        // played.
        string printed = Printed();
        foreach (var cue in new[] { "call Quick", "call Ready", "call YeeHa", "prompt prompt2", "prompt prompt3", "prompt prompt4", "prompt 6",
            "rain 10", "rain 20", "rain 50", "rain 110", "rain 150", "fov 82", "fov 76", "fov 70", "fov 94", "fov 100", "fov 106",
            "XiuJiRouDog", "DuoShanDog", "face face-blush" })
            Assert.Contains(cue, seen);
        foreach (var count in new[] { "one", "two", "three", "four", "yee-ha", "ready-go" })
            Assert.Contains("[sound] " + count, printed);
    }
}

public class SettingsInPlayTests
{
    /// <summary>
    /// Presses exactly on the first object's beat, which counts as a perfect hit worth 3 points.
    /// </summary>
    static void PunchTheFirstObjectWith(string button)
    {
        WaitFor(() => NextNote != null);
        var note = NextNote;
        WaitFor(() => Now >= note.accurateBeatTime);
        Do("press " + button, "release " + button);
    }

    [Fact]
    public void SwappedButtonsShowSwappedAndTheRightButtonPunches()
    {
        // prepare runs after PlayerPrefs are cleared and before the scene loads, so the swapped
        // layout is in place from the first frame; ButtonA then shows the B sprite.
        Start("MainGame", () => SettingConfig.SetABKey(false));
        Assert.Equal("B", SpriteOf("ButtonA"));
        Assert.Equal("A", SpriteOf("ButtonB"));
        PunchTheFirstObjectWith("b");
        Assert.Equal(3, Number("Score"));
        // Punching with b must show the left punch object.
        Assert.Equal("playerHitLeft", Engine.Objects.First(o => o.name.StartsWith("playerHit") && o.activeInHierarchy).name);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void OnAndroidTheSongSoundsAndVibrationGoThroughThePlugins(bool vibrate)
    {
        // Setting the platform to Android sends the song and sounds through plugin calls that are
        // printed; the 20 ms vibration is printed only when vibration is on.
        Start("MainGame", () => SettingConfig.SetVibrate(vibrate), android: true);
        PunchTheFirstObjectWith("a");
        string printed = Printed();
        Assert.Contains("Songs/Shooting01/Shooting01.ogg", printed);
        Assert.Contains("playSound 击中2", printed);
        Assert.Equal(vibrate, printed.Contains("vibrate 20 ms"));
        Assert.Equal(3, Number("Score"));
    }
}
