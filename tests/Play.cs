using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the host's scenes as a player would: typed commands, and a player's eye on the
/// objects in the air.</summary>
public static class Play
{
    static bool registered;
    static StringWriter console;
    static string heldButton;
    static NoteControllerBase heldNote;

    /// <summary>A fresh start of the program on a scene, PlayerPrefs as set by prepare.</summary>
    public static void Start(string scene, Action prepare = null, bool android = false)
    {
        if (!registered) { Scenes.Register(); registered = true; }
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        prepare?.Invoke();
        if (android) Application.platform = RuntimePlatform.Android;
        console = new StringWriter();
        Console.SetOut(console);
        heldNote = null;
        Watch = null;
        SceneManager.LoadScene(scene);
    }

    /// <summary>Everything printed since the last call.</summary>
    public static string Printed()
    {
        string text = console.ToString();
        console.GetStringBuilder().Clear();
        return text;
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands) Assert.Equal("ok", Program.Execute(command));
    }

    public static GameObject Obj(string name) { return Program.Find(name); }
    public static bool Showing(string name) { return Obj(name) != null; }
    public static string SpriteOf(string name) { return Obj(name).GetComponent<Image>().sprite.name; }
    public static GameController Controller { get { return GameObject.FindWithTag("GameController")?.GetComponent<GameController>(); } }
    public static float Now { get { return Controller.getCurrentPlayTime(); } }
    public static NoteControllerBase NextNote { get { return Controller.noteList.FirstOrDefault(); } }

    /// <summary>The number the digit images under a name prefix show, left to right.</summary>
    public static int Number(string prefix)
    {
        return int.Parse(string.Concat(Engine.Objects.Where(o => System.Text.RegularExpressions.Regex.IsMatch(o.name, "^" + prefix + "[0-9]+$") && o.activeInHierarchy && o.GetComponent<Image>() != null)
            .Select(o => o.GetComponent<Image>().sprite.name)));
    }

    /// <summary>Half hearts shown red.</summary>
    public static int Life { get { return Engine.Objects.Count(o => o.activeInHierarchy && o.GetComponent<Image>()?.sprite?.name.Contains("red") == true); } }

    /// <summary>Looks at the scene after each frame that WaitFor runs.</summary>
    public static Action Watch;

    /// <summary>Frames until the condition holds; fails after the given seconds.</summary>
    public static void WaitFor(Func<bool> condition, float seconds = 30, bool autoplay = false)
    {
        float end = Time.realtimeSinceStartup + seconds;
        while (!condition())
        {
            Assert.True(Time.realtimeSinceStartup < end, "timed out");
            Engine.Step();
            Watch?.Invoke();
            if (autoplay) Autoplay();
        }
    }

    /// <summary>Runs frames, pressing on each object's beat as a sharp-eyed player would: A for a
    /// single object, a hold of B for skill 5 and of A for skill 6, let go on the release beat.</summary>
    public static void AutoPlay(float seconds) { float end = Time.realtimeSinceStartup + seconds; WaitFor(() => Time.realtimeSinceStartup >= end, seconds + 1, true); }

    static void Autoplay()
    {
        var game = Controller;
        if (game == null || !game.GetMusicPlaying()) return;
        if (heldNote != null)
        {
            if (Now >= heldNote.accurateBtnReleasedTime - 0.005f) { Do("release " + heldButton); heldNote = null; }
            return;
        }
        var note = NextNote;
        if (note == null || Now < note.accurateBeatTime - 0.005f) return;
        heldButton = note.GOType == 5 ? "b" : "a";
        Do("press " + heldButton);
        if (note.GOType == 5 || note.GOType == 6) heldNote = note;
        else Do("release " + heldButton);
    }

    /// <summary>Plays a level to its end and taps through its result screen.</summary>
    public static void ClearLevel()
    {
        WaitFor(() => Obj("TapToContinue") != null, 40, true);
        WaitFor(() => Obj("FailurePanel").GetComponent<Button>() != null, 5);
        Engine.Run(0.5f);
        Do("click FailurePanel");
        WaitFor(() => Scene != "MainGame" || Controller.GetMusicPlaying(), 10);
    }

    public static string Scene { get { return Engine.SceneName; } }
}
