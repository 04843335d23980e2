/*
 * Builds the city gameplay scene. It creates a GameManager object and fills the fields of its
 * GameManagerScript with the player, cameras, HUD and mission panels, prefabs, mission spots and
 * traffic made here, so later code reaches them through those fields. Objects come from the Scene
 * helpers, which return each object so calls can nest. Missions lie on a grid: four levels 300
 * units apart in x, with eight missions per level 30 units apart in z. Each mission's type, time
 * limit, spots and extra objects follow from its level and number. Much of the scene starts
 * hidden, and under Missions only Level1 starts active.
 */
using UnityEngine;
using UnityEngine.UI;
using static Scene;

public static class CityScene
{
    /// <summary>
    /// Eight player-car prefab names, one for each NewCar slot, filled in order below.
    /// </summary>
    static readonly string[] NewCarNames = { "Car_1 PlayerCar", "Car_3 PlayerCar", "C5 Player", "Car_9 PlayerCar", "Car_11 PlayerCar", "Car_17 PlayerCar", "C20 Player", "C22 Player" };
    /// <summary>
    /// Six traffic prefab names; the spawner grid below cycles through them by index modulo 6.
    /// </summary>
    static readonly string[] TrafficNames = { "Car_3 Traffic", "C5 Traffic", "Car_11 Traffic Car", "Car_17 TrafficCar", "C20 Traffic", "C22 Traffic" };
    /// <summary>
    /// Panel names in mission-type order: index t - 1 is the panel for type t, matching the seven
    /// panel fields assigned below.
    /// </summary>
    static readonly string[] PanelNames = { "ShootMissionPanel", "DrivebyMissionPanel", "CarRobberyMissionPanel", "TargetKillerMissionPanel", "KillToLiveMissionPanel", "DriveAndCollectMissionPanel", "FastFuriousMissionPanel" };
    /// <summary>
    /// Time limit per mission type, indexed by type minus one; a type 3 mission gets 120.
    /// </summary>
    static readonly float[] MissionTimes = { 60, 60, 120, 90, 90, 120, 90 };

