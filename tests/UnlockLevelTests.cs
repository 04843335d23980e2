/*
 * Checks lock thresholds by raising stars and then coins in PlayerPrefs, and asserts each lock's
 * active state and saved pref before and after.
 */
using Xunit;

public class UnlockLevelTests : GameTest
{
    public UnlockLevelTests() : base("TotalStars=11", "TotalCoins=5") { }

    [Fact]
    public void StarsOrCoinsUnlockALevelOnlyOnceTheyReachItsRequirement()
    {
        City();
        Run("send Level2Lock ToUnlockwithStars", "send Level2Lock ToUnlockwithCoins", "wait 0.1");
        Assert.True(Active("Level2Lock"));
        Assert.Equal(0, Pref("Level2Lock"));
        // Stars go from the constructor's 11 to 12, which makes the next star unlock pass, while
        // Level3Lock, tried with coins, must stay locked.
        UnityEngine.PlayerPrefs.SetInt("TotalStars", 12);
        Run("send Level2Lock ToUnlockwithStars", "send Level3Lock ToUnlockwithCoins", "wait 0.1");
        Assert.False(Active("Level2Lock"));
        Assert.Equal(1, Pref("Level2Lock"));
        Assert.True(Active("Level3Lock"));
        // At 15 coins the coin unlock passes, saving the pref and activating the Level3 mission
        // entry.
        UnityEngine.PlayerPrefs.SetInt("TotalCoins", 15);
        Run("send Level3Lock ToUnlockwithCoins", "wait 0.1");
        Assert.Equal(1, Pref("Level3Lock"));
        Assert.True(Active("Missions/Level3"));
    }
}
