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
        Assert.Equal("20ms", Delay());
        Do("slider DelaySlider 0.5");
        Assert.Equal("150ms", Delay());
        Assert.Equal(0.15f, PlayerPrefs.GetFloat("TimeDelay"), 3);
        Do("toggle ToggleOff");
        Assert.False(SettingConfig.IsVibrate());
        Do("toggle ToggleOn");
        Assert.True(SettingConfig.IsVibrate());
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
