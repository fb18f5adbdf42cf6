/*
 * Plays stage and endless runs through a `GameSession`, checking first-launch guidance, drag
 * turning, scoring, fast-fall smashing, revive and record handling. The tests steer the ball with
 * the `GameSession` helpers `DragTurn`, `FallThrough`, `TurnTo`, `RunUntil` and `Die`. They then
 * compare the HUD text, the progress bar, the materials and the `User.Mange` values.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    [Fact]
    public void FirstLaunchDropsTheBallIntoStageModeWithTheGuidanceOnce()
    {
        using (GameSession game = new GameSession())
        {
            // An unseeded player skips the hall and lands straight in stage mode with the turning
            // hint.
            game.Launch();
            Assert.Equal(GameState.InGame, GameSession.State);
            Assert.Equal(ArenaType.StageMode, ArenaManage.Manage.CurrentArenaType);
            Assert.Contains("MainCanvas/HUD/Content/Guidance: Drag to turn the tower", game.Screen);

            // A second launch of the same session opens the hall instead, and a stage started from
            // there shows no guidance.
            game.Launch();
            Assert.Equal(GameState.InHall, GameSession.State);
            game.Run("tap Item1/Receive", "wait 3", "tap StageBtn", "wait 2");
            Assert.Equal(GameState.InGame, GameSession.State);
            Assert.DoesNotContain("Guidance", game.Screen);
        }
    }

    [Fact]
    public void StageRunScoresPassedFloorsAndAFastFallEarnsGemsAndSmashes()
    {
        using (GameSession game = new GameSession())
        {
            game.SeedPlayer(GameSession.Bests + GameSession.Played);
            game.Launch();
            game.Run("tap StageBtn", "wait 2");
            Assert.Equal(GameState.InGame, GameSession.State);
            Image bar = GameObject.Find("MainCanvas/HUD/Content/Main/Bar").GetComponent<Image>();
            Assert.Equal(0f, bar.fillAmount);
            Transform tower = ArenaManage.Manage.AllBuilding;
            // One drag at the starting sensitivity turns the tower between 15 and 30. Raising
            // `Operate` to 10, double the 5 the settings screen shows by default, must roughly
            // double the turn, so turning scales in proportion to `Operate`.
            float slow = GameSession.DragTurn(game, 1);
            Assert.InRange(slow, 15f, 30f);
            User.Mange.Operate = 10;
            Assert.InRange(GameSession.DragTurn(game, 1), 1.9f * slow, 2.1f * slow);

            // Passing one floor scores 10 and fills a tenth of the stage bar.
            GameSession.FallThrough(1);
            Assert.Contains("Main/Score: 10", game.Screen);
            Assert.Equal(0.1f, bar.fillAmount, 3);
            // Facing a safe terrace lets the ball land without dying; the half-second wait lets
            // that landing settle.
            GameSession.TurnTo(t => t != null && t.terraceType == TerraceType.Security);
            game.Run("wait 0.5");

            // The building under the three-floor drop is recorded so its terraces can be checked
            // after the ball crosses it.
            GameSession.FallThrough(3);
            Building next = ArenaManage.Manage.CurrentBuilding;
            // Turning deliberately onto an obstacle shows that a fast fall smashes through it:
            // play stays `InGame`, the score rises from 10 to 110, and every terrace of that
            // building gets the smashed material.
            GameSession.TurnTo(t => t != null && t.terraceType == TerraceType.Obstacle);
            GameSession.RunUntil(() => ArenaManage.Manage.CurrentTier == 5);
            Assert.Equal(GameState.InGame, GameSession.State);
            Assert.Contains("Main/Score: 110", game.Screen);
            Material smashed = TerraceMaterialManage.Manage.getMaterial(TerraceMaterialType.Smashed);
            foreach (Transform terrace in next.transform)
            {
                Assert.Equal(smashed, terrace.GetComponent<MeshRenderer>().material);
            }

            // After declining the revive, the results grant 3 gems, taking the seeded 150 to 153.
            GameSession.Die();
            game.Run("tap NoThanks");
            Assert.Contains("ClearingUI/Gems: +3", game.Screen);
            Assert.Equal(153, User.Mange.Gem);
        }
    }

    [Fact]
    public void EndlessRunFillsEnergyAndKeepsTheBestAcrossARestart()
    {
        using (GameSession game = new GameSession())
        {
            game.SeedPlayer(GameSession.Bests + GameSession.Played + "user._refreshRecordForEveryDay#1000,");
            game.Launch();
            game.Run("tap EndlessBtn", "wait 2");
            GameSession.FallThrough(1);
            // In endless mode one floor fills only 1/30 of the bar, about 0.033.
            Assert.Equal(1 / 30f, GameObject.Find("MainCanvas/HUD/Content/Main/Bar").GetComponent<Image>().fillAmount, 3);
            Assert.Contains("Main/Score: 10", game.Screen);
            GameSession.Die();
            game.Run("tap NoThanks");
            // The seeded endless best of 340 is not beaten by a score of 10, so no record mark
            // shows and the stored best stays 340 after a restart.
            Assert.Contains("ClearingUI/MaxScore/Best: 340", game.Screen);
            Assert.DoesNotContain("NEW RECORD", game.Screen);
            game.Run("tap Restart", "wait 2");
            Assert.Equal(GameState.InGame, GameSession.State);
            Assert.Equal(ArenaType.EndlessMode, ArenaManage.Manage.CurrentArenaType);
            Assert.Equal(340, User.Mange.EndlessScore);
        }
    }

    [Fact]
    public void DeathOffersOneReviveAboveTheNextFloor()
    {
        using (GameSession game = new GameSession())
        {
            game.SeedPlayer(GameSession.Bests + GameSession.Played);
            game.Launch();
            game.Run("tap StageBtn", "wait 2");
            GameSession.Die();
            // The building that killed the ball is captured before continuing, so the revive can
            // be shown to move past it.
            Building killer = ArenaManage.Manage.CurrentBuilding;
            Assert.Contains("RiseAgainUI/Progress: ", game.Screen);
            int score = GameManage.Interface.PlayScore;
            game.Run("tap Continue");
            Assert.Equal(GameState.InGame, GameSession.State);
            Assert.Equal(score, GameManage.Interface.PlayScore);
            Assert.NotEqual(killer, ArenaManage.Manage.CurrentBuilding);
            // The revived ball sits 1.5 units above the new current building, compared to one
            // decimal.
            Assert.Equal(ArenaManage.Manage.CurrentBuilding.transform.position.y + 1.5f, GameObject.Find("Ball").transform.position.y, 1);
            // A second death in the same run goes straight to the results, so only one revive is
            // offered.
            GameSession.Die();
            Assert.DoesNotContain("RiseAgainUI", game.Screen);
            Assert.Contains("ClearingUI/Score: ", game.Screen);
        }
    }

    [Fact]
    public void ResultsMarkANewRecordAndHomeShowsItInTheHall()
    {
        using (GameSession game = new GameSession())
        {
            // Without the `Bests` seed there is no earlier record, so any score counts as a new
            // one.
            game.SeedPlayer(GameSession.Played);
            game.Launch();
            game.Run("tap StageBtn", "wait 2");
            GameSession.FallThrough(1);
            GameSession.Die();
            game.Run("tap NoThanks");
            int best = User.Mange.StageMaxScore;
            Assert.True(best >= 10);
            Assert.Contains("ClearingUI/Score: " + best, game.Screen);
            Assert.Contains("ClearingUI/NewRecord/Mark: NEW RECORD", game.Screen);
            // The previous-best line is hidden while the new-record mark is shown.
            Assert.DoesNotContain("MaxScore", game.Screen);
            game.Run("tap Home", "wait 1");
            Assert.Equal(GameState.InHall, GameSession.State);
            Assert.Contains("HallUI/StageBest: " + best, game.Screen);
        }
    }
}
