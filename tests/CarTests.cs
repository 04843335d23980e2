/*
 * Plays the car scenes through scripted steps and checks what each step leaves behind. Every test
 * begins with City(), then passes Run command strings: key presses, touches and leaves between two
 * named objects, waits in seconds, animator state enter and exit events, messages and moves. It
 * then reads object activity, components, texts and saved values. Steps run in order and their
 * waits add up, so asserts placed between waits catch a change just before and just after its
 * time. The constructor's values give the starting cash, bullets and repair kits that later
 * asserts read back through Pref.
 */
using UnityEngine;
using Xunit;

public class CarTests : GameTest
{
    public CarTests() : base("IsFirstTime=1", "TotalCash=100", "PBullets=140", "RepairKits=1") { }

    [Fact]
    public void FAtTheLeftDoorPutsThePlayerInAndTheDoorStatesHandOverToTheCar()
    {
        City();
        // F pressed before any door is touched must leave the player on foot.
        Run("key F", "wait 0.1");
        Assert.False(GameManagerScript.PlayerInCar);
        Run("touch Player DefaultCar0/Doors/LeftDoor", "wait 0.1");
        // Touching the door only shows EnterDoor. The car is entered by the next F.
        Assert.True(Active("EnterDoor") && !GameManagerScript.PlayerInCar);
        Run("key F", "wait 0.1");
        Assert.True(GameManagerScript.PlayerInCar);
        Assert.Equal("DefaultCar0", PlayerScripting.instance.Car.name);
        Assert.Equal("RCCcam", Find("MiniMaps").GetComponent<bl_MiniMap>().m_Target.name);
        Assert.Equal("RCCcam", Find("MiniMaps").GetComponent<bl_MMCompass>().Target.name);
        // Entering raises the car's OpenDoor and the driver's GetOut animator flags and hides the
        // car's mini-map icon.
        Assert.True(Find("DefaultCar0").GetComponent<Animator>().GetBool("OpenDoor") && Find("Driver").GetComponent<Animator>().GetBool("GetOut"));
        Assert.False(Find("DefaultCar0").GetComponent<bl_MiniMapItem>().iconShown);
        // State events are sent by hand. OpenDoor's enter puts the player at PlayerOpenDoorPos,
        // and DoorOpened is true after 0.5 s.
        Run("state DefaultCar0 OpenDoor enter");
        Assert.Equal(Find("DefaultCar0/PlayerOpenDoorPos").transform.position, Find("Player").transform.position);
        Run("wait 0.5");
        Assert.True(PlayerScripting.DoorOpened);
        Run("state DefaultCar0 OpenDoor exit");
        // OpenDoor's exit hands control to the car. RCCcam turns on and PersonCam, CF2panel and
        // the weapon and health images turn off. The car controller is enabled and RCCcam's
        // playerCar is this car.
        Assert.True(Active("RCCcam") && !Active("PersonCam") && !Active("CF2panel") && !Active("WeaponImage") && !Active("HealthImage"));
        Assert.True(Find("DefaultCar0").GetComponent<RCC_CarControllerV3>().enabled);
        Assert.Equal("DefaultCar0", Find("RCCcam").GetComponent<RCC_Camera>().playerCar.name);
        Run("state DefaultCar0 EnterCar enter", "state DefaultCar0 CloseDoor exit");
        // The carMusic child chosen by Game.RandMusic is playing. RCCcanvas shows and DoorOpened
        // is false again.
        Assert.True(Find("carMusic").transform.GetChild(Game.RandMusic).GetComponent<AudioSource>().isPlaying);
        Assert.True(Active("RCCcanvas") && !PlayerScripting.DoorOpened);
    }

