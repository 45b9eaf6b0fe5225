/*
 * Plays the Game_Novice tutorial. A first-time player reads the dialogue, sets latency, trains
 * through levels 2 to 4 and is sent to MainGame with the passed flag saved. A player whose flag is
 * already set goes straight to training, can skip to the game or can replay the dialogue.
 */
using UnityEngine;
using Xunit;
using static Play;

public class NoviceTests
{
    /// <summary>Clicks through the dialogue until it closes.</summary>
    static void ReadDialogue()
    {
        string said;
        // Clicks until a click leaves the text unchanged, which is taken as the dialogue having
        // closed; the final wait gives the panel time to go.
        do { said = Say; Do("click NextButton"); } while (Say != said);
        Do("wait 0.6");
    }

    static string Say { get { return Obj("EvaluateText").GetComponent<UnityEngine.UI.Text>().text; } }

    [Fact]
    public void AFirstTimePlayerIsTaughtCalibratedTrainedAndSentToTheGame()
    {
        Start("Game_Novice");
        Do("wait 0.1");
        Assert.StartsWith("Hi,", Say);
        ReadDialogue();
        WaitFor(() => Showing("DelayPanel"), 5);
        Do("slider TimeDelaySlider 0.5");
        Assert.Equal("150ms", Obj("TimeDelayText").GetComponent<UnityEngine.UI.Text>().text);
        Do("wait 2", "click DelayOKButton");
        Assert.Equal(0.15f, PlayerPrefs.GetFloat("TimeDelay"), 3);
        WaitFor(() => Showing("EvaluatePanel"), 5);
        Assert.StartsWith("Good!", Say);
        // Each of levels 2 to 4 opens with dialogue and then training that needs two more sets;
        // autoplay plays it until the evaluation panel comes back.
        for (int level = 2; level <= 4; level++)
        {
            ReadDialogue();
            WaitFor(() => Controller.GetMusicPlaying(), 10);
            Do("wait 0.5");
            Assert.Equal("2 more sets", Obj("SetsText").GetComponent<UnityEngine.UI.Text>().text);
            WaitFor(() => Showing("EvaluatePanel"), 60, true);
        }
        Assert.StartsWith("Exellent!", Say);
        ReadDialogue();
        Assert.Equal("true", PlayerPrefs.GetString("isPassNoviceEvaluate2"));
        WaitFor(() => Scene == "MainGame", 5);
        Assert.Empty(Engine.Exceptions);
    }
}

public class NoviceReturnTests
{
    /// <summary>
    /// Runs as prepare, after PlayerPrefs are cleared and before the scene loads, so the scene
    /// starts as for a player who has passed.
    /// </summary>
    static void Passed() { PlayerPrefs.SetString("isPassNoviceEvaluate2", "true"); }

    [Fact]
    public void AReturningPlayerTrainsAtOnceAfterACountdown()
    {
        Start("Game_Novice", Passed);
        Do("wait 0.1");
        Assert.False(Showing("EvaluatePanel"));
        Assert.True(Showing("CountDown"));
        WaitFor(() => Controller.GetMusicPlaying(), 5);
        Do("wait 0.5");
        // A returning player needs only one more set, against two for a first-time player.
        Assert.Equal("1 more sets", Obj("SetsText").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void SkipLeavesTheTutorialForTheGame()
    {
        Start("Game_Novice");
        Do("wait 1", "click SkipButton");
        Assert.Contains("[analytics] Skip SkipCount=", Printed());
        WaitFor(() => Scene == "MainGame", 5);
    }

    [Fact]
    public void AgainReplaysTheTutorialDialogueForAPlayerWhoPassed()
    {
        Start("Game_Novice", Passed);
        Do("wait 0.1", "click AgainButton", "wait 0.1");
        Assert.Equal("Game_Novice", Scene);
        Assert.True(Showing("EvaluatePanel"));
        Assert.Equal("false", PlayerPrefs.GetString("isAgainNovice"));
    }
}
