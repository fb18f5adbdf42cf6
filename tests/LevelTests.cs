/*
 * Drives a game session through finishing stage levels and through endless-mode deaths, checking
 * which screens follow and what the player keeps. Each test seeds a player string, launches,
 * issues tap and wait commands, and then reads several sources: `game.Screen`, the `User.Mange`,
 * `ArenaManage.Manage` and `TerraceMaterialManage.Manage` singletons, and the text `game.Post()`
 * returns. `finishLevel` is the shared step that plays a stage to its end; it needs a launched
 * session.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Seed entries are name#value pairs, each ending in a comma, so these constants can be joined
    /// by plain concatenation.
    /// </summary>
    private const string Played = GameSession.Played + "user._refreshRecordForEveryDay#1000,";

    private static void finishLevel(GameSession game)
    {
        // Starts a stage run from the hall, then drops the ball all the way to the arena's
        // `ToPoint`; reaching the end must leave the game in `Stop` before any post-level screen
        // is tapped.
        game.Run("tap StageBtn", "wait 2");
        GameSession.FallThrough(ArenaManage.Manage.ToPoint);
        Assert.Equal(GameState.Stop, GameSession.State);
    }

    [Fact]
    public void FinishingALevelWithADropUnlocksItsSkinThenStartsTheNextLevel()
    {
        using (GameSession game = new GameSession())
        {
            // The seed puts the player on arena level 2, so the promotion screen shows 2 and the
            // next level played is 3.
            game.SeedPlayer(GameSession.Bests + Played + "user._arenaLevel#2,");
            game.Launch();
            finishLevel(game);
            Assert.Contains("PromotedUI/Level: 2", game.Screen);
            game.Run("tap Continue");
            Assert.Contains("SkinUnlockUI/Describe: New skin unlocked: Fire Ball!", game.Screen);
            // The new skin 3005 is appended after the starter skin 3001, and the posted skins list
            // keeps that order.
            Assert.Contains(3005, User.Mange.UserSkinArray);
            Assert.Contains("user.skins#3001 3005,", game.Post());
            game.Run("tap OK", "wait 2");
            Assert.Contains("Ad: interstitial", game.Log.ToString());
            Assert.Equal(GameState.InGame, GameSession.State);
            Assert.Equal(3, User.Mange.ArenaLevel);
            Assert.Contains("Level/LevelText: 3", game.Screen);
            // Level 3 is expected to start with a `fraction` of 15 and to recolour the obstacle
            // material. The colour channels are floats, so they are compared to three decimals;
            // for example, 0xA0/255 is about 0.627.
            Assert.Equal(15, ArenaManage.Manage.fraction);
            Color obstacle = TerraceMaterialManage.Manage.getMaterial(TerraceMaterialType.Obstacle).GetColor("_Color");
            Assert.Equal(0xA0 / 255f, obstacle.r, 3);
            Assert.Equal(0xE0 / 255f, obstacle.b, 3);
        }
    }

    [Fact]
    public void FinishingALevelWithoutADropSpinsTheWheelThenStartsTheNextLevel()
    {
        using (GameSession game = new GameSession())
        {
            // With no arena level seeded, finishing this level leads to the prize wheel instead of
            // a skin unlock.
            game.SeedPlayer(GameSession.Bests + Played);
            game.Launch();
            finishLevel(game);
            game.Run("tap Continue");
            Assert.Contains("Turntable/Wheel/Prize6: 100", game.Screen);
            game.Run("tap Spin", "wait 4");
            string result = GameSession.TextAt("MainCanvas/Window/Turntable/Result");
            Assert.Contains(result, new[] { "+10", "+20", "+30", "+50", "+80", "+100" });
            // The seeded player holds 150 gems, so a "+30" result must leave 180; `int.Parse`
            // accepts the leading plus sign.
            Assert.Equal(150 + int.Parse(result), User.Mange.Gem);
            Assert.Equal(User.Mange.Gem + "", GameSession.TextAt("MainCanvas/GemManage/Gem/Text"));
            game.Run("tap Close", "wait 2");
            Assert.Contains("Ad: interstitial", game.Log.ToString());
            Assert.Equal(GameState.InGame, GameSession.State);
            // Closing the wheel still advances the run to the next level, here ending on level 2.
            Assert.Equal(2, User.Mange.ArenaLevel);
        }
    }

    [Fact]
    public void EndlessGameOverShowsTheWheelFirstOnlyWhenItsRulesSaySo()
    {
        using (GameSession game = new GameSession())
        {
            game.SeedPlayer(GameSession.Bests + "user._dailyBonusId#8,user._taskId#8,");
            game.Launch();
            game.Run("tap EndlessBtn", "wait 2");
            // The score is written after each death and before "NoThanks", so the game-over screen
            // decides using this value.
            foreach (int score in new[] { 50, 40, 60, 70, 1500 })
            {
                GameSession.Die();
                GameManage.Interface.PlayScore = score;
                game.Run("tap NoThanks");
                // The expected rule is a table: the wheel shows first for 50, 60 and 1500, and the
                // results show directly for 40 and 70.
                bool wheel = score != 40 && score != 70;
                Assert.Equal(wheel, game.Screen.Contains("Turntable"));
                Assert.Equal(!wheel, game.Screen.Contains("ClearingUI/Score: " + score));
                if (wheel)
                {
                    game.Run("tap Close");
                    Assert.Contains("ClearingUI/Score: " + score, game.Screen);
                }
                // Each loop pass restarts, so the next death happens in a fresh endless run.
                game.Run("tap Restart", "wait 2");
            }
        }
    }
}
