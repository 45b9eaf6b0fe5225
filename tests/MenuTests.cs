/*
 * Checks the GameMenu scene: its song plays, the settings panel changes latency, vibration and
 * button layout in PlayerPrefs and SettingConfig, and the menu toggle shows its image only while
 * on.
 */
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void TheMenuPlaysTheMenuSong()
    {
        Start("GameMenu");
        Do("wait 1");
        Assert.True(Obj("MusicSynthController").GetComponent<MusicSynthController>().GetMusicPlaying());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheSettingsPanelSetsLatencyVibrationAndTheButtonLayout()
    {
        Start("GameMenu");
        Do("click SettingButton", "wait 0.1");
        string Delay() => Obj("CurrentDelay").GetComponent<UnityEngine.UI.Text>().text;
        // Latency starts at 20ms. With the slider at its midpoint it reads 150ms and is stored in
        // seconds, as 0.15, under TimeDelay.
        Assert.Equal("20ms", Delay());
        Do("slider DelaySlider 0.5");
        Assert.Equal("150ms", Delay());
        Assert.Equal(0.15f, PlayerPrefs.GetFloat("TimeDelay"), 3);
        bool IsOn(string toggle) => Obj(toggle).GetComponent<UnityEngine.UI.Toggle>().isOn;
        Do("toggle ToggleOff");
        Assert.False(SettingConfig.IsVibrate());
        Assert.False(IsOn("ToggleOn"));
        Assert.True(IsOn("ToggleOff"));
        // The two vibration toggles act as a pair, so toggling the one already on keeps it on.
        Do("toggle ToggleOff");
        Assert.True(IsOn("ToggleOff"));
        Do("toggle ToggleOn");
        Assert.True(SettingConfig.IsVibrate());
        Assert.True(IsOn("ToggleOn"));
        Assert.False(IsOn("ToggleOff"));
        // Swapping the layout clears IsBandA and moves ImageA to x 200.
        Do("click ChangeABButton");
        Assert.False(SettingConfig.IsBandA());
        Assert.Equal(200, Obj("ImageA").GetComponent<RectTransform>().anchoredPosition.x);
        Do("click CloseButton");
        Assert.False(Showing("SettingPanel"));
    }

    [Fact]
    public void TheMenuToggleShowsItsImageOnlyWhileOn()
    {
        Start("GameMenu");
        Do("wait 0.1", "toggle MenuToggle");
        Assert.True(Showing("MenuImage"));
        Do("toggle MenuToggle");
        Assert.False(Showing("MenuImage"));
    }
}
