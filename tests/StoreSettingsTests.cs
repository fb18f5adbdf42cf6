/*
 * Walks through the skin store and the settings screen from the hall and from the results screen.
 * Store tests check group prices, random skin purchases, skin use and sold-out groups. Settings
 * tests check sensitivity steps, language confirmation and persistence, and account switching with
 * the daily-bonus timer still ticking.
 */
using I2.Loc;
using UnityEngine;
using Xunit;

public class StoreSettingsTests
{
    private const string Played = GameSession.Bests + GameSession.Played;

    /// <summary>
    /// Unity's `GameObject.Find` only finds active objects, so this reports whether a path is
    /// currently on screen.
    /// </summary>
    private static bool shown(string path)
    {
        return GameObject.Find(path) != null;
    }

    [Fact]
    public void StoreSellsARandomMissingSkinOfAGroupAndUsesAnOwnedOne()
    {
        using (GameSession game = new GameSession())
        {
            game.SeedPlayer(Played);
            game.Launch();
            Assert.True(shown("MainCanvas/Hall/HallUI/SkinBtn/Plaint"));
            game.Run("tap SkinBtn", "wait 1");
            Assert.Contains("StoreUI/Groups/Group1/Price: 100", game.Screen);
            Assert.Contains("StoreUI/Groups/Group2/Price: 300", game.Screen);
            // Group 2 costs 300 and the player has 150, so the tap buys nothing; group 1 at 100
            // then leaves 50.
            game.Run("tap Group2");
            Assert.Equal(150, User.Mange.Gem);
            game.Run("tap Group1");
            Assert.Equal(50, User.Mange.Gem);
            // Index 0 holds the starter skin 3001, so the bought skin is the second entry and must
            // come from group 1's range.
            int skin = User.Mange.UserSkinArray[1];
            Assert.InRange(skin, 3002, 3004);
            Assert.Contains("user.skins#3001 " + skin + ",", game.Post());
            game.Run("tap Skin" + skin);
            Assert.Equal(skin, game.Host.ballManage.SkinId);
            Assert.Contains("user._useSkin#" + skin + ",", game.Post());
            Assert.True(shown("MainCanvas/Window/StoreUI/Skins/Skin" + skin + "/Use"));

            // Once all of group 1 is owned, that group's button disappears, and `Run` returns the
            // failed-tap message. Carriage returns are stripped so the comparison ignores the
            // platform's line endings.
            foreach (int other in new[] { 3002, 3003, 3004 })
            {
                User.Mange.addSkin(other);
            }
            User.Mange.changeGem(300);
            game.Run("tap Back", "wait 1", "tap SkinBtn", "wait 1");
            Assert.Equal("nothing to tap: Group1\n", game.Run("tap Group1").Replace("\r", ""));
            game.Run("tap Back", "wait 1");
            Assert.Contains("HallUI/StageBest: 120", game.Screen);
            Assert.True(shown("MainCanvas/Hall/HallUI/SkinBtn/Plaint"));
        }
    }

    [Fact]
    public void SettingsChangeSensitivityAndLanguageAndSwitchAccounts()
    {
        using (GameSession game = new GameSession())
        {
            game.SeedPlayer(Played);
            game.Launch();
            game.Run("tap SetingBtn", "wait 1");
            Assert.Contains("SetingUI/Operate: 5", game.Screen);
            // Two steps up and one down take the sensitivity from 5 to 6, and the new value is
            // posted.
            game.Run("tap Up", "tap Up", "tap Down");
            Assert.Contains("SetingUI/Operate: 6", game.Screen);
            Assert.Contains("user._Operate#6,", game.Post());

            // Cancelling the language dialog keeps English, confirming French localizes the title,
            // and switching away and back still ends on French.
            game.Run("tap SetingUI/Language", "tap Content/FR", "tap NO");
            Assert.Equal("EN", LocalizationManager.CurrentLanguage);
            game.Run("tap SetingUI/Language", "tap Content/FR", "tap OK");
            Assert.Contains("SetingUI/Title: Paramètres", game.Screen);
            game.Run("tap SetingUI/Language", "tap Content/EN", "tap OK", "tap SetingUI/Language", "tap Content/FR", "tap OK");
            Assert.Equal("FR", LocalizationManager.CurrentLanguage);
            game.Run("tap SetingUI/Back", "wait 1");
            Assert.Contains("HallUI/StageBest: 120", game.Screen);

            // A 60-second daily-bonus timer is set before relaunching, so the timer events can be
            // counted after the account switch.
            User.Mange.DailyBonusId = 2;
            User.Mange.setDailyBonusTime(60);
            game.Launch();
            Assert.Equal("FR", LocalizationManager.CurrentLanguage);
            game.Run("tap SetingBtn", "wait 1", "tap Account", "wait 1");
            Assert.Equal(GameState.InHall, GameSession.State);
            Assert.DoesNotContain("SetingUI", game.Screen);
            Assert.Contains("HallUI/StageBest: 120", game.Screen);
            int ticks = 0;
            EventManage.Manage.AddEventListener(EventKey.UpDateDailyBonusTime, o => ticks++);
            game.Run("wait 3");
            // In 3 seconds the timer event should fire about once per second, so 2 to 4 ticks are
            // accepted.
            Assert.InRange(ticks, 2, 4);
        }
    }

    [Fact]
    public void StoreAndSettingsReturnToTheResults()
    {
        using (GameSession game = new GameSession())
        {
            game.SeedPlayer(Played);
            game.Launch();
            game.Run("tap StageBtn", "wait 2");
            GameSession.Die();
            // The store and the settings opened from the results both return there, not to the
            // hall.
            game.Run("tap NoThanks", "tap ClearingUI/Skin", "wait 1");
            Assert.DoesNotContain("ClearingUI", game.Screen);
            game.Run("tap StoreUI/Back", "tap ClearingUI/Seting", "wait 1", "tap SetingUI/Back");
            Assert.Contains("ClearingUI/Score: ", game.Screen);
        }
    }
}