    /// <summary>
    /// Each row gives a level, the Game.NewCar index its robbery wants and one it does not. Row (3,
    /// 5, 2) starts Mission3_3 and expects RightCar for NewCar[5] and WrongCar for NewCar[2].
    /// </summary>
    [Theory]
    [InlineData(1, 1, 5)]
    [InlineData(2, 2, 1)]
    [InlineData(3, 5, 2)]
    [InlineData(4, 7, 6)]
    public void ARobberyIconTellsTheWantedCarOfEachLevelFromAnother(int level, int wanted, int other)
    {
        // Level2Lock to Level4Lock are saved as 1 before City(), so every row starts from the same
        // saved state.
        Save("Level2Lock", 1);
        Save("Level3Lock", 1);
        Save("Level4Lock", 1);
        City();
        Run("wait 0.1");
        StartMission($"Mission{level}_3");
        // Instantiate adds the (Clone) suffix that the touch path below relies on.
        Object.Instantiate(Game.NewCar[other], new Vector3(0, 0, 0), Quaternion.identity);
        Run($"touch Player \"{Game.NewCar[other].name}(Clone)/Doors/LeftDoor\"", "key F", "wait 0.1");
        Assert.True(Active("TargetCar/WrongCar") && !Active("TargetCar/RightCar"));
        // The target icon's sprite is named after the level, for example RobberyCar3 in row (3, 5,
        // 2).
        Assert.Equal("RobberyCar" + level, Find("TargetCar").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Object.Instantiate(Game.NewCar[wanted], new Vector3(50, 0, 0), Quaternion.identity);
        // The unwanted car's door is left first, so only the wanted car's door is touched when F
        // is pressed.
        Run($"leave Player \"{Game.NewCar[other].name}(Clone)/Doors/LeftDoor\"", $"touch Player \"{Game.NewCar[wanted].name}(Clone)/Doors/LeftDoor\"", "key F", "wait 0.1");
        Assert.True(Active("TargetCar/RightCar") && !Active("TargetCar/WrongCar"));
    }

    [Fact]
    public void TouchingATrafficCarSwapsItForTheMatchingPlayerCar()
    {
        // Both arrays pair by index. The names must match exactly, uneven spacing included:
        // "Car_11 Traffic Car" but "Car_17 TrafficCar".
        string[] traffic = { "Car_3 Traffic", "C5 Traffic", "Car_11 Traffic Car", "Car_17 TrafficCar", "C20 Traffic", "C22 Traffic" };
        string[] player = { "Car_3 PlayerCar", "C5 Player", "Car_11 PlayerCar", "Car_17 PlayerCar", "C20 Player", "C22 Player" };
        City();
        for (int i = 0; i < 6; i++)
        {
            // City() must already hold one clone of each traffic car. Its position is kept to
            // check where the player car appears.
            GameObject car = Find(traffic[i] + "(Clone)");
            Vector3 at = car.transform.position;
            Run($"touch Player \"{traffic[i]}(Clone)\"", "wait 0.1");
            // The traffic car is destroyed, since a destroyed Object tests false. Its player twin
            // stands 0.5 higher and carries the PlayerCar tag.
            Assert.False(car);
            Assert.Equal(at + new Vector3(0, 0.5f, 0), Find(player[i] + "(Clone)").transform.position);
            Assert.Equal("PlayerCar", Find(player[i] + "(Clone)").tag);
        }
    }

    [Fact]
    public void LeavingStopsTheCarAndTheExitStatesPutThePlayerBackOnFoot()
    {
        City();
        EnterCar("DefaultCar0");
        // The exit button alone disables the car controller, before any exit state event.
        Run("send GameManager ExitCarButton");
        Assert.False(Find("DefaultCar0").GetComponent<RCC_CarControllerV3>().enabled);
        Run("state DefaultCar0 ExitCarDoor enter");
        Assert.Equal(Find("DefaultCar0/PlayerOpenDoorPos").transform.position, Find("Player").transform.position);
        // ExitCarDoor's enter brings back PersonCam and the weapon image. CF2panel stays hidden
        // until the 1.1 s wait has passed.
        Assert.True(Active("PersonCam") && !Active("RCCcam") && !Active("RCCcanvas") && Active("WeaponImage") && !Active("CF2panel"));
        Run("wait 1.1");
        Assert.True(Active("CF2panel"));
        // ExitCar's exit ends the ride. Only rotation is frozen on the player's rigidbody, walking
        // music plays and the car music stops.
        Run("state DefaultCar0 ExitCar exit");
        Assert.False(GameManagerScript.PlayerInCar);
        Assert.Equal(RigidbodyConstraints.FreezeRotation, Find("Player").GetComponent<Rigidbody>().constraints);
        Assert.True(Find("WalkingMusic").GetComponent<AudioSource>().isPlaying);
        Assert.False(Find("carMusic").transform.GetChild(Game.RandMusic).GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void AFastCarKillsAPedestrianASlowOneMovesItAsideAndEnemiesRunOverDie()
    {
        City();
        StartMission("Mission1_2");
        EnterCar("DefaultCar0");
        // RCC_CarControllerV3 measures speed as the distance moved in the last frame over its
        // length, times 3.6. This move must read above 3.
        Run("move DefaultCar0 10 0 31", "wait 0.034");
        Assert.True(Find("DefaultCar0").GetComponent<RCC_CarControllerV3>().speed > 3);
        Run("touch DefaultCar0 Pedestrian1");
        // The fast hit disables Pedestrian1's animator and collider and sets both kill counters to
        // 1.
        Assert.False(Find("Pedestrian1").GetComponent<Animator>().enabled || Find("Pedestrian1").GetComponent<CapsuleCollider>().enabled);
        Assert.Equal((1, 1), (Game.TotalGameKills, Game.TargetKilled));
        // A 0.02 step in one 0.034 s frame reads 0.02 / 0.034 × 3.6 ≈ 2.1, below 3.
        Run("move DefaultCar0 10.02 0 31", "wait 0.034");
        Assert.True(Find("DefaultCar0").GetComponent<RCC_CarControllerV3>().speed < 3);
        Run("touch DefaultCar0 Pedestrian2");
        // The slow hit hides Pedestrian2 or stops its walker, with no kill added. Its walker is
        // back on 1 s after leaving.
        Assert.False(Active("Pedestrian2") || Find("Pedestrian2").GetComponent<PedestrianObject>().enabled);
        Assert.Equal(1, Game.TotalGameKills);
        Run("leave DefaultCar0 Pedestrian2", "wait 1");
        Assert.True(Find("Pedestrian2").GetComponent<PedestrianObject>().enabled);
        // By then Pedestrian1 is gone and a cash or bullets drop is present.
        Assert.False(Find("Pedestrian1"));
        Assert.True(Find("DroppedCash(Clone)") || Find("DroppedBullets(Clone)"));
        // Two citizens are cloned from the car camera's first Pedestrian entry. Both are gone 1.1
        // s after being hit.
        GameObject citizen = Find("RCCcam").GetComponent<CarCamScript>().Pedestrian[0];
        Object.Instantiate(citizen, new Vector3(20, 0, 31), Quaternion.identity).name = "Runover1";
        Object.Instantiate(citizen, new Vector3(21, 0, 31), Quaternion.identity).name = "Runover2";
        Run("move DefaultCar0 20 0 31", "wait 0.034", "touch DefaultCar0 Runover1", "touch DefaultCar0 Runover2", "wait 1.1");
        Assert.False(Find("Runover1") || Find("Runover2"));
    }

    [Fact]
    public void RunningOverTheKillOrDieLeaderCompletesTheMissionTwoSecondsLater()
    {
        City();
        StartMission("Mission1_5");
        EnterCar("DefaultCar0");
        // Both die flags are set at 1.9 s, but the mission completes only between 1.9 and 2.1 s.
        Run("touch DefaultCar0 Gangster", "touch DefaultCar0 GangLeader", "wait 1.9");
        Assert.True(Find("Gangster").GetComponent<Animator>().GetBool("die") && Find("GangLeader").GetComponent<Animator>().GetBool("die"));
        Assert.False(Game.MissionComp);
        Run("wait 0.2");
        Assert.True(Active("MissionCompFailPanel/Completed"));
    }

    [Fact]
    public void TheCarLosesRepairUnderFireAndAKitRepairsIt()
    {
        City();
        StartMission("Mission1_4");
        EnterCar("DefaultCar0");
        // Shot, repair, shot: the single kit is spent, the repair text reads 90 and the bar is
        // below full.
        Run("send GangLeader EnemyShot", "send GameManager RepairCar", "send GangLeader EnemyShot", "wait 0.1");
        Assert.Equal(("90", "0", 0), (Text("RepairText"), Text("RepairBoosterText"), Pref("RepairKits")));
        Assert.True(Find("RepairBar").GetComponent<UnityEngine.UI.Image>().fillAmount < 1);
        // A second repair with no kit left keeps the repair text at 90, and HealthText reads 100.
        Run("send GameManager RepairCar", "wait 0.1");
        Assert.Equal("90", Text("RepairText"));
        Assert.Equal("100", Text("HealthText"));
    }

    [Fact]
    public void InTheCarPickupsCountAndCheckpointsLightUpInOrderToTheFinish()
    {
        City();
        StartMission("Mission1_6");
        EnterCar("DefaultCar0");
        Object.Instantiate(Game.DroppedBullets, new Vector3(6, 0, 40), Quaternion.identity);
        Object.Instantiate(Game.DroppedCash, new Vector3(6, 0, 41), Quaternion.identity);
        Run("wait 0.1", "touch DefaultCar0 DroppedBullets(Clone)", "touch DefaultCar0 DroppedCash(Clone)");
        // Bullets go from 140 to 150, and cash from 100 into 200–298, so the cash drop adds 100 to
        // 198.
        Assert.Equal(150, Pref("PBullets"));
        Assert.InRange(Pref("TotalCash"), 200, 298);
        // Each touched checkpoint hides and shows only the next one.
        Run("touch DefaultCar0 CheckPoint0");
        Assert.True(!Active("CheckPoint0") && Active("CheckPoint1") && !Active("CheckPoint2"));
        Run("touch DefaultCar0 CheckPoint1");
        Assert.True(!Active("CheckPoint1") && Active("CheckPoint2"));
        Run("touch DefaultCar0 Finish", "wait 0.1");
        Assert.True(Active("MissionCompFailPanel/Completed"));
    }

    [Fact]
    public void DrivingToTheDestinationCompletesARobberyOnlyWithTheWantedCarAndAFastAndFuriousMission()
    {
        City();
        StartMission("Mission1_3");
        EnterCar("DefaultCar0");
        // Reaching Destination in DefaultCar0 does not complete Mission1_3.
        Run("touch DefaultCar0 Destination", "wait 0.1");
        Assert.False(Game.MissionComp);
        // Touching the Car_3 traffic car swaps it for Car_3 PlayerCar(Clone). Driving that car to
        // Destination completes the mission and hides TargetCar.
        Run("leave DefaultCar0 Destination", "touch Player \"Car_3 Traffic(Clone)\"", "wait 0.1");
        EnterCar("Car_3 PlayerCar(Clone)");
        Run("touch \"Car_3 PlayerCar(Clone)\" Destination", "wait 0.1");
        Assert.True(Active("MissionCompFailPanel/Completed") && !Active("TargetCar"));
        // After a fresh City(), Mission1_7 completes at Destination in DefaultCar0.
        City();
        StartMission("Mission1_7");
        EnterCar("DefaultCar0");
        Run("touch DefaultCar0 Destination", "wait 0.1");
        Assert.True(Active("MissionCompFailPanel/Completed"));
    }

    [Fact]
    public void TrafficFurtherThanOneHundredFiftyMetresIsSwitchedOffAfterTenSeconds()
    {
        City();
        // Three spawned cars, named near, atTheLine and far for their distance from the player's
        // spot at (15, 0, 45).
        GameObject near = Find("TrafficSpawner/Spawners1/5").GetComponent<TrafficSystemVehicleSpawner>().runTimeVehiclesSpawned[0];
        GameObject atTheLine = Find("TrafficSpawner/Spawners1/6").GetComponent<TrafficSystemVehicleSpawner>().runTimeVehiclesSpawned[0];
        GameObject far = Find("TrafficSpawner/Spawners2/0").GetComponent<TrafficSystemVehicleSpawner>().runTimeVehiclesSpawned[0];
        Run("move Player 15 0 45", "wait 9.9");
        // At 9.9 s all three are on. By 10.1 s atTheLine and far are off, so a car at the line
        // counts as too far.
        Assert.True(near.activeSelf && atTheLine.activeSelf && far.activeSelf);
        Run("wait 0.2");
        Assert.True(near.activeSelf && !atTheLine.activeSelf && !far.activeSelf);
        // After moving to (170, 0, 15), the switch shows within 0.1 s, with no new ten-second
        // wait.
        Run("move Player 170 0 15", "wait 0.1");
        Assert.True(!near.activeSelf && far.activeSelf);
    }

    [Fact]
    public void APedestrianNodeInTheCarCameraSpawnsAPedestrianWhileFewerThanThreeAreVisible()
    {
        City();
        EnterCar("DefaultCar0");
        // RCCcam touching PedestrianNode tags it Node. After 0.1 s three active objects are tagged
        // Pedestrian.
        Run("wait 0.1", "touch RCCcam PedestrianNode");
        Assert.Equal("Node", Find("PedestrianNode").tag);
        Run("wait 0.1");
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Pedestrian").Length);
        // A second node touch, with Mission1_1/Icon also touched, still leaves three. Only active
        // objects are counted.
        Run("leave RCCcam PedestrianNode", "touch RCCcam Mission1_1/Icon", "touch RCCcam PedestrianNode", "wait 0.1");
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Pedestrian").Length);
        Run("leave RCCcam PedestrianNode");
        Assert.Equal("Untagged", Find("PedestrianNode").tag);
    }

    [Fact]
    public void PdeadMarksTheDeadAndPulledfromCarRemovesTheDriver()
    {
        City();
        // Pdead's enter sets isDead, and pulledfromCar's exit removes DefaultCar0/Driver within
        // 0.04 s.
        Run("state Pedestrian1 Pdead enter", "state DefaultCar0/Driver pulledfromCar exit", "wait 0.04");
        Assert.True(Find("Pedestrian1").GetComponent<Animator>().GetBool("isDead"));
        Assert.False(Find("DefaultCar0/Driver"));
        // With Driver removed from the children, Doors is DefaultCar0's first child.
        Assert.Equal("Doors", Find("DefaultCar0").transform.GetChild(0).name);
    }
}
