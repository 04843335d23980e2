/*
 * Tests the player on foot in the city. Each test starts from a non-first-run save with 50 pistol,
 * 20 shotgun and 60 rifle bullets and two health boosters. The tests drive input with "key",
 * "mouse", "move" and "touch" commands and with "send" messages such as Shoot and EnemyShot. They
 * then check weapon state, hits, kills, health and pickups on the Game instance, along with
 * animator flags and texts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnFootTests : GameTest
{
    public OnFootTests() : base("IsFirstTime=1", "PBullets=50", "SBullets=20", "RBullets=60", "HealthBoosters=2") { }

    [Fact]
    public void SwitchingToThePistolShowsItsSpriteButtonsFlagsAndAmmo()
    {
        City();
        // Weapon index 0 is the punch, so there is no fire button, reload button or bullet text.
        Assert.True(Active("Punch") && !Active("Fire") && !Active("PBtext"));
        Run("key E", "wait 0.1");
        Assert.Equal("PistolSprite", Find("WeaponImage").GetComponent<Image>().sprite.name);
        Assert.True(!Active("Punch") && Active("Fire") && Active("Reload") && Active("Pistol") && Active("PBtext"));
        Assert.True(Find("Player").GetComponent<Animator>().GetBool("hasPistol"));
        // "5/50" is a full clip of 5 followed by the 50 saved pistol bullets.
        Assert.Equal("5/50", Text("PBtext"));
    }

    /// <summary>
    /// Worked from the rows: Q steps the index down and E steps it up through owned weapons only,
    /// with the pistol at 1, the shotgun at 2 and the rifle at 3; with no guns, Q goes 1 then 0.
    /// </summary>
    [Theory]
    [InlineData(false, false, new[] { 1, 0 }, new[] { 1, 0 })]
    [InlineData(true, false, new[] { 3, 1, 0 }, new[] { 1, 3, 0 })]
    [InlineData(false, true, new[] { 2, 1, 0 }, new[] { 1, 2, 0 })]
    [InlineData(true, true, new[] { 3, 2, 1, 0 }, new[] { 1, 2, 3, 0 })]
    public void QAndEWalkThroughTheOwnedWeapons(bool rifle, bool shotgun, int[] byQ, int[] byE)
    {
        GameManagerScript.OwnRifle = rifle;
        GameManagerScript.OwnShotgun = shotgun;
        City();
        // Select is lazy, so each key press runs, in order, while Assert.Equal walks the sequence,
        // and the index after each press is compared with the expected value.
        Assert.Equal(byQ, byQ.Select(_ => { Run("key Q"); return Game.weaponIndex; }));
        Assert.Equal(byE, byE.Select(_ => { Run("key E"); return Game.weaponIndex; }));
    }

    [Fact]
    public void AimingTurnsToAPedestrianAndATapLocksTheTarget()
    {
        City();
        Run("key Mouse1");
        Assert.True(Game.isAiming && Active("Pedestrian1/Marker"));
        // Aiming turns the player toward Pedestrian1, which faces +x, or 90 degrees.
        Assert.Equal(90, Facing("Player"));
        Run("key Mouse1");
        Assert.False(Game.isAiming || Active("Pedestrian1/Marker"));
        // A Mouse4 tap at this screen point locks Pedestrian2, and a later tap at another point
        // keeps the same target.
        Run("mouse 14 60", "key Mouse4");
        Assert.True(Game.TargetLocked && Game.isAiming && Active("Pedestrian2/Marker"));
        Assert.Equal("Pedestrian2", Game.selectedObject.name);
        Run("mouse 14 90", "key Mouse4");
        Assert.Equal("Pedestrian2", Game.selectedObject.name);
    }

    [Fact]
    public void ShootingSpendsABulletAndReloadRefillsTheClip()
    {
        City();
        Run("key E", "key Mouse1", "key Mouse0");
        Assert.True(Find("Player").GetComponent<Animator>().GetBool("PShoot"));
        Run("send Player Shoot", "send Player Shoot", "wait 0.1");
        // Worked: two shots take the clip from 5 to 3 and the saved reserve from 50 to 48, and the
        // text shows the clip, then the reserve.
        Assert.Equal((2, 3, 48), (Game.shots, Game.CPbullets, Pref("PBullets")));
        Assert.Equal("3/48", Text("PBtext"));
        Run("key R");
        Assert.Equal(5, Game.CPbullets);
        for (int i = 0; i < 5; i++) Run("send Player Shoot");
        Assert.Equal(0, Game.CPbullets);
        Run("wait 0.1");
        // The emptied clip refills to 5 within a frame without taking more from the reserve, which
        // fell from 48 to 43 during the five shots.
        Assert.Equal((5, 43), (Game.CPbullets, Pref("PBullets")));
        Save("PBullets", 7);
        for (int i = 0; i < 5; i++) Run("send Player Shoot");
        Run("wait 0.1");
        // Worked: a reserve of 7 minus five shots leaves 2, and the refill is limited to that,
        // giving "2/2".
        Assert.Equal("2/2", Text("PBtext"));
    }

    [Fact]
    public void APunchHitsOnlyAPedestrianWithinOneAndAHalfMetres()
    {
        City();
        Run("move Player 11 0 30", "key Mouse2");
        // The first position is within punch reach of a pedestrian and the second is not, so hits
        // stays at 1.
        Assert.Equal(1, Game.hits);
        Assert.True(Find("Player").GetComponent<Animator>().GetBool("Punch"));
        Run("move Player 11.6 0 31.6", "key Mouse2");
        Assert.Equal(1, Game.hits);
    }

    [Fact]
    public void ThreeShotsKillAPedestrianThatDropsAnItemAndDisappears()
    {
        City();
        StartMission("Mission1_1");
        Run("move Player 2 0 30", "key E", "key Mouse1", "send Player Shoot", "wait 0.1");
        // The first hit makes the pedestrian terrified and turns off its PedestrianObject.
        Assert.True(Find("Pedestrian1").GetComponent<Animator>().GetBool("Terrified"));
        Assert.False(Find("Pedestrian1").GetComponent<PedestrianObject>().enabled);
        Run("send Player Shoot", "send Player Shoot", "wait 0.1");
        Assert.True(Find("Pedestrian1").GetComponent<Animator>().GetBool("dead"));
        // The third shot kills it, adding a game kill and a target kill, and the shot counter
        // reads 0 afterwards.
        Assert.Equal((1, 1, 0), (Game.TotalGameKills, Game.TargetKilled, Game.shots));
        // Unity's bool conversion of a GameObject makes this true when either drop exists.
        Assert.True(Find("DroppedCash(Clone)") || Find("DroppedBullets(Clone)"));
        Run("wait 2");
        // The body is gone within two seconds.
        Assert.False(Active("Pedestrian1"));
        City();
        Run("key E", "mouse 14 60", "key Mouse4", "send Player Shoot", "send Player Shoot", "send Player Shoot", "wait 0.1");
        Assert.True(Find("Pedestrian2").GetComponent<Animator>().GetBool("dead"));
        // With Pedestrian2 locked, all three shots go to it and Pedestrian1 survives.
        Assert.False(Find("Pedestrian1").GetComponent<Animator>().GetBool("dead"));
    }

    [Fact]
    public void DroppedItemsSpinVanishAndGiveCashOrBulletsUpToOneHundredFifty()
    {
        Save("TotalCash", 100);
        Save("PBullets", 140);
        City();
        Object.Instantiate(Game.DroppedCash, new Vector3(2, 0, 31), Quaternion.identity);
        Object.Instantiate(Game.DroppedBullets, new Vector3(2, 0, 32), Quaternion.identity);
        Run("wait 0.1");
        // Drops rotate each frame.
        Assert.NotEqual(Quaternion.identity, Find("DroppedCash(Clone)").transform.rotation);
        Run("touch Player DroppedCash(Clone)", "wait 0.1");
        Assert.InRange(Pref("TotalCash"), 150, 199);
        // Worked: from 100 the cash lands between 150 and 199, so a pickup gives 50 to 99, and the
        // text shows that difference.
        Assert.Equal("+ " + (Pref("TotalCash") - 100) + " CASH", Text("DroppedInfoText"));
        Assert.True(Active("DroppedInfoText") && !Find("DroppedCash(Clone)"));
        // The info text clears within about 1.1 s.
        Run("wait 1.1");
        Assert.False(Active("DroppedInfoText"));
        Run("touch Player DroppedBullets(Clone)");
        // 140 bullets plus a pickup are capped at 150.
        Assert.Equal(150, Pref("PBullets"));
        Object.Instantiate(Game.DroppedBullets, new Vector3(2, 0, 32), Quaternion.identity);
        Object.Instantiate(Game.DroppedBullets, new Vector3(2, 0, 33), Quaternion.identity);
        Run("wait 0.1", "touch Player DroppedBullets(Clone)");
        // At the cap, a pickup adds nothing.
        Assert.Equal(150, Pref("PBullets"));
        Run("wait 4.8");
        Assert.True(Find("DroppedBullets(Clone)"));
        Run("wait 0.2");
        // The untouched drop is still there at 4.9 s and gone by 5.1 s after it was spawned.
        Assert.False(Find("DroppedBullets(Clone)"));
    }

    [Fact]
    public void EnemiesShootWithinRangeAndTheTargetDiesAfterFiveShotsCompletingTheMission()
    {
        City();
        // The pedestrians are turned off so that aiming and locking find only the gang.
        Find("Pedestrian1").SetActive(false);
        Find("Pedestrian2").SetActive(false);
        StartMission("Mission1_4");
        Run("wait 0.1");
        Assert.False(Find("GangLeader").GetComponent<Animator>().GetBool("aim"));
        Run("move Player 15 0 120", "wait 0.1", "send GangLeader EnemyShot", "send Gangster EnemyShot", "wait 0.1");
        Assert.True(Find("GangLeader").GetComponent<Animator>().GetBool("Shoot") && Find("Gangster").GetComponent<Animator>().GetBool("Shoot2"));
        // Moving into range lets both gang members fire, and one shot from each takes health from
        // 100 to 85.
        Assert.Equal("85", Text("HealthText"));
        Run("key E", "mouse 22 124", "key Mouse4", "send Player Shoot", "send Player Shoot", "send Player Shoot", "wait 0.1");
        Assert.True(Find("Gangster").GetComponent<Animator>().GetBool("die"));
        Run("key R", "mouse 20 120", "key Mouse4");
        for (int i = 0; i < 4; i++) Run("send Player Shoot");
        Run("wait 0.1");
        // Four shots do not kill the leader; the fifth, after reloading, does.
        Assert.False(Find("GangLeader").GetComponent<Animator>().GetBool("die"));
        Run("key R", "send Player Shoot", "wait 1.9");
        Assert.True(Find("GangLeader").GetComponent<Animator>().GetBool("die"));
        Assert.False(Game.MissionComp);
        Run("wait 0.2");
        // The mission completes between 1.9 and 2.1 s after the final shot.
        Assert.True(Active("MissionCompFailPanel/Completed"));
    }

    [Fact]
    public void LowHealthAsksToReviveZeroHealthFailsTheMissionAndABoosterRestoresIt()
    {
        City();
        StartMission("Mission1_4");
        for (int i = 0; i < 9; i++) Run("send GangLeader EnemyShot");
        Run("wait 0.1");
        // Nine enemy shots bring health low enough to show the revive panel, which stops time.
        Assert.True(Active("CriticalHealthPanel"));
        Assert.Equal(0, Time.timeScale);
        Run("send GameManager ReviveHealth", "wait 0.1");
        Assert.Equal("100", Text("HealthText"));
        Assert.False(Active("CriticalHealthPanel"));
        Run("send GangLeader EnemyShot", "send GameManager BoostHealth", "wait 0.1");
        // Worked: one shot and then a booster bring health back to 100 and take the boosters from
        // 2 to 1.
        Assert.Equal(("100", "1", 1), (Text("HealthText"), Text("HealthBoosterText"), Pref("HealthBoosters")));
        for (int i = 0; i < 9; i++) Run("send GangLeader EnemyShot");
        Run("wait 0.1", "send GameManager Buttons DontRevive", "send GangLeader EnemyShot", "wait 0.1");
        Assert.True(Find("Player").GetComponent<Animator>().GetBool("die") && PlayerScripting.PlayerDied);
        // Refusing the revive and taking one more shot kills the player and fails the mission.
        Assert.True(Active("DeadMissionFailPanel") && !Game.MStarted);
        Run("send GameManager BoostHealth", "send GameManager BoostHealth", "send GameManager BoostHealth", "wait 0.1");
        // Three presses with one booster left end at 0.
        Assert.Equal(0, Pref("HealthBoosters"));
    }

    [Fact]
    public void WalkingIntoTheDestinationCompletesAFastAndFuriousMission()
    {
        City();
        StartMission("Mission1_3");
        Run("touch Player Destination", "wait 0.1");
        // Reaching the destination in Mission1_3 does nothing; Mission1_7 completes when the
        // player reaches it.
        Assert.False(Game.MissionComp);
        City();
        StartMission("Mission1_7");
        Run("touch Player Destination", "wait 0.1");
        Assert.True(Active("MissionCompFailPanel/Completed"));
    }

    [Fact]
    public void FpsCounterMarkerAndBuildingDoTheirWork()
    {
        City();
        Run("wait 0.5");
        // After half a second, the on-screen label reads 30.00 FPS.
        Assert.Equal("30.00 FPS", GUI.lastLabel);
        Run("move Player 10 0 10", "wait 0.1");
        // After the move, the target arrow faces +x.
        Assert.Equal(90, Facing("TargetArrow"));
        Run("send Building ChangeNight");
        Assert.Equal("WindowsNight", Find("Building").GetComponent<DayNightBuilding>().mat[0].mainTexture.name);
        Run("send Building ChangeNight");
        // ChangeNight toggles the textures: the first call gives the night ones and the second the
        // day ones.
        Assert.Equal("WallsDay", Find("Building").GetComponent<DayNightBuilding>().mat[1].mainTexture.name);
    }
}
