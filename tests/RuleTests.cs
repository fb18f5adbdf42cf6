/*
 * Checks that `checkLoginDay` treats a login time one minute before today's midnight as a new day:
 * it resets `PackageId` to 1 and sets `firstDieForEveryDay`. A second call on the same day leaves
 * a `PackageId` of 3 unchanged, which shows that the login time has moved to today.
 */
using System;
using Xunit;

public class RuleTests
{
    [Fact]
    public void ANewDayResetsTheDailyValuesOnceAndMovesTheLoginTime()
    {
        using (new GameSession())
        {
            User user = new User();
            user.loginTime = DateTime.Today.AddMinutes(-1).ToString();
            user.PackageId = 3;
            user.checkLoginDay();
            Assert.Equal(1, user.PackageId);
            Assert.True(user.firstDieForEveryDay);
            user.PackageId = 3;
            user.checkLoginDay();
            Assert.Equal(3, user.PackageId);
        }
    }
}
