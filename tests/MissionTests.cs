/*
 * Tests missions in the city scene. Each test seeds PlayerPrefs with Save and sets the statics
 * before City loads the scene, enters missions through StartMission, and moves time forward with
 * "wait". Fields such as TargetKilled, MissionTime and MissionComp are set directly on
 * GameManagerScript to reach outcomes without playing them. Results are read from panels, texts,
 * prefs and the Game instance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
    [Fact]
    public void FirstRunGivesAmmoAndCashAndTheGameStartsWithTheEquippedGearAtTheLastMission()
    {
        // With no saved prefs this is a first run; LastPlayedMission 3 places the player at
        // Mission1_4, so the saved index is one below the mission number.
        Save("LastPlayedMission", 3);
        MainMenuScripting.CurrentCar = MainMenuScripting.CurrentPistol = MainMenuScripting.CurrentRifle = 2;
        MainMenuScripting.CurrentCostume = 1;
        GameManagerScript.OwnRifle = true;
        City();
        // On a first run, IsFirstTime becomes 1 and the save gets 50 pistol, 30 shotgun and 60
        // rifle bullets and 150 cash.
        Assert.Equal((1, 50, 30, 60, 150), (Pref("IsFirstTime"), Pref("PBullets"), Pref("SBullets"), Pref("RBullets"), Pref("TotalCash")));
        Assert.True(Active("DefaultCar2") && Active("Pistol/Pistol2") && Active("Rifle/Rifle2") && Active("Costumes/Costumes1"));
        Assert.Equal(Find("Mission1_4/PlayerSpot").transform.position, Find("Player").transform.position);
        Assert.Equal(Find("Mission1_4/CarSpot").transform.position, Find("DefaultCar2").transform.position);
        // The start panel is checked just before and just after five seconds.
        Run("wait 4.9");
        Assert.True(Active("StartPanel"));
        Run("wait 0.2");
        Assert.False(Active("StartPanel"));
        Save("TotalCash", 900);
        City();
        // The second load keeps the saved 900 cash because IsFirstTime is already set, so the
        // first-run grant happens only once.
        Assert.Equal(900, Pref("TotalCash"));
    }

    [Fact]
    public void AMissionIconOpensThePanelOfItsTypeWithAmmoPricesAndStarsWon()
    {
        Save("IsFirstTime", 1);
        Save("PBullets", 100);
        Save("SBullets", 30);
        Save("MStars4", 2);
        GameManagerScript.OwnShotgun = true;
        City();
        Run("touch Player Mission1_4/Icon");
        // MStars4 = 2 makes Mission1_4's panel show its Stars/2 child.
        Assert.True(Active("TargetKillerMissionPanel") && Active("TargetKillerMissionPanel/Stars/2"));
        Assert.Equal(("100/50", "50"), (Text("TargetKillerMissionPanel/TotalPBulletsText"), Text("TargetKillerMissionPanel/BuyPAmmoCash")));
        Assert.Equal(("30/50", "150"), (Text("TargetKillerMissionPanel/TotalSBulletsText"), Text("TargetKillerMissionPanel/BuySAmmoCash")));
        // The rifle is not owned here, so its bullet count and price read zero.
        Assert.Equal(("0/0", "0"), (Text("TargetKillerMissionPanel/TotalRBulletsText"), Text("TargetKillerMissionPanel/BuyRAmmoCash")));
        Run("send GameManager Buttons CancelMissionPanel");
        Assert.False(Active("TargetKillerMissionPanel") || Active("TargetKillerMissionPanel/Stars/2"));
        Run("touch Player Mission1_6/Icon");
        // A second icon is ignored while the first is still touched; once the first is left, the
        // second opens its panel.
        Assert.False(Active("DriveAndCollectMissionPanel"));
        Run("leave Player Mission1_4/Icon", "touch Player Mission1_6/Icon");
        Assert.True(Active("DriveAndCollectMissionPanel"));
    }

    [Fact]
    public void AmmoIsBoughtOnlyWithEnoughCash()
    {
        Save("IsFirstTime", 1);
        Save("PBullets", 100);
        Save("SBullets", 30);
        Save("RBullets", 60);
        Save("TotalCash", 40);
        GameManagerScript.OwnShotgun = GameManagerScript.OwnRifle = true;
        City();
        Run("touch Player Mission1_1/Icon", "send GameManager BuyPistolAmmo");
        // 40 cash is below the pistol-ammo price of 50, so nothing changes.
        Assert.Equal((100, 40), (Pref("PBullets"), Pref("TotalCash")));
        Save("TotalCash", 500);
        Run("send GameManager BuyPistolAmmo", "send GameManager BuyShotgunAmmo", "send GameManager BuyRifleAmmo", "wait 0.6");
        // Worked: with 500 cash, pistol ammo goes from 100 to 150 for 50 and shotgun ammo from 30
        // to 80 for 150, leaving 300; the rifle buy changes neither the bullets nor the cash.
        Assert.Equal((150, 80, 60, 300), (Pref("PBullets"), Pref("SBullets"), Pref("RBullets"), Pref("TotalCash")));
        Assert.Equal("150/0", Text("ShootMissionPanel/TotalPBulletsText"));
    }

    [Fact]
    public void StartMissionOnFootSetsTheMissionUpAndInACarAsksToGetOut()
    {
        City();
        StartMission("Mission1_4");
        Run("wait 0.1");
        Assert.Equal(Find("Mission1_4/PlayerSpot").transform.position, Find("Player").transform.position);
        Assert.Equal(Find("Mission1_4/CarSpot").transform.position, Find("DefaultCar0").transform.position);
        Assert.True(Active("Objective") && Active("Objects1_4") && !Active("TargetKillerMissionPanel"));
        Assert.Equal(("Kill the Gang Leader", "Time Left: 1:29"), (Text("ObjectiveText"), Text("TimeText")));
        // Mission1_4 is saved as mission 3, the same index the first test used.
        Assert.Equal((0, 3), (Pref("LastPlayedLevel"), Pref("LastPlayedMission")));
        // Starting a mission hides the other missions' minimap icons.
        Assert.False(Find("Mission1_1/Icon").GetComponent<bl_MiniMapItem>().iconShown);
        City();
        // Touching the car door and pressing F puts the player in the car, where StartMission only
        // shows the get-out note and starts nothing.
        Run("touch Player DefaultCar0/Doors/LeftDoor", "key F", "wait 0.1");
        StartMission("Mission1_1");
        Assert.True(Active("GetOutToStartMission"));
        Assert.False(Active("Objective") || Game.MStarted);
        Run("send GameManager Buttons ExitNote");
        Assert.False(Active("GetOutToStartMission"));
    }

    [Fact]
    public void TheCriticalTimePanelPausesUnderElevenSecondsAndAMissionWithoutKillsFailsAtZero()
    {
        City();
        StartMission("Mission1_1");
        // Mission1_1's critical-time panel is still hidden at 49 s and shown by 50.1 s, when it
        // stops time.
        Run("wait 49");
        Assert.False(Active("CriticalTimePanel"));
        Run("wait 1.1");
        Assert.True(Active("CriticalTimePanel"));
        Assert.Equal(0, Time.timeScale);
        Run("send GameManager ReviveTime", "wait 0.1");
        // ReviveTime closes the panel, and the time left then reads 40.
        Assert.Equal("40", Text("TimeLeftText"));
        Assert.False(Active("CriticalTimePanel"));
        // After DontRevive the panel does not come back, and the time runs out with no kills, so
        // the mission fails.
        Run("wait 30", "send GameManager Buttons DontRevive", "wait 11");
        Assert.False(Active("CriticalTimePanel"));
        Assert.True(Active("MissionCompFailPanel") && Active("MissionCompFailPanel/Failed") && !Active("MissionCompFailPanel/Completed"));
        Assert.False(Game.MStarted);
    }

    [Theory]
    [InlineData(1, 30, 3, 0, 1)]
    [InlineData(2, 20, 2, 300, 0)]
    [InlineData(2, 19, 1, 150, 0)]
    [InlineData(3, 5, 0, 0, 0)]
    public void AtTimeOutKillMissionsWithKillsCompleteWithStarsByKillsAndOthersFail(int mission, int kills, int stars, int cash, int coins)
    {
        City();
        StartMission("Mission1_" + mission);
        Game.TargetKilled = kills;
        // DontNeedRevive lets the 125 s wait run through time-out without the critical-time panel
        // stopping time.
        Game.DontNeedRevive = true;
        Run("wait 125");
        // Missions 1 and 2 complete at time-out when they have kills; mission 3 fails even with 5.
        Assert.Equal(kills > 0 && mission < 3, Active("MissionCompFailPanel/Completed"));
        Assert.Equal(stars == 0, Active("MissionCompFailPanel/Failed"));
        // Worked from the rows: 30 kills give 3 stars and 1 coin, 20 give 2 stars and 300 cash,
        // and 19 give 1 star and 150 cash.
        Assert.Equal((stars, cash, coins), (Game.Ostars, Game.Ocash, Game.OCoin));
        // The star count also equals how many of the three MCFstars children are active.
        Assert.Equal(stars, Enumerable.Range(0, 3).Count(i => Active("MCFstars/" + i)));
    }

    [Theory]
    [InlineData(45.05f, 3, 0, 1)]
    [InlineData(45, 2, 300, 0)]
    [InlineData(30.05f, 2, 300, 0)]
    [InlineData(30, 1, 150, 0)]
    public void ACompletedMissionGetsStarsByTimeLeftAndContStoresThem(float timeLeft, int stars, int cash, int coins)
    {
        Save("IsFirstTime", 1);
        Save("TotalStars", 5);
        City();
        StartMission("Mission1_7");
        // Setting MissionTime and MissionComp directly completes Mission1_7 with that much time
        // left.
        GameManagerScript.MissionTime = timeLeft;
        Game.MissionComp = true;
        Run("wait 0.1");
        Assert.True(Active("MissionCompFailPanel/Completed"));
        // Worked from the rows: 45.05 gives 3 stars, 45 and 30.05 give 2, and 30 gives 1, so each
        // higher tier needs strictly more than 45 or 30 seconds.
        Assert.Equal(stars, Enumerable.Range(0, 3).Count(i => Active("MCFstars/" + i)));
        Run("send GameManager Buttons Cont", "wait 0.1");
        // Cont saves the stars under MStars7 and adds them to the saved 5; cash and coins start
        // from 0 because IsFirstTime skips the first-run grant.
        Assert.Equal((stars, 5 + stars, cash, coins), (Pref("MStars7"), Pref("TotalStars"), Pref("TotalCash"), Pref("TotalCoins")));
        Assert.False(Active("MissionCompFailPanel") || Active("Objective") || Active("Objects1_7") || Game.MissionComp);
        Assert.Equal(1, Time.timeScale);
        StartMission("Mission1_7");
        GameManagerScript.MissionTime = 1;
        Game.MissionComp = true;
        Run("wait 0.1", "send GameManager Buttons Cont", "wait 0.1");
        // A replay with 1 s left earns fewer stars but leaves MStars7 and TotalStars as they were.
        Assert.Equal((stars, 5 + stars), (Pref("MStars7"), Pref("TotalStars")));
        Save("Level2Lock", 1);
        Run("wait 0.1", "touch Player Mission2_7/Icon");
        // Level2Lock = 1 makes the level-2 icons usable, and Mission2_7 has no stars yet.
        Assert.True(Active("FastFuriousMissionPanel") && Active("FastFuriousMissionPanel/Stars/0"));
    }

    [Fact]
    public void RetryStartsTheMissionAgainAndMainMenuLeavesTheCity()
    {
        City();
        StartMission("Mission1_5");
        Run("wait 10", "send GameManager Buttons Pause", "send GameManager Buttons GiveUp", "send GameManager Buttons Retry", "wait 0.1");
        // Retry from the fail panel starts the mission again and sets time running.
        Assert.True(Game.MStarted && !Active("MissionCompFailPanel"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Time Left: 1:19", Text("TimeText"));
        Run("send GameManager Buttons MainMenu", "wait 0.1");
        Assert.Equal(0, Application.loadedLevel);
        // The MainMenu button loads level 0 without setting IsStore.
        Assert.False(MainMenuScripting.IsStore);
    }

    [Fact]
    public void PauseStopsTimeResumeGoesOnAndGiveUpFailsTheMission()
    {
        City();
        Run("send GameManager Buttons Pause");
        // Outside a mission the pause panel has no give-up button, and CF2panel is hidden while
        // paused.
        Assert.True(Active("PausePanel") && !Active("GiveUpButton") && !Active("CF2panel"));
        Assert.Equal(0, Time.timeScale);
        Run("send GameManager Buttons resume");
        Assert.True(!Active("PausePanel") && Active("CF2panel"));
        Assert.Equal(1, Time.timeScale);
        StartMission("Mission1_3");
        Run("send GameManager Buttons Pause", "wait 1");
        Assert.True(Active("GiveUpButton") && !Active("TargetCar"));
        // The clock does not move while paused; the expected text shows the seconds with no
        // leading zero.
        Assert.Equal("Time Left: 2:0", Text("TimeText"));
        Run("send GameManager Buttons GiveUp");
        Assert.True(Active("MissionCompFailPanel/Failed") && !Active("PausePanel") && !Game.MStarted);
    }

    [Fact]
    public void TheObjectiveAndTitleFollowTheMissionType()
    {
        // The titles are in mission-number order, so each mission's title is at index mission - 1.
        string[] titles = { "Shoot & Kill", "Drive & Kill", "Car Robbery", "Target Killer", "Kill Or Die", "Drive to Finish Marker", "Fast & Furious" };
        City();
        for (int mission = 1; mission <= 7; mission++)
        {
            // Touching each icon briefly opens its panel, and leaving closes it before the next
            // icon is touched.
            Run($"touch Player Mission1_{mission}/Icon", "wait 0.04", $"leave Player Mission1_{mission}/Icon");
            Assert.Equal(titles[mission - 1], Text("MFCtitleText"));
        }
        // The objective text left showing belongs to the last panel opened, Mission1_7.
        Assert.Equal("By any means Reach the Destination.", Text("ObjectiveText"));
    }

    [Fact]
    public void TheMapShowsStarsOutOfTheUnlockedLevelsAndUnlockedLevelsOpenTheirMissions()
    {
        Save("TotalStars", 7);
        City();
        Run("send GameManager ShowMap", "wait 0.1");
        Assert.True(Active("MapImage"));
        // Worked: the denominator is 24 per unlocked level, 24 for level 1 and then 48, 72 and 96
        // as levels 2 to 4 unlock, while the numerator stays at the saved 7.
        Assert.Equal("7/24", Text("MapTotalStars"));
        Assert.True(Active("Level1Colliders") && !Active("Missions/Level2"));
        foreach (var (level, total) in new[] { (2, "7/48"), (3, "7/72"), (4, "7/96") })
        {
            Save("Level" + level + "Lock", 1);
            Run("wait 0.1");
            Assert.Equal(total, Text("MapTotalStars"));
            // Each unlock hides the previous level's colliders and shows that level's missions.
            Assert.True(!Active("Level" + (level - 1) + "Colliders") && Active("Missions/Level" + level));
        }
        Run("send GameManager HideMap");
        Assert.False(Active("MapImage"));
    }

    [Fact]
    public void HelpAndControlSettingsOpenCloseAndSteerTheCar()
    {
        City();
        Run("send GameManager Buttons Help");
        // Help reuses StartPanel and shows ExitHelpB to close it.
        Assert.True(Active("StartPanel") && Active("ExitHelpB"));
        Run("send GameManager Buttons ExitHelp", "send GameManager Buttons SetControls", "send GameManager Buttons SteeringControl", "wait 0.1");
        Assert.False(Active("StartPanel") || Active("ExitHelpB"));
        // In the city, choosing steering also sets useSteeringWheelForSteering on RCC_Settings.
        Assert.True(Active("SetControlsPanel") && RCC_Settings.Instance.useSteeringWheelForSteering && !Interactable("steeringControl"));
        Run("send GameManager Buttons ButtonControl", "send GameManager Buttons ExitSetting", "wait 0.1");
        Assert.False(Active("SetControlsPanel") || RCC_Settings.Instance.useSteeringWheelForSteering || Interactable("ButtonControl"));
        // ButtonControl clears that flag again and stores 0 and 1 in the two prefs.
        Assert.Equal((0, 1), (Pref("SteeringControl"), Pref("ButtonControl")));
    }
}
