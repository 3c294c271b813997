/*
 * Exercises character select: stepping through the characters, the price check on Select, buying
 * with points, unlocking by rewarded video, and leaving the screen. Shop resets the points and
 * unlock prefs, restarts the host and clicks Play from the menu, so each case begins in the shop
 * with character 0. inappurchase.count holds the selected index.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ShopTests : Play
{
    /// <summary>
    /// Restarting the host after the prefs are set makes the menu and shop read the new values, and
    /// calling it again starts over within one test.
    /// </summary>
    void Shop(int points)
    {
        PlayerPrefs.SetInt("TotalScore", points);
        PlayerPrefs.SetInt("car1", 0);
        PlayerPrefs.SetInt("car2", 0);
        Host.Start();
        Run("click Play");
    }

    [Fact]
    public void NextAndBackStepThroughTheThreeCharactersWithinTheBounds()
    {
        Shop(0);
        // Back at index 0 stays at 0, and Next from 2 stays at 2, so the index is kept within the
        // three characters.
        Run("click Back");
        Assert.Equal(0, inappurchase.count);
        Run("click Next");
        Assert.Contains("shown: Character1\n", Screen);
        Run("click Next", "click Next");
        Assert.Equal(2, inappurchase.count);
        Assert.Contains("shown: Character2\n", Screen);
        Run("click Back", "click Back", "click Back");
        Assert.Equal(0, inappurchase.count);
        Assert.Contains("shown: Character0\n", Screen);
    }

    [Theory]
    [InlineData(1, 5000, "BuyWindow")]
    [InlineData(1, 4999, "NotEnoughWindow")]
    [InlineData(2, 10000, "BuyWindow")]
    [InlineData(2, 9999, "NotEnoughWindow")]
    public void ChoosingACharacterNeedsItsPrice(int character, int points, string window)
    {
        Shop(points);
        for (int i = 0; i < character; i++) Run("click Next");
        Run("click Select");
        Assert.Contains("window " + window, Screen);
        Assert.DoesNotContain("MainCanvas", Screen);
    }

    [Fact]
    public void TheFirstCharacterIsFreeAndOkClosesTheNotEnoughWindow()
    {
        Shop(0);
        Run("click Select");
        // Character 0 opens no window, and the canvas stays with an empty price.
        Assert.Contains("window MainCanvas: Score=\"0\" Price=\"\" [Next] [Back] [Select] [Play]\n", Screen);
        Run("click Next", "click Select", "click OK");
        Assert.DoesNotContain("NotEnoughWindow", Screen);
        Assert.Contains("window MainCanvas", Screen);
    }

    [Fact]
    public void BuyingTakesThePriceAndUnlocksTheCharacter()
    {
        Shop(12000);
        // 12000 minus the 10000 price leaves 2000 and sets car2 to 1; on the second pass, DontBuy
        // leaves the points and car1 as they were.
        Run("click Next", "click Next", "click Select", "click BuyCar");
        Assert.Equal(2000, PlayerPrefs.GetInt("TotalScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("car2"));
        Assert.Contains("Score=\"2000\"", Screen);
        Shop(5000);
        Run("click Next", "click Select", "click DontBuy");
        Assert.Equal(5000, PlayerPrefs.GetInt("TotalScore"));
        Assert.Equal(0, PlayerPrefs.GetInt("car1"));
        Assert.Contains("window MainCanvas", Screen);
        Assert.DoesNotContain("BuyWindow", Screen);
    }

    [Fact]
    public void AWatchedVideoUnlocksWithoutTakingPoints()
    {
        Shop(100);
        // 100 points is below the 5000 price, so the not-enough window offers the video; a
        // finished video sets car1 while the score stays at 100.
        Run("click Next", "click Select", "click WatchVideo");
        Assert.Contains("rewarded ad: rewardedVideo", Printed);
        Assert.Equal(1, PlayerPrefs.GetInt("car1"));
        Assert.Equal(100, PlayerPrefs.GetInt("TotalScore"));
        Assert.Contains("[Play]", Screen);
        Assert.DoesNotContain("NotEnoughWindow", Screen);
    }

    [Theory]
    [InlineData(ShowResult.Skipped)]
    [InlineData(ShowResult.Failed)]
    public void AVideoNotWatchedLocksTheCharacterAndShowsBuy(ShowResult result)
    {
        Shop(100);
        PlayerPrefs.SetInt("car1", 1);
        Run("click Next", "click Select");
        // The private ad callback is invoked by reflection with each unfinished result, after car1
        // was set to 1, to show that it locks the character again.
        typeof(inappurchase).GetMethod("AdCallbackHandler", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Find<inappurchase>(), new object[] { result });
        Assert.Equal(0, PlayerPrefs.GetInt("car1"));
        Assert.Contains("[Buy]", Screen);
        Assert.DoesNotContain("[Play]", Screen);
    }

    [Fact]
    public void PlayGoesToLevelSelectAndEscapeBackToTheMenu()
    {
        Shop(0);
        // Play in the shop requests its interstitial and opens level select; Escape from a fresh
        // shop returns to the main menu.
        Run("click Play");
        Assert.Contains("ad: INTERSTITIAL intervalselectlevel", Printed);
        Assert.StartsWith("scene Madlevel", Screen);
        Shop(0);
        Run("key Escape");
        Assert.StartsWith("scene MainMenu", Screen);
    }
}
