using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MainGameTests
{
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

    [Theory]
    [InlineData(0f, 3, 10)]      // perfect: 3 points
    [InlineData(0.11f, 1, 9)]    // imperfect: 1 point, half a heart
    [InlineData(-0.3f, 0, 10)]   // too early: an empty punch
    public void APunchIsJudgedByHowCloseToTheBeatItComes(float late, int score, int life)
    {
        Start("MainGame");
        WaitFor(() => NextNote != null);
        var note = NextNote;
        WaitFor(() => Now >= note.accurateBeatTime + late);
        Do("press a", "release a", "wait 0.1");
        Assert.Equal(score, Number("Score"));
        Assert.Equal(life, Life);
        Assert.Equal(late < 0, Controller.noteList.Contains(note));
    }

    [Fact]
    public void AnObjectLetPastItsDeadlineIsAMissThatCostsAHeart()
    {
        Start("MainGame");
        WaitFor(() => NextNote != null);
        var note = NextNote;
        WaitFor(() => Now > note.deadlineTime + 0.05f);
        Assert.DoesNotContain(note, Controller.noteList);
        Assert.Equal(8, Life);
        Assert.Contains("[sound] miss", Printed());
    }

    [Fact]
    public void APlayedLevelShowsItsResultAndATapGoesOnToTheNext()
    {
        Start("MainGame");
        WaitFor(() => Showing("TapToContinue"), 40, true);
        Assert.DoesNotContain("[sound] miss", Printed());
        Assert.True(Number("ScoreDigit") > 0);
        WaitFor(() => Obj("FailurePanel").GetComponent<UnityEngine.UI.Button>() != null, 5);
        Do("wait 0.5", "click FailurePanel");
        WaitFor(() => Controller.GetMusicPlaying(), 10);
        Assert.Equal(2, Number("Level"));
    }
}