    /// <summary>
    /// Order matters where a later step reads an earlier one, as when the player's seat points are
    /// read from the first default car.
    /// </summary>
    public static void Build()
    {
        var gm = Make("GameManager").AddComponent<GameManagerScript>();
        // Placed at (2, 0, 30), the same point as the PlayerSpot of level 1 mission 1 (icon at x
        // 0, z 30, spot at x + 2).
        gm.Player = Place(Make("Player"), 2, 30);
        gm.Player.tag = "Player";
        var player = gm.Player.AddComponent<PlayerScripting>();
        player.THealth = 100;
        gm.Player.AddComponent<Animator>();
        gm.Player.AddComponent<Rigidbody>();
        gm.Player.AddComponent<CapsuleCollider>();
        // Weapon and costume groups are children of the player, each holding hidden numbered
        // children such as Pistol0..Pistol2; only Costumes starts active.
        gm.Pistol = Models("Pistol", 3, gm.Player);
        gm.Rifle = Models("Rifle", 3, gm.Player);
        gm.Shotgun = Models("Shotgun", 2, gm.Player);
        gm.Costumes = Models("Costumes", 3, gm.Player, true);
        gm.selectedObject = Make("Terrain").transform;
        gm.selectedObject.tag = "terrain";

        gm.PersonCam = Make("PersonCam");
        gm.PersonCam.tag = "MainCamera";
        gm.PersonCam.AddComponent<Camera>();
        // Both cameras carry the MainCamera tag; RCCcam starts hidden, so PersonCam is the only
        // active one at load.
        gm.RCCcam = Make("RCCcam", null, false);
        gm.RCCcam.tag = "MainCamera";
        gm.RCCcam.AddComponent<Camera>();
        gm.RCCcam.AddComponent<RCC_Camera>();
        gm.RCCcam.AddComponent<Collider>();
        var carCam = gm.RCCcam.AddComponent<CarCamScript>();
        // Seven citizen prefabs built with the same helper as the scene's walkers but at the
        // origin, then handed to Engine.Prefab.
        carCam.Pedestrian = new GameObject[7];
        for (int i = 0; i < 7; i++) carCam.Pedestrian[i] = Prefab(Pedestrian("Citizen" + (i + 1), 0, 0));
        // Three pedestrian nodes with colliders at x -20 and z 60, 120 and 180.
        foreach (float z in new[] { 60f, 120f, 180f }) Place(Make("PedestrianNode"), -20, z).AddComponent<Collider>();
        // The chained assignment puts both cameras at (0, 50, 0).
        gm.PersonCam.transform.position = gm.RCCcam.transform.position = new Vector3(0, 50, 0);
        gm.MiniMaps = Make("MiniMaps");
        gm.MiniMaps.AddComponent<bl_MiniMap>();
        gm.MiniMaps.AddComponent<bl_MMCompass>();

        gm.CF2panel = Make("CF2panel");
        gm.Punch = Make("Punch", gm.CF2panel);
        // Of the control buttons only Punch starts active.
        gm.Fire = Make("Fire", gm.CF2panel, false);
        gm.Reload = Make("Reload", gm.CF2panel, false);
        gm.EnterDoor = Make("EnterDoor", gm.CF2panel, false);
        gm.WeaponImage = Make("WeaponImage");
        gm.WeaponImage.AddComponent<Image>();
        // Ammo count labels start empty and hidden.
        gm.PBtext = Label("PBtext", gm.WeaponImage, "", false);
        gm.SBtext = Label("SBtext", gm.WeaponImage, "", false);
        gm.RBtext = Label("RBtext", gm.WeaponImage, "", false);
        // Weapon sprites in the order fists, pistol, shotgun, rifle.
        gm.WeaponSprites = Sprites("Fists", "PistolSprite", "ShotgunSprite", "RifleSprite");
        gm.HealthImage = Make("HealthImage");
        gm.HealthBar = Make("HealthBar", gm.HealthImage).AddComponent<Image>();
        gm.HealthText = Label("HealthText", gm.HealthImage);
        gm.HealthBoosterText = Label("HealthBoosterText", gm.HealthImage);
        gm.RCCcanvas = Make("RCCcanvas", null, false);
        gm.RepairBar = Make("RepairBar", gm.RCCcanvas).AddComponent<Image>();
        gm.RepairText = Label("RepairText", gm.RCCcanvas);
        gm.RepairBoosterText = Label("RepairBoosterText", gm.RCCcanvas);
        gm.DroppedInfoText = Label("DroppedInfoText", null, "", false);
        gm.StartPanel = Make("StartPanel");
        gm.ExitHelpB = Make("ExitHelpB", null, false);
        gm.GetOutToStartMission = Make("GetOutToStartMission", null, false);
        gm.SetControlsPanel = Make("SetControlsPanel", null, false);
        // Passing true gives each control-choice button an Animator besides its Button.
        gm.steeringControl = Button("steeringControl", gm.SetControlsPanel, true);
        gm.ButtonControl = Button("ButtonControl", gm.SetControlsPanel, true);
        gm.PausePanel = Make("PausePanel", null, false);
        gm.GiveUpButton = Make("GiveUpButton", gm.PausePanel);
        gm.CriticalHealthPanel = Make("CriticalHealthPanel", null, false);
        gm.CriticalTimePanel = Make("CriticalTimePanel", null, false);
        gm.DeadMissionFailPanel = Make("DeadMissionFailPanel", null, false);

        gm.Objective = Make("Objective", null, false);
        gm.ObjectiveText = Label("ObjectiveText", gm.Objective);
        gm.TimeText = Label("TimeText", gm.Objective);
        gm.KilledText = Label("KilledText", gm.Objective, "", false);
        gm.TargetCar = Make("TargetCar", gm.Objective, false);
        gm.TargetCar.AddComponent<Image>();
        // Both car verdict markers under TargetCar start hidden.
        Make("RightCar", gm.TargetCar, false);
        Make("WrongCar", gm.TargetCar, false);
        gm.CarRobbery = Sprites("RobberyCar1", "RobberyCar2", "RobberyCar3", "RobberyCar4");
        gm.MissionCompFailPanel = Make("MissionCompFailPanel", null, false);
        // Three hidden stars, MCFstars0..MCFstars2, under an active group.
        gm.MCFstars = Models("MCFstars", 3, gm.MissionCompFailPanel, true);
        Make("Failed", gm.MissionCompFailPanel, false);
        Make("Completed", gm.MissionCompFailPanel, false);
        // TargetText sits inside a Targets container that starts hidden and is made inline here.
        gm.TargetText = Label("TargetText", Make("Targets", gm.MissionCompFailPanel, false));
        gm.MFCtitleText = Label("MFCtitleText", gm.MissionCompFailPanel);
        gm.TimeLeftText = Label("TimeLeftText", gm.MissionCompFailPanel);
        gm.TotalGameTimeText = Label("TotalGameTimeText", gm.MissionCompFailPanel);
        gm.TotalGameKillsText = Label("TotalGameKillsText", gm.MissionCompFailPanel);
        gm.RetryButton = Make("RetryButton", gm.MissionCompFailPanel);
        gm.MainMenuButton = Make("MainMenuButton", gm.MissionCompFailPanel);

        var panels = new GameObject[7];
        // Seven mission panels, all hidden, in PanelNames order.
        for (int i = 0; i < 7; i++) panels[i] = Make(PanelNames[i], null, false);
        gm.ShootMissionPanel = panels[0];
        gm.DrivebyMissionPanel = panels[1];
        gm.CarRobberyMissionPanel = panels[2];
        gm.TargetKillerMissionPanel = panels[3];
        gm.KillToLiveMissionPanel = panels[4];
        gm.DriveAndCollectMissionPanel = panels[5];
        gm.FastFuriousMissionPanel = panels[6];
        // Labels adds one same-named label to each panel, so each of these arrays is parallel to
        // panels: element i belongs to mission type i + 1.
        gm.TotalPBulletsText = Labels("TotalPBulletsText", panels, "");
        gm.TotalSBulletsText = Labels("TotalSBulletsText", panels, "");
        gm.TotalRBulletsText = Labels("TotalRBulletsText", panels, "");
        gm.BuyPAmmoCash = Labels("BuyPAmmoCash", panels, "");
        gm.BuySAmmoCash = Labels("BuySAmmoCash", panels, "");
        gm.BuyRAmmoCash = Labels("BuyRAmmoCash", panels, "");
        // Reward labels start with fixed text: 1000 and 1500 cash and 4 gold.
        gm.RewardedCash1Star = Labels("RewardedCash1Star", panels, "1000");
        gm.RewardedCash2Star = Labels("RewardedCash2Star", panels, "1500");
        gm.RewardedGold = Labels("RewardedGold", panels, "4");
        gm.Stars = new GameObject[7];
        // Each panel gets an active Stars group with four hidden children, Stars0..Stars3.
        for (int i = 0; i < 7; i++) gm.Stars[i] = Models("Stars", 4, panels[i], true);

        gm.MapImage = Make("MapImage", null, false);
        gm.MapTotalStars = Label("MapTotalStars", gm.MapImage);
        gm.MapTotalCash = Label("MapTotalCash", gm.MapImage);
        gm.MapTotalCoins = Label("MapTotalCoins", gm.MapImage);
        gm.MapMissions = Make("MapMissions", gm.MapImage);
        // 32 map buttons, MapMission1..MapMission32, one per mission (4 levels times 8).
        for (int i = 0; i < 32; i++) Button("MapMission" + (i + 1), gm.MapMissions);

        // Pickup prefabs, told apart by the tag Cash or Bullets.
        gm.DroppedCash = Prefab(Item("DroppedCash", "Cash"));
        gm.DroppedBullets = Prefab(Item("DroppedBullets", "Bullets"));
        gm.NewCar = new GameObject[8];
        // Eight player-car prefabs with no parent, tagged PlayerCar.
        for (int i = 0; i < 8; i++) gm.NewCar[i] = Prefab(Car(NewCarNames[i], "PlayerCar", null));
        gm.DefaultCar = Make("DefaultCar");
        // Three hidden default cars built as children of DefaultCar.
        for (int i = 0; i < 3; i++) Car("DefaultCar" + i, "DefaultCar", gm.DefaultCar).SetActive(false);
        // Reads the seat points of DefaultCar0, so this must follow the loop above. The player
        // holds the same GameObjects the car does.
        player.PlayerPos = gm.DefaultCar.transform.GetChild(0).GetComponent<GetInCar>().PlayerPos;
        player.PlayerOpenDoorPos = gm.DefaultCar.transform.GetChild(0).GetComponent<GetInCar>().PlayerOpenDoorPos;

        gm.Missions = Make("Missions");
        gm.MissionDependentObjects = Make("MissionDependentObjects");
        // Sized for four levels: 32 mission icons (8 each), 8 destinations (types 3 and 7 in each
        // level) and 4 checkpoint sets (type 6 in each level).
        gm.MMitemsArray = new GameObject[32];
        gm.DestinationArray = new GameObject[8];
        gm.CheckPooints = new GameObject[4];
        for (int level = 1; level <= 4; level++)
        {
            // Only Level1 under Missions starts active. Every Level group under
            // MissionDependentObjects is active, but each mission's Objects child starts hidden.
            var missions = Make("Level" + level, gm.Missions, level == 1);
            var objects = Make("Level" + level, gm.MissionDependentObjects);
            for (int mission = 1; mission <= 8; mission++)
            {
                // Grid position: level 2 mission 3 gives x 300 and z 90.
                float x = (level - 1) * 300, z = mission * 30;
                // Missions 1 to 7 get types 1 to 7 and mission 8 wraps back to type 1, so each
                // level has type 1 twice and every other type once.
                int type = (mission - 1) % 7 + 1;
                var spots = Make("Mission" + level + "_" + mission, missions);
                var icon = Place(Make("Icon", spots), x, z);
                // Slot (level - 1) * 8 + mission - 1, ranging from 0 to 31; level 2 mission 3
                // fills slot 10.
                gm.MMitemsArray[(level - 1) * 8 + mission - 1] = icon;
                icon.AddComponent<bl_MiniMapItem>();
                icon.AddComponent<Collider>();
                var data = icon.AddComponent<MissionIconScripting>();
                data.Mno = mission;
                data.Mtype = type;
                data.Lno = level;
                // Mission 8, being type 1, gets 60.
                data.Mtime = MissionTimes[type - 1];
                // Marker on the icon, with PlayerSpot 2 units and CarSpot 6 units further along x.
                Place(Make("Marker", spots), x, z);
                Place(Make("PlayerSpot", spots), x + 2, z);
                Place(Make("CarSpot", spots), x + 6, z);
                var mObjects = Make("Objects" + level + "_" + mission, objects, false);
                // Types 3 and 7 get a tagged Destination 100 units along x.
                if (type == 3 || type == 7)
                {
                    var destination = Place(Make("Destination", mObjects), x + 100, z);
                    destination.tag = "Destination";
                    destination.AddComponent<Collider>();
                    destination.AddComponent<bl_MiniMapItem>();
                    // Two slots per level, even for type 3 and odd for type 7; level 3 type 7
                    // fills slot 5. Each slot is filled once, since each type appears once per
                    // level.
                    gm.DestinationArray[(level - 1) * 2 + (type == 7 ? 1 : 0)] = destination;
                }
                if (type == 4 || type == 5)
                {
                    // Types 4 and 5 get a target leader with damage 10 and a non-target gangster
                    // with damage 5. Only type 4 uses the Enemy tag, which is what makes Enemy add
                    // a minimap item.
                    Enemy("GangLeader", mObjects, type == 4 ? "Enemy" : "Enemy2", true, 10, x + 20, z);
                    Enemy("Gangster", mObjects, type == 4 ? "Enemy" : "Enemy2", false, 5, x + 22, z + 4);
                }
                if (type == 6)
                {
                    // Type 6 appears once per level, so each level fills its own CheckPooints
                    // slot.
                    gm.CheckPooints[level - 1] = Make("CheckPoints", mObjects);
                    // 22 checkpoints 10 apart in z starting at the mission's z, with only
                    // CheckPoint0 active. For level 1 mission 6 (x 0, z 180) they run at x 10 from
                    // z 180 to 390. The tag is set through the returned collider.
                    for (int i = 0; i < 22; i++) Place(Make("CheckPoint" + i, gm.CheckPooints[level - 1], i == 0), x + 10, z + 10 * i).AddComponent<Collider>().tag = "CheckPoint";
                    // Finish lies 20 past the last checkpoint, at z + 230.
                    Place(Make("Finish", mObjects), x + 10, z + 230).AddComponent<Collider>().tag = "Finish";
                }
            }
        }

        gm.TrafficSpawner = Make("TrafficSpawner");
        var traffic = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // Six traffic prefabs tagged Car, each with a collider.
            traffic[i] = Prefab(Make(TrafficNames[i]));
            traffic[i].tag = "Car";
            traffic[i].AddComponent<Collider>();
        }
        // Four groups of seven spawners, one group per level column at x group * 300 + 15, spaced
        // 30 apart in z from 15.
        for (int group = 0; group < 4; group++)
        {
            var spawners = Make("Spawners" + (group + 1), gm.TrafficSpawner);
            // Each spawner gets a single prefab chosen by (group * 7 + i) % 6: group 0 uses 0..5
            // and then 0 again, and group 1 starts at 1.
            for (int i = 0; i < 7; i++)
                Place(Make("Spawner", spawners), group * 300 + 15, i * 30 + 15).AddComponent<TrafficSystemVehicleSpawner>().vehiclePrefabs = new[] { traffic[(group * 7 + i) % 6] };
        }

