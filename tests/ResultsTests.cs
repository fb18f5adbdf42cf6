/*
 * Reaches the stage results screen and checks its online gifts, gem count-up, challenge award,
 * no-ads purchase and share button. `results` leads each test to that screen. `gemsAfterCount`
 * waits out the animated gem count and confirms that the shown total matches the stored one.
 */
using System;
using UnityEngine;
using Xunit;

public class ResultsTests
{
    /// <summary>
    /// Starts a stage, dies at once and declines the revive, which leaves the results screen open.
    /// </summary>
    private static void results(GameSession game)
    {
        game.Run("tap StageBtn", "wait 2");
        GameSession.Die();
        game.Run("tap NoThanks", "wait 1");
    }

    /// <summary>
    /// Runs the engine for 3 seconds so the displayed gem count can finish moving, then returns the
    /// stored total for before-and-after comparisons.
    /// </summary>
    private static int gemsAfterCount()
    {
        Engine.RunSeconds(3);
        Assert.Equal(User.Mange.Gem + "", GameSession.TextAt("MainCanvas/GemManage/Gem/Text"));
        return User.Mange.Gem;
    }

    [Fact]
    public void OnlineGiftsCountDownAndCreditWhatTheyShowUpToTheLast()
    {
        using (GameSession game = new GameSession())
        {
            game.SeedPlayer(GameSession.Bests + GameSession.Played);
            game.Launch();
            // Gift 4 is set to come due 10 seconds from now, so the results open with under ten
            // seconds shown.
            User.Mange.PackageId = 4;
            User.Mange.PackageTime = DateTime.Now.AddSeconds(10).ToString();
            results(game);
            Assert.Contains("ClearingUI/Gift/Time: 00:00:0", game.Screen);
            for (int gift = 4; gift <= 5; gift++)
            {
                // Gift 4 needs the remaining 10 seconds, while gift 5 needs a further 121 seconds.
                game.Run("wait " + (gift == 4 ? 10 : 121));
                int before = gemsAfterCount();
                string shown = GameSession.TextAt("MainCanvas/Window/ClearingUI/Gift/Ready/Gem");
                Assert.Contains("ClearingUI/Gift/Ready/Gem: " + shown, game.Screen);
                game.Run("tap Gift/Icon");
                // Each gift credits exactly the amount its label showed.
                Assert.Equal(before + int.Parse(shown), gemsAfterCount());
            }
            // After the last gift the gift widget disappears and the posted package id has moved
            // on to 6.
            Assert.DoesNotContain("Gift", game.Screen);
            Assert.Contains("user._packageId#6,", game.Post());
        }
    }

    [Fact]
    public void BuyingBeforeTheGiftCoinsArriveLeavesTheCountAtTheStoredGems()
    {
        using (GameSession game = new GameSession())
        {
            game.SeedPlayer(GameSession.Bests + GameSession.Played);
            game.Launch();
            results(game);
            int before = User.Mange.Gem;
            // `Run` returns an empty string only if every tap found its target. Buying in the
            // store right after tapping the gift must still end with the shown count equal to the
            // stored gems, which stay above zero and below the starting total.
            Assert.Equal("", game.Run("tap Gift/Icon", "tap ClearingUI/Skin", "wait 0.5", "tap Group1"));
            Assert.InRange(gemsAfterCount(), 1, before - 1);
        }
    }

    [Fact]
    public void AMetChallengeOpensItsAwardAndTheResultsShowTheNextOne()
    {
        using (GameSession game = new GameSession())
        {
            // Leaving out `Played` and seeding these daily values makes the first finished game
            // meet the "Play 1 game" challenge.
            game.SeedPlayer(GameSession.Bests + "user._dailyBonusId#8,user._firstDieForEveryDay#1000,");
            game.Launch();
            results(game);
            Assert.Contains("TaskAwardUI/Describe: Play 1 game", game.Screen);
            Assert.Contains("TaskAwardUI/Award: +10", game.Screen);
            // The award screen replaces the results until it is collected.
            Assert.DoesNotContain("ClearingUI", game.Screen);
            int before = User.Mange.Gem;
            game.Run("tap Get");
            // Collecting adds the 10-gem award; the results then show the next challenge with no
            // progress, and 2 of 7 overall.
            Assert.Equal(before + 10, gemsAfterCount());
            Assert.Contains("ClearingUI/Task/Describe: Drop through 3 floors at once", game.Screen);
            Assert.Contains("ClearingUI/Task/Value: 0/3", game.Screen);
            Assert.Contains("ClearingUI/Task/Total: 2/7", game.Screen);
        }
    }

    [Fact]
    public void NoAdsIsBoughtOnlyWhenBillingAnswersPaidAndIsKept()
    {
        using (GameSession game = new GameSession())
        {
            game.SeedPlayer(GameSession.Bests + GameSession.Played);
            game.Launch();
            results(game);
            game.Run("tap NoAds");
            // While billing does not answer paid, the tap buys nothing and the button stays.
            Assert.False(GameManage.Interface.isNoAds);
            Assert.True(GameObject.Find("MainCanvas/Window/ClearingUI/NoAds") != null);
            ZALNERIO.IAPCtrl.AnswerPaidForTest(true);
            game.Run("tap NoAds");
            Assert.True(GameObject.Find("MainCanvas/Window/ClearingUI/NoAds") == null);
            // Relaunching checks that the no-ads state outlives the session.
            game.Launch();
            Assert.True(GameManage.Interface.isNoAds);
        }
    }

    [Fact]
    public void ShareReturnsToTheHall()
    {
        using (GameSession game = new GameSession())
        {
            game.SeedPlayer(GameSession.Bests + GameSession.Played);
            game.Launch();
            results(game);
            game.Run("tap Share", "wait 1");
            Assert.Equal(GameState.InHall, GameSession.State);
            Assert.Contains("HallUI/StageBest: ", game.Screen);
        }
    }
}
