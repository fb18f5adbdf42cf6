/*
 * Checks two things through a GameSession. The first is the three reminder notifications set when
 * the game loses focus or quits, read from log lines that begin with "Notification ". The second
 * is the language a first install takes from the LC_ALL locale, against the one later chosen in
 * settings.
 */
using System;
using System.Globalization;
using System.Linq;
using I2.Loc;
using Xunit;

public class DeviceTests
{
    private static string[] reminders(GameSession game)
    {
        return game.Log.ToString().Split('\n').Where(line => line.StartsWith("Notification ")).ToArray();
    }

    [Fact]
    public void LeavingTheAppSetsThreeRemindersOnceEachTime()
    {
        using (GameSession game = new GameSession())
        {
            game.SeedPlayer(GameSession.Bests + "user._dailyBonusId#8,");
            game.Launch();
            Assert.Empty(reminders(game));
            game.Run("focus off");
            string[] set = reminders(game);
            Assert.Equal(3, set.Length);
            int[] hours = { 24, 48, 168 };
            for (int i = 0; i < 3; i++)
            {
                // "Notification " is 13 characters long, so the 19-character timestamp in
                // yyyy-MM-dd HH:mm:ss form starts right after it.
                DateTime at = DateTime.ParseExact(set[i].Substring(13, 19), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                // The reminders are set just before this check, so each lies a little under its
                // full offset from now, for example 23.99 hours for the 24-hour one.
                Assert.InRange((at - DateTime.Now).TotalHours, hours[i] - 0.1, hours[i]);
                Assert.EndsWith(": The ball is waiting for you - come back and play!", set[i]);
            }
            // A second loss of focus with no return in between sets no more reminders.
            game.Run("focus off");
            Assert.Equal(3, reminders(game).Length);
            game.Run("focus on", "focus off");
            Assert.Equal(6, reminders(game).Length);
            game.Run("focus on");
            game.Quit();
            Assert.Equal(9, reminders(game).Length);
        }
    }

    [Fact]
    public void AFirstInstallFollowsTheDeviceLanguageAndLaterLaunchesKeepTheChoice()
    {
        using (GameSession game = new GameSession())
        {
            Environment.SetEnvironmentVariable("LC_ALL", "fr_FR.UTF-8");
            game.Launch();
            Assert.Equal("FR", LocalizationManager.CurrentLanguage);
            game.Run("wait 1");
            GameSession.Die();
            game.Run("tap NoThanks");
            Assert.Contains("TaskAwardUI/Describe: Joue 1 partie", game.Screen);
            game.Run("tap Get", "tap ClearingUI/Seting", "wait 1", "tap SetingUI/Language", "tap Content/EN", "tap OK");
            game.Launch();
            Assert.Equal("EN", LocalizationManager.CurrentLanguage);
        }
    }
}