        gm.carMusic = Make("carMusic");
        // Five car tracks, CarMusic0..CarMusic4, then WalkingMusic as the sixth child.
        for (int i = 0; i < 6; i++) Make(i < 5 ? "CarMusic" + i : "WalkingMusic", gm.carMusic).AddComponent<AudioSource>();
        gm.SoundEffects = Make("SoundEffects");
        // Fourteen sound-effect sources, SoundEffect0..SoundEffect13.
        for (int i = 0; i < 14; i++) Make("SoundEffect" + i, gm.SoundEffects).AddComponent<AudioSource>();
        gm.Level1Colliders = Make("Level1Colliders");
        gm.Level2Colliders = Make("Level2Colliders");
        gm.Level3Colliders = Make("Level3Colliders");
        // Star requirements for levels 2, 3 and 4; the coin requirements are half of these by
        // integer division: 6, 15 and 25.
        int[] required = { 12, 30, 50 };
        for (int level = 2; level <= 4; level++)
        {
            var unlock = Make("Level" + level + "Lock").AddComponent<UnlockLevel>();
            unlock.ReqStars = required[level - 2];
            unlock.ReqCoins = required[level - 2] / 2;
        }

        // Two walkers placed in the scene itself, unlike the citizen prefabs.
        Pedestrian("Pedestrian1", 10, 30);
        Pedestrian("Pedestrian2", 14, 60);
        var building = Make("Building").AddComponent<DayNightBuilding>();
        // Index 0 is windows and index 1 walls in all three arrays; both materials start on their
        // day textures.
        building.mat = new[] { new Material { name = "Windows" }, new Material { name = "Walls" } };
        building.DayT = new[] { new Texture { name = "WindowsDay" }, new Texture { name = "WallsDay" } };
        building.NightT = new[] { new Texture { name = "WindowsNight" }, new Texture { name = "WallsNight" } };
        building.mat[0].mainTexture = building.DayT[0];
        building.mat[1].mainTexture = building.DayT[1];
        Make("FPSCounter").AddComponent<FPSCounter>();
        // TargetArrow at (0, 0, 10), with a Marker child that carries RotateTarget.
        Make("Marker", Place(Make("TargetArrow"), 0, 10)).AddComponent<RotateTarget>();
    }

    /// <summary>
    /// Hands the object to Engine.Prefab and returns the same object so calls can nest.
    /// </summary>
    static GameObject Prefab(GameObject go)
    {
        Engine.Prefab(go);
        return go;
    }

    /// <summary>
    /// One label per parent, all with the same name and text; element i sits under parents[i].
    /// </summary>
    static Text[] Labels(string name, GameObject[] parents, string text)
    {
        var labels = new Text[parents.Length];
        for (int i = 0; i < parents.Length; i++) labels[i] = Label(name, parents[i], text);
        return labels;
    }

    static GameObject Item(string name, string tag)
    {
        var item = Make(name);
        item.tag = tag;
        item.AddComponent<Collider>();
        item.AddComponent<DroppedItemScripting>();
        return item;
    }

    /// <summary>
    /// Car hierarchy: a Driver child with an Animator, Doors/LeftDoor tagged LeftDoor at x -1,
    /// PlayerPos at the car's own position and PlayerOpenDoorPos at x -2. Both seat points are
    /// stored on GetInCar, and positions are set as world positions.
    /// </summary>
    static GameObject Car(string name, string tag, GameObject parent)
    {
        var car = Make(name, parent);
        car.tag = tag;
        Make("Driver", car).AddComponent<Animator>();
        var door = Place(Make("LeftDoor", Make("Doors", car)), -1, 0);
        door.tag = "LeftDoor";
        door.AddComponent<Collider>();
        var getIn = car.AddComponent<GetInCar>();
        getIn.PlayerPos = Make("PlayerPos", car);
        getIn.PlayerOpenDoorPos = Place(Make("PlayerOpenDoorPos", car), -2, 0);
        // The car controller starts disabled; Host's show prints driven only once it is enabled.
        car.AddComponent<RCC_CarControllerV3>().enabled = false;
        car.AddComponent<Animator>();
        car.AddComponent<bl_MiniMapItem>();
        car.AddComponent<Collider>();
        return car;
    }

    /// <summary>
    /// Walker at (x, 0, z) tagged Pedestrian, with a hidden Marker child.
    /// </summary>
    static GameObject Pedestrian(string name, float x, float z)
    {
        var pedestrian = Place(Make(name), x, z);
        pedestrian.tag = "Pedestrian";
        pedestrian.AddComponent<PedestrianScripting>();
        pedestrian.AddComponent<PedestrianObject>();
        pedestrian.AddComponent<Animator>();
        pedestrian.AddComponent<CapsuleCollider>();
        Make("Marker", pedestrian, false);
        return pedestrian;
    }

    /// <summary>
    /// Enemy at (x, 0, z) with the given tag, target flag and damage, plus a hidden Marker child;
    /// only the Enemy tag gets a minimap item.
    /// </summary>
    static void Enemy(string name, GameObject parent, string tag, bool isTarget, int damage, float x, float z)
    {
        var enemy = Place(Make(name, parent), x, z);
        enemy.tag = tag;
        var script = enemy.AddComponent<EnemyScripting>();
        script.isTarget = isTarget;
        script.Damage = damage;
        enemy.AddComponent<Animator>();
        enemy.AddComponent<Collider>();
        if (tag == "Enemy") enemy.AddComponent<bl_MiniMapItem>();
        Make("Marker", enemy, false);
    }
}
