/*
 * Reads and writes two on/off settings as ints in PlayerPrefs, 1 for true and 0 for false.
 */
using UnityEngine;

/// <summary>
/// 游戏设置, 保存在 PlayerPrefs
/// </summary>
public static class SettingConfig
{
    const string AB_KEY = "IsBandA";
    const string VIBRATE_KEY = "IsVibrate";

    /// <summary>
    /// A键出拳和长按, B键踢腿. 默认为true
    /// </summary>
    public static bool IsBandA()
    {
        // A missing key counts as true, so the setting is on until first saved; any stored value
        // other than 1 reads as false.
        return !PlayerPrefs.HasKey(AB_KEY) || PlayerPrefs.GetInt(AB_KEY) == 1;
    }

    public static void SetABKey(bool isBandA)
    {
        PlayerPrefs.SetInt(AB_KEY, isBandA ? 1 : 0);
    }

    /// <summary>
    /// 是否震动. 默认为true
    /// </summary>
    public static bool IsVibrate()
    {
        return !PlayerPrefs.HasKey(VIBRATE_KEY) || PlayerPrefs.GetInt(VIBRATE_KEY) == 1;
    }

    public static void SetVibrate(bool isVibrate)
    {
        PlayerPrefs.SetInt(VIBRATE_KEY, isVibrate ? 1 : 0);
    }
}
