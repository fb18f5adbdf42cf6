using UnityEngine;

/// <summary>
/// 统计上报，每次调用通过 SDK 上报一条事件
/// </summary>
public class GA_Ctrl
{
    private static void postEvent(string category, string action, object label)
    {
        NativeConnect.Connect.PostEvent(category, action, label + string.Empty);
    }

    public static void OpenGame() { postEvent("Game", "OpenGame", 1); }
    public static void EnterGame() { postEvent("Game", "EnterGame", 1); }
    public static void PlayFirstHomeScreen(float seconds) { postEvent("Game", "PlayFirstHomeScreen", Mathf.CeilToInt(seconds)); }
    public static void FirstGamePlayNumber(int seconds) { postEvent("Game", "FirstGamePlayNumber", seconds); }
    public static void EndlessLevelPlayTimeORHitScore(int seconds, int score) { postEvent("Game", "PlayTimeAndScore", seconds + ":" + score); }
    public static void Level(int level, bool isPass) { postEvent("Level", isPass ? "Pass" : "Fail", level); }
    public static void PlayerCount(string mode, int count) { postEvent("Mode", mode, count); }
    public static void click_Mode(string mode) { postEvent("Click", "Mode", mode); }
    public static void click_Set() { postEvent("Click", "Set", 1); }
    public static void click_Skin() { postEvent("Click", "Skin", 1); }
    public static void click_Signin(bool isGet) { postEvent("Click", "Signin", isGet); }
    public static void click_rankshare(bool isBreakARecord) { postEvent("Click", "RankShare", isBreakARecord); }
    public static void click_Challenge(string taskId, bool isAccomplish) { postEvent("Click", "Challenge", taskId + ":" + isAccomplish); }
    public static void JieSuan_GiftClick() { postEvent("JieSuan", "GiftClick", 1); }
    public static void JieSuan_GoHomeClick() { postEvent("JieSuan", "GoHomeClick", 1); }
    public static void JieSuan_RestarClick() { postEvent("JieSuan", "RestarClick", 1); }
    public static void JieSuan_VideoLoaded(bool isLoaded) { postEvent("JieSuan", "VideoLoaded", isLoaded); }
    public static void Gift_VideoLoaded(bool isLoaded) { postEvent("Gift", "VideoLoaded", isLoaded); }
    public static void Gift_VideoWatchClick() { postEvent("Gift", "VideoWatchClick", 1); }
}
