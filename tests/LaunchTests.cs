/*
 * Launch tests, each on a fresh GameSession. A player is usually seeded on the server with
 * SeedPlayer before Launch. The outcome is read from the console log, from the Screen dump or
 * TextAt for the scene, and from Post without content for what the server now stores. A relaunch
 * in the same session checks what a restart restores.
 */
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void SavedPlayerLaunchesIntoTheHallWithTheDueBonusOpen()
    {
        using (GameSession game = new GameSession())
        {
            game.SeedPlayer();
            game.Launch();
            Assert.Contains("SDK reportRoleInfo: player-0001", game.Log.ToString());
            Assert.Equal("EN", LocalizationManager.CurrentLanguage);
            Assert.Equal("120", GameSession.TextAt("MainCanvas/Hall/HallUI/StageBest"));
            Assert.Equal("340", GameSession.TextAt("MainCanvas/Hall/HallUI/EndlessBest"));
            Assert.Contains("MainCanvas/GemManage/Gem/Text: 150", game.Screen);
            Assert.Contains("MainCanvas/Window/DailyBonusUI/Items/Item1/Award: 20", game.Screen);
        }
    }

    [Fact]
    public void ClaimingTheDailyBonusCountsTheGemsUpAndStartsTheNextCountdown()
    {
        using (GameSession game = new GameSession())
        {
            game.SeedPlayer();
            game.Launch();
            Assert.Equal("", game.Run("tap Item1/Receive"));
            List<int> shown = new List<int>();
            // Samples the shown gem count each frame for 180 frames. It must climb from 150 by
            // Item1's 20 to 170, pass at least one value in between, and never fall.
            for (int i = 0; i < 180; i++)
            {
                Engine.RunFrames(1);
                shown.Add(int.Parse(GameSession.TextAt("MainCanvas/GemManage/Gem/Text")));
            }
            Assert.Equal(170, shown.Last());
            Assert.Contains(shown, n => n > 150 && n < 170);
            Assert.Equal(shown.OrderBy(n => n), shown);
            Assert.DoesNotContain("DailyBonusUI", game.Screen);
            Assert.Contains("HallUI/StageBest: 120", game.Screen);
            // The next bonus is under a minute away; after wait 60 the second item, worth 30, is
            // shown.
            Assert.StartsWith("00:00:5", GameSession.TextAt("MainCanvas/Window/DailyBonusUI/RemainingTime"));
            Assert.Contains("user._gem#170,", game.Post());
            Assert.Contains("user._dailyBonusId#2,", game.Post());
            game.Run("wait 60");
            Assert.Contains("DailyBonusUI/Items/Item2/Award: 30", game.Screen);

            game.Launch();
            Assert.Contains("MainCanvas/GemManage/Gem/Text: 170", game.Screen);
            Assert.DoesNotContain("DailyBonusUI", game.Screen);
        }
    }

    [Fact]
    public void EverySaveReachesTheServerInOrderAndARelaunchRestoresThePlayer()
    {
        using (GameSession game = new GameSession())
        {
            game.SeedPlayer(GameSession.Bests + "user._dailyBonusId#8,");
            game.Launch();
            // Twenty saves in a row; the server ends with 20 only if the save from the last call
            // arrives last.
            for (int gem = 1; gem <= 20; gem++)
            {
                User.Mange.changeGem(gem);
            }
            Engine.RunFrames(1);
            // Post's request is queued behind every earlier one, so it reads the server after all
            // twenty saves.
            Assert.Contains("user._gem#20,", game.Post());

            game.Launch();
            Assert.Contains("MainCanvas/GemManage/Gem/Text: 20", game.Screen);
            Assert.Contains("HallUI/StageBest: 120", game.Screen);
        }
    }

    [Fact]
    public void AnalyticsAndAdsGoToTheirStandIns()
    {
        using (GameSession game = new GameSession())
        {
            game.Launch();
            string log = game.Log.ToString();
            Assert.Contains("SDK postEvent: Game#OpenGame#1", log);
            Assert.Contains("SDK postEvent: Game#EnterGame#1", log);

            game.SeedPlayer(GameSession.Bests + "user._dailyBonusId#8,");
            // Launch points console output at Log, so a new writer here makes the banner count
            // cover only the second launch.
            game.Log = new System.IO.StringWriter();
            game.Launch();
            Assert.Single(game.Log.ToString().Split('\n'), line => line == "Ad: banner");
        }
    }

    [Fact]
    public void ALaunchWhileTheServerIsDownLoadsThePlayerOnceItAnswers()
    {
        using (GameSession game = new GameSession())
        {
            game.SeedPlayer();
            // Sends the game's requests to port 1 instead of the session's server. The player
            // stays unloaded for 3 seconds and loads within 2 once the proxy is set back.
            System.Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1");
            game.Launch();
            game.Run("wait 3");
            Assert.DoesNotContain("SDK reportRoleInfo", game.Log.ToString());
            System.Environment.SetEnvironmentVariable("http_proxy", game.proxy);
            game.Run("wait 2");
            Assert.Contains("SDK reportRoleInfo: player-0001", game.Log.ToString());
            Assert.Equal("120", GameSession.TextAt("MainCanvas/Hall/HallUI/StageBest"));
        }
    }

    public class Record
    {
        public string note;
        /// <summary>
        /// 5000000000 lies beyond the int range, which ends at 2147483647, and 1.5 has a fraction,
        /// so both values test that their own kinds survive the round trip.
        /// </summary>
        public long total = 5000000000;
        public float rate = 1.5f;
    }

    [Fact]
    public void SavedFieldsOfEveryKindComeBack()
    {
        using (GameSession game = new GameSession())
        {
            game.Launch();
            PlayerPrefsExtend.Interface.Save("record", new Record());
            Record loaded = null;
            // The loaded record arrives through the callback, which the test gives three frames to
            // run.
            PlayerPrefsExtend.Interface.GetValue<Record>("record", record => loaded = record);
            Engine.RunFrames(3);
            Assert.Equal(5000000000, loaded.total);
            Assert.Equal(1.5f, loaded.rate);
        }
    }
}
