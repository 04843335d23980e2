/*
 * Tests the main-menu scene, each starting from a save with 5000 cash and 4 coins. They press menu
 * buttons by sending "Buttons" messages to MainMenu, then read panel visibility, PlayerPrefs and
 * the static selections. The store tests trace prices through the cash and coin totals, and a
 * "Rewarded" message tops coins up by two.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    public MainMenuTests() : base("TotalCash=5000", "TotalCoins=4") { }

    [Fact]
    public void StartPlaysMusicWithSoundOnAndComingBackFromTheCityStoreOpensPistols()
    {
        // With no saved setting, music and sound both start on.
        Assert.True(MainMenuScripting.Music && MainMenuScripting.Sound);
        Assert.True(Find("MainMenu").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("MusicOn", Find("MusicButton").GetComponent<Image>().sprite.name);
        Assert.False(Active("StorePanel"));
        City();
        // The city's Store button goes back to level 0 and opens the store on the pistols tab,
        // with IsStore cleared once it has been used.
        Run("send GameManager Buttons Store", "wait 0.1");
        Assert.Equal(0, Application.loadedLevel);
        Assert.True(Active("StorePanel") && Active("Pistols") && !Active("MainMenuPanel"));
        Assert.False(MainMenuScripting.IsStore);
    }

    [Fact]
    public void PlayShowsTheLoadingScreenAndLoadsTheCityThreeSecondsLater()
    {
        // The wait is split at 2.9 and 3.1 seconds so the test checks both sides of the
        // three-second load delay.
        Run("send MainMenu Buttons Play", "wait 2.9");
        Assert.True(Active("LoadingScreen"));
        Run("wait 0.2");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void QuitAsksNoGoesBackAndYesQuits()
    {
        Run("send MainMenu Buttons Quit");
        Assert.True(Active("QuitPanel") && !Active("MainMenuPanel"));
        Run("send MainMenu Buttons No");
        Assert.True(!Active("QuitPanel") && Active("MainMenuPanel"));
        // Quitting is checked through the text the Host prints to the console, which Output
        // captures.
        Assert.Contains("Application.Quit", Output("send MainMenu Buttons Quit", "send MainMenu Buttons Yes"));
    }

    [Fact]
    public void RateOpensTheRateUsAddress()
    {
        Assert.Contains("Application.OpenURL " + MainMenuScripting.instance.RateUs, Output("send MainMenu Buttons Rate"));
    }

    [Fact]
    public void SettingsPanelsOpenAndCloseAndTheChosenControlIsStoredAndSelected()
    {
        // Choosing steering stores 1 and 0 in the two control prefs and disables and marks the
        // chosen button; the next steps check the reverse choice.
        Run("send MainMenu Buttons Settings", "send MainMenu Buttons SetControls", "send MainMenu Buttons SteeringControl", "wait 0.1");
        Assert.True(Active("SettingsPanel") && Active("SetControlsPanel"));
        Assert.Equal((1, 0), (Pref("SteeringControl"), Pref("ButtonControl")));
        Assert.False(Interactable("steeringControl"));
        Assert.True(Find("steeringControl").GetComponent<Animator>().GetBool("selected"));
        Run("send MainMenu Buttons ButtonControl", "wait 0.1");
        Assert.Equal((0, 1), (Pref("SteeringControl"), Pref("ButtonControl")));
        Assert.True(Interactable("steeringControl") && !Interactable("ButtonControl"));
        Run("send MainMenu Buttons SetSoundSetting", "send MainMenu Buttons BackSettings");
        Assert.True(!Active("SetControlsPanel") && !Active("SettingsPanel") && Active("MainMenuPanel"));
        Run("send MainMenu Buttons Settings", "send MainMenu Buttons QuitSettings");
        Assert.True(!Active("SettingsPanel") && Active("MainMenuPanel"));
    }

    [Fact]
    public void MusicAndSoundToggleWithTheirSprites()
    {
        Run("send MainMenu Buttons Music", "send MainMenu Buttons Sound");
        // One press each turns the music off and pauses the AudioListener; a second press turns
        // both back on.
        Assert.False(Find("MainMenu").GetComponent<AudioSource>().isPlaying);
        Assert.True(AudioListener.pause);
        Assert.Equal("MusicOff", Find("MusicButton").GetComponent<Image>().sprite.name);
        Assert.Equal("SoundOff", Find("SoundButton").GetComponent<Image>().sprite.name);
        Run("send MainMenu Buttons Music", "send MainMenu Buttons Sound");
        Assert.True(Find("MainMenu").GetComponent<AudioSource>().isPlaying);
        Assert.False(AudioListener.pause);
        Assert.Equal("SoundOn", Find("SoundButton").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void BuyingAndEquippingARifleTakesBothPricesAndTheCityShowsIt()
    {
        // Four coins are too few for rifle 1, so BuyStore opens the gold panel and RModels1 stays
        // 0.
        Run("send MainMenu Buttons Store", "send MainMenu Buttons Rifles", "send MainMenu Buttons StoreNext", "send MainMenu Buttons BuyStore");
        Assert.True(Active("InAppGoldPanel"));
        Assert.Equal(0, Pref("RModels1"));
        Run("send MainMenu Rewarded", "send MainMenu Buttons BuyStore", "wait 0.1");
        // Worked: Rewarded lifts the coins from 4 to 6, then buying rifle 1 leaves 2000 cash and 1
        // coin, so it costs 3000 cash and 5 coins.
        Assert.Equal((1, 1, 2000, 1), (Pref("RModels1"), Pref("OwnRifle"), Pref("TotalCash"), Pref("TotalCoins")));
        // An owned item shows a cash cost of "0".
        Assert.Equal("0", Text("SModelCashCost"));
        Assert.True(Active("EquipButton") && !Active("BuyButton"));
        Run("send MainMenu Buttons EquipStore", "send MainMenu Buttons BackStore");
        Assert.Equal(1, MainMenuScripting.CurrentRifle);
        Assert.True(Active("MainMenuPanel") && !Active("StorePanel"));
        Run("send MainMenu Buttons Play", "wait 3.1");
        // The equipped rifle index carries into the city: Rifle1 is shown and Rifle0 hidden.
        Assert.True(Active("Rifle/Rifle1") && !Active("Rifle/Rifle0"));
    }

    [Fact]
    public void StoreWalksEachTabBetweenItsEnds()
    {
        Run("send MainMenu Buttons Store");
        // The pistol tab opens on model 0, so Prev starts disabled; two Next presses reach model
        // 2, the last, which costs 2500.
        Assert.False(Interactable("PrevButton"));
        Run("send MainMenu Buttons StoreNext", "send MainMenu Buttons StoreNext");
        Assert.True(Active("Pistols/Pistols2") && !Active("Pistols/Pistols1"));
        Assert.False(Interactable("NextButton"));
        Assert.Equal("2500", Text("SModelCashCost"));
        // A click on the disabled Next changes nothing and only prints "cannot be clicked".
        Assert.Contains("cannot be clicked", Output("send MainMenu Buttons StoreNext"));
        // Shotguns have two models: one Next disables Next, and one Prev disables Prev.
        Run("send MainMenu Buttons Shotguns", "send MainMenu Buttons StoreNext");
        Assert.False(Interactable("NextButton"));
        Run("send MainMenu Buttons StorePrev");
        Assert.False(Interactable("PrevButton"));
        Assert.True(Active("Shotguns/Shotguns0") && !Active("Shotguns/Shotguns1"));
        Run("send MainMenu Buttons Vehicles");
        Assert.True(Find("StorePanel").GetComponent<Animator>().GetBool("vehicle"));
        Run("send MainMenu Buttons Items");
        Assert.True(Active("Items") && !Active("Vehicles"));
        // After leaving the Rifles tab on model 1 and coming back, the shown cash cost is "0".
        Run("send MainMenu Buttons Rifles", "send MainMenu Buttons StoreNext", "send MainMenu Buttons Pistols", "send MainMenu Buttons Rifles");
        Assert.Equal("0", Text("SModelCashCost"));
    }

    [Fact]
    public void BuyStoreWithTooLittleCashOpensTheCashPanelAndABoughtCarStaysOwned()
    {
        // Vehicle 2 with 5000 cash opens the cash panel, not the gold one, and leaves both totals
        // unchanged.
        Run("send MainMenu Buttons Store", "send MainMenu Buttons Vehicles", "send MainMenu Buttons StoreNext", "send MainMenu Buttons StoreNext", "send MainMenu Buttons BuyStore");
        Assert.True(Active("InAppCashPanel") && !Active("InAppGoldPanel"));
        Assert.Equal((5000, 4), (Pref("TotalCash"), Pref("TotalCoins")));
        Run("send MainMenu Buttons QuitInAppCash", "send MainMenu Buttons StorePrev", "send MainMenu Buttons BuyStore", "send MainMenu Buttons EquipStore");
        // Worked: vehicle 1 takes the cash from 5000 to 1000 and the coins from 4 to 1, so it
        // costs 4000 cash and 3 coins; EquipStore then sets CurrentCar to 1.
        Assert.Equal((1, 1000, 1, 1), (Pref("VModels1"), Pref("TotalCash"), Pref("TotalCoins"), MainMenuScripting.CurrentCar));
        Run("send MainMenu Buttons BackStore", "send MainMenu Buttons Store", "send MainMenu Buttons Vehicles");
        // Reopening the store still shows vehicle 1 as owned and equipped.
        Assert.True(!Active("BuyButton") && Active("Equipped"));
        // Marking pistol 1 as owned through its pref lets EquipStore select it with no purchase.
        Save("PModels1", 1);
        Run("send MainMenu Buttons BackStore", "send MainMenu Buttons Store", "send MainMenu Buttons StoreNext", "send MainMenu Buttons EquipStore", "send MainMenu Buttons BackStore", "send MainMenu Buttons Store");
        Assert.Equal(1, MainMenuScripting.CurrentPistol);
    }

    [Fact]
    public void RoleBuysAndEquipsACostume()
    {
        Run("send MainMenu Buttons Role", "send MainMenu Buttons RoleNext", "send MainMenu Buttons BuyRole", "wait 0.1");
        Assert.True(Active("RolePanel") && Active("Costumes/Costumes1"));
        // Worked: costume 1 takes the cash from 5000 to 3500 and the coins from 4 to 1, so it
        // costs 1500 cash and 3 coins.
        Assert.Equal((1, 3500, 1), (Pref("CModels1"), Pref("TotalCash"), Pref("TotalCoins")));
        Assert.True(Active("EquipButton2") && !Active("BuyButton2"));
        Run("send MainMenu Buttons EquipRole", "send MainMenu Buttons RoleNext", "send MainMenu Buttons BuyRole");
        // With one coin left, costume 2 opens the gold panel; Next is disabled there, so it is the
        // last costume.
        Assert.True(Active("InAppGoldPanel"));
        Assert.False(Interactable("NextButton2"));
        Assert.Equal(1, MainMenuScripting.CurrentCostume);
        Run("send MainMenu Buttons BackRole");
        Assert.True(!Active("RolePanel") && Active("MainMenuPanel"));
        Run("send MainMenu Buttons Role", "send MainMenu Buttons RolePrev", "send MainMenu Buttons EquipRole", "send MainMenu Buttons BackRole", "send MainMenu Buttons Role");
        // Going back one costume from the reopened panel and equipping it sets CurrentCostume to
        // 0.
        Assert.Equal(0, MainMenuScripting.CurrentCostume);
    }

    [Fact]
    public void ItemsTakeThreeCoinsForThreeBoostersOrOpenTheGoldPanel()
    {
        Run("send MainMenu Buttons BuyHealthPack");
        // Worked: a health pack takes the coins from 4 to 1 and gives 3 boosters, so a pack costs
        // 3 coins.
        Assert.Equal((1, 3), (Pref("TotalCoins"), Pref("HealthBoosters")));
        Run("send MainMenu Buttons BuyToolKit");
        Assert.True(Active("InAppGoldPanel"));
        // The failed tool-kit buy leaves both the coins and the kits unchanged.
        Assert.Equal((1, 0), (Pref("TotalCoins"), Pref("RepairKits")));
        Run("send MainMenu Rewarded", "send MainMenu Buttons BuyToolKit");
        // Rewarded adds 2 coins to reach 3, exactly the price, so this buy spends them down to 0.
        Assert.Equal((0, 3), (Pref("TotalCoins"), Pref("RepairKits")));
    }

    [Fact]
    public void InAppPanelsOpenAndClose()
    {
        Run("send MainMenu Buttons BuyGold", "send MainMenu Buttons BuyCash");
        // Both in-app panels can be open at once, and each one closes on its own quit button.
        Assert.True(Active("InAppGoldPanel") && Active("InAppCashPanel"));
        Run("send MainMenu Buttons QuitInAppGold", "send MainMenu Buttons QuitInAppCash");
        Assert.False(Active("InAppGoldPanel") || Active("InAppCashPanel"));
    }

    [Fact]
    public void RewardedAddsTwoCoinsAndEveryFrameShowsTheTotals()
    {
        Run("send MainMenu Rewarded", "wait 0.1");
        Assert.Equal(6, Pref("TotalCoins"));
        // The total texts are refreshed within a frame and show the cash of 5000 and the coins, 4
        // + 2 = 6.
        Assert.Equal(("5000", "6"), (Text("TotalCashCost2"), Text("TotalGoldCost2")));
    }
}
