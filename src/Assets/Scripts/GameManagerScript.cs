/*
 * Runs the gameplay scene: it seeds first-launch save data, restores the last mission spawn,
 * drives the mission timer and win/loss decisions, and handles weapon switching and auto-aim input
 * each frame. Start prepares the scene once. Update then polls PlayerPrefs, tagged scene objects
 * and CF2Input every frame and updates UI, animator flags and mission state from them. UI buttons
 * feed the Select* methods, MissionPanelData and StartMission, and those calls must come in that
 * order because StartMission reads the chosen level, mission, type and time. Earned stars, cash
 * and coins are kept in Ostars/Ocash/OCoin and are written to PlayerPrefs only when the "Cont"
 * button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using ControlFreak2;
/// <summary>
/// Other scripts reach this component through the static instance set in Start, and through the
/// static mission and ownership flags, which outlive a scene reload.
/// </summary>
public class GameManagerScript : MonoBehaviour
{

    /// <summary>
    /// Copy of the "IsFirstTime" PlayerPrefs key: 0 on a fresh install, 1 once Start has seeded the
    /// starting stock.
    /// </summary>
    public int firstTime;
    /// <summary>
    /// Stays true until Aim first finds a target. After that, every Aim call turns aiming on even
    /// when no target is found.
    /// </summary>
    public bool firstTimeAim;
    /// <summary>
    /// Set to true by GetInCarPointerUp. Nothing in this class clears it.
    /// </summary>
    public bool OpenDoorTrigger;
    public static bool isFirstTime;
    public Text DroppedInfoText;
    public bl_MiniMapItem MMitem;
    public bl_MiniMapItem DCarMItem;
    public bl_MiniMapItem MTitem;
    /// <summary>
    /// Refilled every frame with the active "Enemy"-tagged objects. Update hides their marker
    /// child, and "Cont" hides their minimap items.
    /// </summary>
    public GameObject[] MMTargetArray;
    /// <summary>
    /// Rebuilt every frame from the "Enemy2", "Pedestrian" and "Car" tags. Only active objects are
    /// found, so traffic that the distance culling has switched off is missing from AllTrafficCars.
    /// </summary>
    public GameObject[] AllEnemies,AllPedestrians,AllTrafficCars;
    public GameObject[] VisiblePedestrians;
    public GameObject[] MMitemsArray;
    public GameObject[] DestinationArray;
    /// <summary>
    /// Singleton reference assigned in Start and used by this class and by other scripts.
    /// </summary>
    public static GameManagerScript instance;
    /// <summary>
    /// Static, so these keep their values across scene loads. Start forces OwnPistol to true on
    /// every load, but OwnRifle and OwnShotgun are only read here.
    /// </summary>
    public static bool PlayerInCar ,OwnPistol , OwnShotgun , OwnRifle;
    /// <summary>
    /// Recomputed every frame from the "Level2Lock".."Level4Lock" keys, where a stored 1 means
    /// unlocked.
    /// </summary>
    public static bool  Level2Locked, Level3Locked, Level4Locked;
    /// <summary>
    /// MissionNo and LevelNo are 1-based, and StartMission subtracts 1 to index the Missions
    /// hierarchy. MissionType 1 to 7 selects the objective text and the win rules.
    /// </summary>
    public static int MissionNo, MissionType, LevelNo;
    /// <summary>
    /// Seconds left in the running mission. The countdown runs only while MStarted is true, and it
    /// stops while Time.timeScale is 0 because deltaTime is then 0.
    /// </summary>
    public static float MissionTime;
    public bool MPopen, MStarted;
    /// <summary>
    /// wasDead is set by DeadMissionFail and cleared by "Cont", which also restores health.
    /// DontNeedRevive blocks the low-time revive panel until StartMission clears it.
    /// </summary>
    public bool wasDead , DontNeedRevive;
    public GameObject ExitHelpB;
    public GameObject ShootMissionPanel, DrivebyMissionPanel, CarRobberyMissionPanel, TargetKillerMissionPanel, KillToLiveMissionPanel, DriveAndCollectMissionPanel, FastFuriousMissionPanel, MissionCompFailPanel, DeadMissionFailPanel, CriticalHealthPanel, CriticalTimePanel, PausePanel, SetControlsPanel;
    /// <summary>
    /// Each array is written at indices 0 to 6 by MissionPanelData, so each needs at least seven
    /// entries. The reward texts are parsed back into numbers when a mission completes.
    /// </summary>
    public Text[] TotalPBulletsText, TotalSBulletsText, TotalRBulletsText, BuyPAmmoCash, BuyRAmmoCash, BuySAmmoCash, RewardedCash1Star, RewardedCash2Star , RewardedGold;
    /// <summary>
    /// Each Stars entry needs children 0 to 3, because the child whose index equals the best star
    /// count for the mission is the one shown.
    /// </summary>
    public GameObject [] Stars ,CheckPooints;
    public Text  MapTotalStars, MapTotalCash, MapTotalCoins;
    public GameObject RCCcam , RCCcanvas;
    public GameObject CF2panel;
    public GameObject PersonCam, Player, Pistol ,  Rifle, Shotgun, MiniMaps, MapImage, Objective, DefaultCar, WeaponImage, Punch, Fire, Reload, EnterDoor , Aimbtn, ExitDoor, HealthImage,GiveUpButton;
    public Image HealthBar , RepairBar;
    public Text HealthText, RepairText, HealthBoosterText, RepairBoosterText;
    public Sprite[] WeaponSprites;
    public GameObject[] NewCar;
    /// <summary>
    /// The has* flags are rebuilt every frame from weaponIndex and mirrored into Player animator
    /// booleans.
    /// </summary>
    public bool hasPistol, hasShotgun, hasRifle, isAiming, isShooting, TargetLocked;
    public int shots, hits;
    /// <summary>
    /// 0 is unarmed (punch), 1 pistol, 2 shotgun and 3 rifle, following the mapping in Update.
    /// </summary>
    public int weaponIndex;
    public Text PBtext, RBtext, SBtext, ObjectiveText, TimeText, TimeLeftText, TargetText, KilledText, MFCtitleText, TotalGameTimeText, TotalGameKillsText;
    public Transform selectedObject;
    public GameObject Pedestrian, MCFstars, DroppedCash, DroppedBullets, TargetCar, Missions, MissionDependentObjects, MapMissions, DefCar, TrafficSpawner;
    /// <summary>
    /// T* is the stored reserve read from PlayerPrefs every frame. C* is the loaded magazine, shown
    /// as "C/T" in the HUD.
    /// </summary>
    public int TPbullets, TRbullets, TSbullets, CPbullets, CRbullets, CSbullets;
    /// <summary>
    /// Minutes and seconds of MissionTime for the HUD. Tmins/Tsec hold the same split of the total
    /// session time.
    /// </summary>
    public int Mins, Sec;
    public int Tmins, Tsec;
    /// <summary>
    /// Unscaled sum of frame deltaTime since Start. It pauses whenever timeScale is 0.
    /// </summary>
    private float TotalGameTimeFloat;
    /// <summary>
    /// TotalTime is MissionTime captured by StartMission. It is the baseline for the star
    /// thresholds: remaining seconds are compared with it for most missions, and the kill count for
    /// types 1 and 2.
    /// </summary>
    public int TotalTime, TargetKilled, TotalGameTime, TotalGameKills, TotalHealthBooster, TotalRepairKit;
    public bool MissionComp;
    /// <summary>
    /// Rewards earned by the current mission, committed to PlayerPrefs only by the "Cont" button.
    /// </summary>
    public int Ostars, Ocash, OCoin;
    public Sprite[] CarRobbery;
    public GameObject newobj;
    public GameObject Level1Colliders, Level2Colliders, Level3Colliders;
    /// <summary>
    /// Becomes true 10 seconds after Start through StartDelayTimeFunc, and only then does Update
    /// begin distance-culling traffic.
    /// </summary>
    public bool StartDelayTime;
    public GameObject walkingmusic, carMusic, SoundEffects;
    public GameObject steeringControl , ButtonControl;
    public GameObject StartPanel , Costumes, RetryButton, MainMenuButton;
    /// <summary>
    /// Rerolled every frame to 0..4, since Random.Range excludes an int upper bound. "Cont" uses it
    /// to pick one of the five car music sources.
    /// </summary>
    public int RandMusic;
    public GameObject GetOutToStartMission;
    void Start()
    {
       

        // Audio follows the main-menu music setting. Unity keeps AudioListener.pause as global
        // state, and "MainMenu" resets it.
        AudioListener.pause = !MainMenuScripting.Music;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        firstTimeAim = true;
        // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install takes the first
        // branch. That branch stores starting ammo and 150 cash, then marks the install as seen.
        firstTime = PlayerPrefs.GetInt("IsFirstTime");
        if (firstTime == 0)
        {
            print("1sttime");
            PlayerPrefs.SetInt("IsFirstTime", 1);
            PlayerPrefs.SetInt("PBullets", 50);
            PlayerPrefs.SetInt("SBullets", 30);
            PlayerPrefs.SetInt("RBullets", 60);
            PlayerPrefs.SetInt("TotalCash", 150); //Firsttimegamecash
            isFirstTime = true;
        }
        else if (firstTime == 1)
        {
            isFirstTime = false;
        }

        // Hides the three result stars on the completion panel so no earlier result shows through.
        for (int i = 0; i < 3; i++)
        {
            MCFstars.transform.GetChild(i).gameObject.SetActive(false);
        }
        // The help/start panel closes itself after 5 seconds, and traffic culling is enabled after
        // 10.
        Invoke("DestroyStartPanel", 5);

        StartDelayTime = false;
        Invoke("StartDelayTimeFunc", 10.0f);
        // Activates the car, pistol and costume variants chosen in the main menu by child index.
        // Each index must be smaller than the child count of its parent.
        DefaultCar.transform.GetChild(MainMenuScripting.CurrentCar).gameObject.SetActive(true);
        Pistol.transform.GetChild(MainMenuScripting.CurrentPistol).gameObject.SetActive(true);


        if (OwnRifle)
        {
            Rifle.transform.GetChild(MainMenuScripting.CurrentRifle).gameObject.SetActive(true);
        }
        if ( OwnShotgun)
        {
            Shotgun.transform.GetChild(MainMenuScripting.CurrentShotgun).gameObject.SetActive(true);
        }

            // The Missions hierarchy is level, then mission. Within a mission, child 2 is the
            // player spawn and child 3 is the default car spawn. The LastPlayed keys hold
            // zero-based indices written by StartMission, and they default to 0 on first launch,
            // which means the first mission of the first level.
            DefCar = GameObject.FindGameObjectWithTag("DefaultCar");
            Player.transform.position = Missions.transform.GetChild(PlayerPrefs.GetInt("LastPlayedLevel")).gameObject.transform.GetChild(PlayerPrefs.GetInt("LastPlayedMission")).gameObject.transform.GetChild(2).gameObject.transform.position;
            DefCar.transform.position = Missions.transform.GetChild(PlayerPrefs.GetInt("LastPlayedLevel")).gameObject.transform.GetChild(PlayerPrefs.GetInt("LastPlayedMission")).gameObject.transform.GetChild(3).gameObject.transform.position;
        

        Costumes.transform.GetChild(MainMenuScripting.CurrentCostume).gameObject.SetActive(true);

        TotalGameTimeFloat = 0;
        TotalGameKills = 0;

        DontNeedRevive = false;
        wasDead = false;

        // DefCar has to be found before its minimap item can be read. That item is hidden at
        // mission start and shown again by "Cont".
        DCarMItem = DefCar.GetComponent<bl_MiniMapItem>();
        // All 32 map mission buttons start enabled. Update disables them while a mission timer
        // runs, and "Cont" enables them again.
        for (int i = 0; i < 32; i++)
        {

            MapMissions.transform.GetChild(i).GetComponent<Button>().interactable = true;
        }
        DCarMItem.ShowItem();

        Ostars = 0;
        Ocash = 0;
        OCoin = 0;

        MissionComp = false;
        MainMenuScripting.IsStore = false;
        MPopen = false;
        MStarted = false;
        PlayerInCar = false;
        OwnPistol = true;
        // Update dereferences instance, so it relies on Unity running Start before the first
        // Update.
        instance = this;
        TargetLocked = false;
        shots = 0;
        hits = 0;
        weaponIndex = 0;
        // Magazines hold at most 5 pistol rounds, 1 shotgun shell and 10 rifle rounds. For
        // example, with 3 pistol rounds in reserve CPbullets becomes 3, and with 50 it becomes 5.
        CPbullets = Mathf.Min(5, PlayerPrefs.GetInt("PBullets"));
        CSbullets = 1;
        CRbullets = Mathf.Min(10, PlayerPrefs.GetInt("RBullets"));

        AdsManager.Instance.Nativealargedestroy();
        AdsManager.Instance.HideBanner();
    }

    void Update()
    {
        // The steering choice is reread from PlayerPrefs every frame, so a change made with the
        // "SteeringControl" button takes effect on the next frame.
        if (PlayerPrefs.GetInt("SteeringControl") == 1)
        {
            RCC_Settings.Instance.useSteeringWheelForSteering = true;
        }
        else
        {
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
        }

        // Schedules the one-second auto-hide for the drop message. The IsInvoking check stops a
        // new Invoke being queued on every frame while the text is visible.
        if (instance.DroppedInfoText.gameObject.activeSelf && !IsInvoking("DestroyInfoText"))
        {
            Invoke("DestroyInfoText", 1);
        }

        // The currently selected control scheme button is made non-interactable and animated as
        // selected. The other one stays clickable.
        if (PlayerPrefs.GetInt("SteeringControl") == 1)
        {
            steeringControl.GetComponent<Button>().interactable = false;
            steeringControl.GetComponent<Animator>().SetBool("selected",true);
            
        }
        else
        {
            steeringControl.GetComponent<Button>().interactable = true;
            steeringControl.GetComponent<Animator>().SetBool("selected", false);

        }
        if (PlayerPrefs.GetInt("ButtonControl") == 1)
        {
            ButtonControl.GetComponent<Button>().interactable = false;
            ButtonControl.GetComponent<Animator>().SetBool("selected", true);           

        }
        else
        {
            ButtonControl.GetComponent<Button>().interactable = true;
            ButtonControl.GetComponent<Animator>().SetBool("selected", false);

        }
        RandMusic = Random.Range(0, 5);        
        newobj = GameObject.FindGameObjectWithTag("Car");


        // Traffic culling goes over 4 spawner groups with 7 spawners each. Vehicles within 150
        // units of the player are activated and the rest are deactivated, and destroyed entries
        // (null) are skipped.
        if (StartDelayTime)
        {

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    foreach (GameObject go in TrafficSpawner.transform.GetChild(i).gameObject.transform.GetChild(j).gameObject.GetComponent<TrafficSystemVehicleSpawner>().runTimeVehiclesSpawned)
                    {
                        if (go != null)
                        {
                            if (Vector3.Distance(Player.transform.position, go.transform.position) < 150.0f)
                            {
                                go.SetActive(true);
                            }
                            else
                            {
                                go.SetActive(false);
                            }

                        }
                    }
                }
            }
        }

        // This turns on the owned rifle variant and the whole Shotgun object. The weaponIndex
        // block further down sets the final active state of Pistol, Rifle and Shotgun for this
        // frame.
        if (OwnRifle)
        {
            Rifle.transform.GetChild(MainMenuScripting.CurrentRifle).gameObject.SetActive(true);
        }
        if ( OwnShotgun)
        {
            Shotgun.SetActive(true);
        }

        // Booster and repair kit counts are reloaded from PlayerPrefs every frame. BoostHealth and
        // RepairCar work on these copies and write them back.
        TotalHealthBooster = PlayerPrefs.GetInt("HealthBoosters");
        TotalRepairKit = PlayerPrefs.GetInt("RepairKits");
        HealthBoosterText.text = TotalHealthBooster.ToString();
        RepairBoosterText.text = TotalRepairKit.ToString();

        // Session clock: 125.7 s gives TotalGameTime 125, Tmins 2 and Tsec 5, shown as "2:5"
        // because seconds are not zero-padded.
        TotalGameTimeFloat += Time.deltaTime;
        TotalGameTime = (int)TotalGameTimeFloat;
        Tmins = TotalGameTime /60;
        Tsec = TotalGameTime % 60;
        TotalGameTimeText.text = Tmins +":"+Tsec;
        TotalGameKillsText.text = TotalGameKills.ToString();
        VisiblePedestrians = GameObject.FindGameObjectsWithTag("Pedestrian");

        // These tag queries run every frame, and their results are used by the marker-hiding loops
        // below and by "Cont".
        MMTargetArray = GameObject.FindGameObjectsWithTag("Enemy");
        AllEnemies = GameObject.FindGameObjectsWithTag("Enemy2");
        AllPedestrians = GameObject.FindGameObjectsWithTag("Pedestrian");
        AllTrafficCars = GameObject.FindGameObjectsWithTag("Car");
        if (isAiming)
        {
            Player.GetComponent<Animator>().SetBool("IsStrafing", true);

        }
        else if (!isAiming)
        {
            Player.GetComponent<Animator>().SetBool("IsStrafing", false);
        }

        // The cast applies before the division: 75.4 s becomes 75, so Mins is 1 and Sec is 15.
        Mins = (int)MissionTime / 60;
        Sec = (int)MissionTime % 60;
        TimeText.text = "Time Left: " + Mins + ":" + Sec;
        KilledText.text = "Killed: " + TargetKilled;

        // Under 11 seconds left, the low-time revive offer opens and the game pauses. This is
        // skipped if the player declined revives or a result panel is already up. Because the
        // timer is frozen while paused, the offer stays until ReviveTime or "DontRevive" closes
        // it.
        if (MStarted)
        {
            if (MissionTime < 11.0f)
            {
                if (!DontNeedRevive && !DeadMissionFailPanel.activeSelf && !MissionCompFailPanel.activeSelf && !CriticalTimePanel.activeSelf)
                {
                    CriticalTimePanel.SetActive(true);
                    Time.timeScale = 0;
                    AdsManager.Instance.ShowBannerAtTop();
                }
                
            }
        }
     

        // The timer counts down only while above 0, so it can end slightly negative on its last
        // frame. The map mission buttons stay locked while it runs.
        if (MStarted)
        {
            if (MissionTime > 0.0f)
            {
                MissionTime -= Time.deltaTime;
                for (int i = 0; i < 32; i++)
                {

                    MapMissions.transform.GetChild(i).GetComponent<Button>().interactable = false;
                }
            }
        }
        TimeLeftText.text = ((int)MissionTime).ToString();
        TargetText.text = TargetKilled.ToString();

        // Chooses which stamp on the result panel is visible, child 2 for complete and child 1 for
        // failed. This runs every frame whether or not the panel is showing.
        if (MissionComp)
        {
            if (MissionCompFailPanel)
            {
                MissionCompFailPanel.transform.GetChild(2).gameObject.SetActive(true);
                MissionCompFailPanel.transform.GetChild(1).gameObject.SetActive(false);
                for (int i = 0; i < 5; i++)
                {
                    instance.carMusic.transform.GetChild(i).GetComponent<AudioSource>().Stop();
                }
                MainMenuButton.SetActive(true);
                RetryButton.SetActive(false);
            }
        }
        else if(!MissionComp)
        {
            if (MissionCompFailPanel)
            {
                MissionCompFailPanel.transform.GetChild(1).gameObject.SetActive(true);
                MissionCompFailPanel.transform.GetChild(2).gameObject.SetActive(false);
                MainMenuButton.SetActive(true);
                RetryButton.SetActive(false);
            }
        }

        // When time runs out, kill missions (types 1 and 2) count as complete if at least one
        // target was killed and fail with zero kills. Every other type fails on timeout unless
        // MissionComp is already true.
        if (MStarted)
        {
            if (MissionTime <= 0.0f)
            {
                if (MissionType == 1 || MissionType == 2)
                {
                    if (TargetKilled > 0 && !MissionCompFailPanel.activeSelf)
                    {
                        // Setting MissionComp here lets the reward block below award stars on this
                        // same frame.
                        MissionComp = true;
                       
                    }
                    else if (TargetKilled == 0 && !MissionComp)
                    {
                        if (!MissionCompFailPanel.activeSelf)
                        {
                            // Failure sequence: show the fail stamp, freeze time, stop all five
                            // car music sources, end the mission and pull the player out of any
                            // car.
                            MissionCompFailPanel.SetActive(true);
                            MissionCompFailPanel.transform.GetChild(1).gameObject.SetActive(true);
                            print("MF2");
                            TargetText.gameObject.transform.parent.gameObject.SetActive(true);
                            Time.timeScale = 0;
                            for (int i = 0; i < 5; i++)
                            {
                                instance.carMusic.transform.GetChild(i).GetComponent<AudioSource>().Stop();
                            }
                            MStarted = false;

                            if (PlayerInCar)
                            {
                                ExitCarButton();
                            }
                            AdsManager.Instance.LevelFail();
                            AdsManager.Instance.ShowBannerAtTop();
                        }
                    }
                }
                else if (MissionType != 1 && MissionType != 2 && !MissionComp)
                {
                    if (!MissionCompFailPanel.activeSelf)
                    {
                        MissionCompFailPanel.SetActive(true);
                        MissionCompFailPanel.transform.GetChild(1).gameObject.SetActive(true);
                        Time.timeScale = 0;
                        TargetCar.SetActive(false);
                        print("MF");
                        MStarted = false;
                        for (int i = 0; i < 5; i++)
                        {
                            instance.carMusic.transform.GetChild(i).GetComponent<AudioSource>().Stop();
                        }
                        if (PlayerInCar)
                        {
                            ExitCarButton();
                        }
                        AdsManager.Instance.LevelFail();
                        AdsManager.Instance.ShowBannerAtTop();
                    }
                }
            }
        }


        // Rewards for non-kill missions are based on remaining time against TotalTime, using
        // integer division. With TotalTime 120: 60 s or more gives 3 stars and gold, 40 to 59
        // gives 2 stars and cash, and more than 0 but under 40 gives 1 star. The inactive-panel
        // check makes this run once, because the panel is opened right after.
        if (MissionComp && (MissionType != 1 && MissionType != 2))
        {
            if (!MissionCompFailPanel.activeSelf)
            {
                MStarted = false;
                if (MissionTime >= (TotalTime / 2))
                {
                    MCFstars.transform.GetChild(0).gameObject.SetActive(true);
                    MCFstars.transform.GetChild(1).gameObject.SetActive(true);
                    MCFstars.transform.GetChild(2).gameObject.SetActive(true);
                    // Reward amounts are parsed from the texts that MissionPanelData filled for
                    // the current level. int.Parse throws if a text is not a number.
                    OCoin = int.Parse(RewardedGold[1].text);
                    Ostars = 3;
                }
                else if (MissionTime >= (TotalTime / 3) && MissionTime < (TotalTime / 2))
                {
                    MCFstars.transform.GetChild(0).gameObject.SetActive(true);
                    MCFstars.transform.GetChild(1).gameObject.SetActive(true);
                    Ocash = int.Parse(RewardedCash2Star[1].text);
                    Ostars = 2;
                }
                else if (MissionTime > 0 && MissionTime < (TotalTime / 3))
                {
                    MCFstars.transform.GetChild(0).gameObject.SetActive(true);
                    Ocash = int.Parse(RewardedCash1Star[1].text);
                    Ostars = 1;
                }
                MissionCompFailPanel.SetActive(true);
                MissionCompFailPanel.transform.GetChild(2).gameObject.SetActive(true);
                Time.timeScale = 0;
               
                AdsManager.Instance.ShowBannerAtTop();
                AdsManager.Instance.LevelComplete();
            }
        }
        else if (MissionComp && (MissionType == 1 || MissionType == 2))
        {
            if (!MissionCompFailPanel.activeSelf)
            {
                MStarted = false;
                if (TargetKilled >= (TotalTime / 2))
                {
                    MCFstars.transform.GetChild(0).gameObject.SetActive(true);
                    MCFstars.transform.GetChild(1).gameObject.SetActive(true);
                    MCFstars.transform.GetChild(2).gameObject.SetActive(true);
                    OCoin = int.Parse(RewardedGold[1].text);
                    Ostars = 3;
                }
                else if (TargetKilled >= (TotalTime / 3) && TargetKilled < (TotalTime / 2))
                {
                    MCFstars.transform.GetChild(0).gameObject.SetActive(true);
                    MCFstars.transform.GetChild(1).gameObject.SetActive(true);
                    Ocash = int.Parse(RewardedCash2Star[2].text);
                    Ostars = 2;
                }
                else if (TargetKilled > 0 && TargetKilled < (TotalTime / 3))
                {
                    MCFstars.transform.GetChild(0).gameObject.SetActive(true);
                    Ocash = int.Parse(RewardedCash1Star[1].text);
                    Ostars = 1;
                }

                TargetText.gameObject.transform.parent.gameObject.SetActive(true);
                MissionCompFailPanel.SetActive(true);
                MissionCompFailPanel.transform.GetChild(2).gameObject.SetActive(true);
                SoundEffects.transform.GetChild(1).gameObject.GetComponent<AudioSource>().Play();
                Time.timeScale = 0;

               
                AdsManager.Instance.LevelComplete();
                AdsManager.Instance.ShowBannerAtTop();
            }
        }

        // The objective and result title are rewritten every frame from MissionType. Values
        // outside 1 to 7 leave them unchanged.
        if (MissionType == 1)
        {
            ObjectiveText.text = "Shoot as many Pedestrians as possible";
            MFCtitleText.text = "Shoot & Kill";
        }
        else if (MissionType == 2)
        {
            ObjectiveText.text = "Driveby Kill as many Pedestrians as possible";
            MFCtitleText.text = "Drive & Kill";
        }
        else if (MissionType == 3)
        {
            ObjectiveText.text = "Steal and deliver the shown Car";
            MFCtitleText.text = "Car Robbery";
        }
        else if (MissionType == 4)
        {
            ObjectiveText.text = "Kill the Gang Leader";
            MFCtitleText.text = "Target Killer";
        }
        else if (MissionType == 5)
        {
            ObjectiveText.text = "Find and Kill The Gang Leader";
            MFCtitleText.text = "Kill Or Die";
        }
        else if (MissionType == 6)
        {
            ObjectiveText.text = "Drive Through the Checkpoints.";
            MFCtitleText.text = "Drive to Finish Marker";
        }
        else if (MissionType == 7)
        {
            ObjectiveText.text = "By any means Reach the Destination.";
            MFCtitleText.text = "Fast & Furious";
        }


        // Ammo reserves are reread every frame, so purchases and spending elsewhere show up on the
        // next frame.
        TPbullets = PlayerPrefs.GetInt("PBullets");
        TSbullets = PlayerPrefs.GetInt("SBullets");
        TRbullets = PlayerPrefs.GetInt("RBullets");

        // MapData runs before the lock flags below are refreshed, so on each frame it uses the
        // previous frame's lock state.
        MapData();

        // A stored 1 unlocks the level: the boundary colliders of the level before it are removed
        // and the new level's mission group is activated. A locked level keeps its colliders but
        // does not deactivate the mission group.
        if (PlayerPrefs.GetInt("Level2Lock") == 1)
        {
            Level2Locked = false;
            Level1Colliders.SetActive(false);
            Missions.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            Level2Locked = true;
            Level1Colliders.SetActive(true);
        }
        if (PlayerPrefs.GetInt("Level3Lock") == 1)
        {
            Level3Locked = false;
            Level2Colliders.SetActive(false);
            Missions.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            Level3Locked = true;
            Level2Colliders.SetActive(true);
        }
        if (PlayerPrefs.GetInt("Level4Lock") == 1)
        {
            Level4Locked = false;
            Level3Colliders.SetActive(false);
            Missions.transform.GetChild(3).gameObject.SetActive(true);
        }
        else
        {
            Level4Locked = true;
            Level3Colliders.SetActive(true);
        }

        // CF2Input's Mouse4 key selects a target: a ray from the pointer picks selectedObject.
        // This needs a camera tagged MainCamera.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (CF2Input.GetKeyDown(KeyCode.Mouse4))
        {
            if (Physics.Raycast(ray, out hit))
                selectedObject = hit.transform;
        }


        // selectedObject must never be null here. While it points at a pedestrian or enemy, the
        // target is locked and Aim runs on every frame. AimToIdle ends this by pointing
        // selectedObject at the terrain.
        if (selectedObject.gameObject.tag == "Pedestrian")
        {
            TargetLocked = true;
            Aim();
        }
        else if (selectedObject.gameObject.tag == "Enemy2")
        {
            TargetLocked = true;
            Aim();
        }
        else if (selectedObject.gameObject.tag == "Enemy")
        {
            TargetLocked = true;
            Aim();
        }


        // The marker (child 0) is hidden on every tagged target except the selected one, so only
        // the locked target keeps its marker.
        for (int i = 0; i < MMTargetArray.Length; i++)
        {
            if (selectedObject != MMTargetArray[i].gameObject.transform)
            {

                MMTargetArray[i].gameObject.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < AllEnemies.Length; i++)
        {
            if (selectedObject != AllEnemies[i].gameObject.transform)
            {

                AllEnemies[i].gameObject.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < AllPedestrians.Length; i++)
        {
            if (selectedObject != AllPedestrians[i].gameObject.transform)
            {

                AllPedestrians[i].gameObject.transform.GetChild(0).gameObject.SetActive(false);
            }
        }


        // HUD shows magazine over reserve, for example "5/50".
        PBtext.text = CPbullets + "/" + TPbullets;
        RBtext.text = CRbullets + "/" + TRbullets;
        SBtext.text = CSbullets + "/" + TSbullets;
        // Applies weaponIndex: it sets the HUD sprite, highlights WeaponImage child 0, 1 or 2 for
        // pistol, shotgun or rifle, sets the has* flags and shows only the matching weapon model.
        if (weaponIndex == 0)
        {
            WeaponImage.GetComponent<Image>().sprite = WeaponSprites[0];
            WeaponImage.transform.GetChild(1).gameObject.SetActive(false);
            WeaponImage.transform.GetChild(2).gameObject.SetActive(false);
            WeaponImage.transform.GetChild(0).gameObject.SetActive(false);
            hasPistol = false;
            hasRifle = false;
            hasShotgun = false;
            Pistol.SetActive(false);
            Rifle.SetActive(false);
            Shotgun.SetActive(false);
        }
        else if (weaponIndex == 1)
        {
            WeaponImage.GetComponent<Image>().sprite = WeaponSprites[1];
            WeaponImage.transform.GetChild(1).gameObject.SetActive(false);
            WeaponImage.transform.GetChild(2).gameObject.SetActive(false);
            WeaponImage.transform.GetChild(0).gameObject.SetActive(true);
            hasPistol = true;
            hasRifle = false;
            hasShotgun = false;
            Pistol.SetActive(true);
            Rifle.SetActive(false);
            Shotgun.SetActive(false);
        }
        else if (weaponIndex == 2)
        {
            WeaponImage.GetComponent<Image>().sprite = WeaponSprites[2];
            WeaponImage.transform.GetChild(0).gameObject.SetActive(false);
            WeaponImage.transform.GetChild(2).gameObject.SetActive(false);
            WeaponImage.transform.GetChild(1).gameObject.SetActive(true);
            hasPistol = false;
            hasRifle = false;
            hasShotgun = true;
            Pistol.SetActive(false);
            Rifle.SetActive(false);
            Shotgun.SetActive(true);
        }
        else if (weaponIndex == 3)
        {
            WeaponImage.GetComponent<Image>().sprite = WeaponSprites[3];
            WeaponImage.transform.GetChild(0).gameObject.SetActive(false);
            WeaponImage.transform.GetChild(1).gameObject.SetActive(false);
            WeaponImage.transform.GetChild(2).gameObject.SetActive(true);
            hasPistol = false;
            hasRifle = true;
            hasShotgun = false;
            Pistol.SetActive(false);
            Rifle.SetActive(true);
            Shotgun.SetActive(false);

        }
        // Q cycles backwards. With every weapon owned: 0→3→2→1→0. Pistol only: 1↔0. Pistol and
        // rifle: 0→3→1→0. Pistol and shotgun: 0→2→1→0. AimToIdle runs first so the old weapon's
        // aim pose is cleared.
        if (CF2Input.GetKeyDown(KeyCode.Q))
        {
          
           

            AimToIdle();
            if (weaponIndex == 0 && OwnRifle )
            {
                weaponIndex = 3;
            }
            else if (OwnPistol && !OwnRifle && !OwnShotgun && weaponIndex == 1)
            {
                weaponIndex--;
            }
            else if (OwnPistol && !OwnRifle && !OwnShotgun && weaponIndex == 0)
            {
                weaponIndex = 1;
            }
            else if (OwnPistol && OwnRifle && !OwnShotgun && weaponIndex == 3)
            {
                weaponIndex = weaponIndex - 2;
            }
            else if (OwnPistol && !OwnRifle && OwnShotgun && weaponIndex == 0)
            {
                weaponIndex = 2;
            }

            else
            {
                weaponIndex--;
            }

        }
        // E cycles forwards, and 3 always wraps to 0. With every weapon owned: 0→1→2→3→0. Pistol
        // only: 0↔1. Pistol and rifle: 0→1→3→0. Pistol and shotgun: 0→1→2→0.
        if (CF2Input.GetKeyDown(KeyCode.E))
        {
            AimToIdle();
            if (weaponIndex == 3)
            {
                weaponIndex = 0;
            }
            else if (OwnPistol && !OwnRifle && !OwnShotgun && weaponIndex == 0)
            {
                weaponIndex++;
            }
            else if (OwnPistol && !OwnRifle && !OwnShotgun && weaponIndex == 1)
            {
                weaponIndex = 0;
            }
            else if (OwnPistol && OwnRifle && !OwnShotgun && weaponIndex == 1)
            {
                weaponIndex = weaponIndex + 2;
            }
            else if (OwnPistol && !OwnRifle && OwnShotgun && weaponIndex == 2)
            {
                weaponIndex = 0;
            }
            else
            {
                weaponIndex++;
            }
        }

        // Mouse2 starts aiming only on foot, when not already aiming and when at least one active
        // pedestrian exists.
        if (GameObject.FindGameObjectWithTag("Pedestrian"))
        {
            if (CF2Input.GetKeyDown(KeyCode.Mouse2) && !PlayerInCar && !isAiming )
            {
                    Aim();
            }
        }
        // Leaving aim always makes the player physical again and drops any target lock, which
        // undoes the kinematic hold used for unarmed close contact.
        if (!isAiming)
        {
            instance.Player.GetComponent<Rigidbody>().isKinematic = false;
            TargetLocked = false;
        }

        // Mouse1 toggles between aiming and idle.
        if (CF2Input.GetKeyDown(KeyCode.Mouse1))
        {
            if (!isAiming )
            {
                Aim();
            }
            else
            {
                AimToIdle();
            }
        }

        
        // While aiming on foot, the target is either the first active pedestrian or the locked
        // selection. The player is turned toward it on the horizontal plane, because y is zeroed
        // before LookRotation. Pedestrians whose animator "dead" flag is set are ignored.
        if (isAiming && !PlayerInCar )
        {
            if (GameObject.FindGameObjectWithTag("Pedestrian") && !TargetLocked)
            {
                Pedestrian = GameObject.FindGameObjectWithTag("Pedestrian");

            }
            else if (TargetLocked)
            {
                Pedestrian = selectedObject.gameObject;

            }
            if (Pedestrian.gameObject)
            {
                if (Pedestrian.gameObject.tag == "Pedestrian")
                {
                    if (!Pedestrian.gameObject.GetComponent<Animator>().GetBool("dead"))
                    {
                        Vector3 direc = Pedestrian.transform.position - Player.transform.position;
                        direc.y = 0;
                        Player.transform.rotation = Quaternion.LookRotation(direc);
                        Pedestrian.transform.GetChild(0).gameObject.SetActive(true);
                        if (Vector3.Distance(Player.transform.position, Pedestrian.transform.position) <= 3.0f)
                        {
                            if (hasPistol || hasRifle || hasShotgun)
                            {
                                if (!Pedestrian.GetComponent<Animator>().GetBool("Terrified") && !Pedestrian.transform.GetChild(0).gameObject.activeSelf)
                                {
                                    AimToIdle();
                                }
                            }
                        }

                        // Unarmed within 1 unit, the player's rigidbody turns kinematic so it
                        // doesn't shove the target. Beyond 1 unit it becomes physical again.
                        if (Vector3.Distance(Player.transform.position, Pedestrian.gameObject.transform.position) <= 1.00f && !hasPistol && !hasRifle && !hasShotgun)
                        {
                            instance.Player.GetComponent<Rigidbody>().isKinematic = true;
                        }
                        else if (Vector3.Distance(Player.transform.position, Pedestrian.transform.position) > 1.00f)
                        {
                            instance.Player.GetComponent<Rigidbody>().isKinematic = false;
                        }
                        // Unarmed within 3 units, with the marker showing, Mouse2 terrifies the
                        // pedestrian and disables its PedestrianObject component.
                        if (Vector3.Distance(Player.transform.position, Pedestrian.transform.position) <= 3f && !hasPistol && !hasRifle && !hasShotgun && Pedestrian.transform.GetChild(0).gameObject.activeSelf && CF2Input.GetKeyDown(KeyCode.Mouse2))
                        {
                            print("hello");
                            Pedestrian.GetComponent<Animator>().SetBool("Terrified", true);
                            Pedestrian.GetComponent<PedestrianObject>().enabled = false;
                        }

                        print(Pedestrian.name);
                    }
                }
            }


        }

        // On foot, Mouse0 first enters aim. Once aiming, it fires the current weapon's animator
        // trigger, and only if its magazine is not empty.
        if (CF2Input.GetKeyDown(KeyCode.Mouse0) && !PlayerInCar )
        {
            if (!isAiming)
            {
                Aim();
            }
            else
            {
                if (hasPistol)
                {

                    if (CPbullets > 0)
                    {
                        Player.GetComponent<Animator>().SetTrigger("PShoot");
                     
                    }
                }
                else if (hasRifle)
                {
                    if (CRbullets > 0)
                    {
                        Player.GetComponent<Animator>().SetTrigger("RShoot");
                     
                    }
                }
                else if (hasShotgun)
                {

                    if (CSbullets > 0)
                    {
                        Player.GetComponent<Animator>().SetTrigger("SShoot");
                      
                    }
                }
            }
        }



        // Mirrors the weapon flags into the Player animator so the matching pose and layers play.
        if (hasPistol == true)
        {
            Player.GetComponent<Animator>().SetBool("hasPistol", true);
        }
        else
        {
            Player.GetComponent<Animator>().SetBool("hasPistol", false);
        }


        if (hasRifle == true)
        {
            Player.GetComponent<Animator>().SetBool("hasRifle", true);
        }
        else
        {
            Player.GetComponent<Animator>().SetBool("hasRifle", false);
        }
        if (hasShotgun == true)
        {
            Player.GetComponent<Animator>().SetBool("hasShotgun", true);
        }
        else
        {
            Player.GetComponent<Animator>().SetBool("hasShotgun", false);
        }

        // With any gun equipped, the Fire and Reload buttons replace the Punch button.
        if (hasPistol == true || hasRifle == true || hasShotgun == true)
        {
            Punch.SetActive(false);
            Fire.SetActive(true);
            Reload.SetActive(true);

        }
        else
        {
            Punch.SetActive(true);
            Fire.SetActive(false);
            Reload.SetActive(false);
        }


    }


    /// <summary>
    /// Invoked by Start after 10 seconds, and enables traffic culling in Update.
    /// </summary>
    public void StartDelayTimeFunc()
    {
        StartDelayTime = true;
    }

    /// <summary>
    /// Shows the death panel and ends the mission without pausing time. wasDead tells "Cont" to
    /// restore health and clear the dead state.
    /// </summary>
    public void DeadMissionFail()
    {
        DeadMissionFailPanel.SetActive(true);
        MStarted = false;
        wasDead = true;
        DontNeedRevive = false;
        AdsManager.Instance.LevelFail();
        AdsManager.Instance.ShowBannerAtTop();
    }

    /// <summary>
    /// MFstamp shows the fail stamp (child 1) and MCstamp shows the complete stamp (child 2) of the
    /// result panel.
    /// </summary>
    public void MFstamp()
    {
        MissionCompFailPanel.transform.GetChild(1).gameObject.SetActive(true);
    }
    public void MCstamp()
    {
        MissionCompFailPanel.transform.GetChild(2).gameObject.SetActive(true);
    }

    /// <summary>
    /// Targets are searched in order: pedestrian, then "Enemy2", and "Enemy" only when no "Enemy2"
    /// exists. The pedestrian and "Enemy2" checks can both run, and the later rotation wins. A
    /// locked selection overrides both. FindGameObjectWithTag returns only active objects or null.
    /// </summary>
    public void Aim()
    {


        if (GameObject.FindGameObjectWithTag("Pedestrian") != null && !TargetLocked)
        {
            if (GameObject.FindGameObjectWithTag("Pedestrian").activeSelf)
            {

                Vector3 direc = GameObject.FindGameObjectWithTag("Pedestrian").transform.position - Player.transform.position;
                direc.y = 0;
                Player.transform.rotation = Quaternion.LookRotation(direc);
                GameObject.FindGameObjectWithTag("Pedestrian").transform.GetChild(0).gameObject.SetActive(true);
                print("pedestrian= " + GameObject.FindGameObjectWithTag("Pedestrian").gameObject.name);
                if (firstTimeAim)
                {
                    isAiming = true;
                }
                firstTimeAim = false;
            }
        }

        if (GameObject.FindGameObjectWithTag("Enemy2") != null && !TargetLocked && GameObject.FindGameObjectWithTag("Enemy2").activeSelf)
        {
            Vector3 direc = GameObject.FindGameObjectWithTag("Enemy2").transform.position - Player.transform.position;
            direc.y = 0;
            Player.transform.rotation = Quaternion.LookRotation(direc);
            GameObject.FindGameObjectWithTag("Enemy2").transform.GetChild(0).gameObject.SetActive(true);

            print("Enemy2= " + GameObject.FindGameObjectWithTag("Enemy2").gameObject.name);
            if (firstTimeAim)
            {
                isAiming = true;
            }
            firstTimeAim = false;

        }
        else if (GameObject.FindGameObjectWithTag("Enemy") != null && !TargetLocked)
        {
            if (GameObject.FindGameObjectWithTag("Enemy").activeSelf)
            {

                Vector3 direc = GameObject.FindGameObjectWithTag("Enemy").transform.position - Player.transform.position;
                direc.y = 0;
                Player.transform.rotation = Quaternion.LookRotation(direc);
                GameObject.FindGameObjectWithTag("Enemy").transform.GetChild(0).gameObject.SetActive(true);

                print("Enemy= " + GameObject.FindGameObjectWithTag("Enemy").gameObject.name);
                if (firstTimeAim)
                {
                    isAiming = true;
                }
                firstTimeAim = false;
            }
        }

        // The locked target always turns on aiming and marks firstTimeAim as used, even on the
        // very first call.
        if (TargetLocked && selectedObject.gameObject.activeSelf)
        {
            Vector3 direc = selectedObject.position - Player.transform.position;
            direc.y = 0;
            Player.transform.rotation = Quaternion.LookRotation(direc);
            selectedObject.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            print("1");
            firstTimeAim = false;
            isAiming = true;

        }


        // Once any target has been found, this block turns aiming on and sets the pose flag for
        // the held weapon, or the unarmed "isAiming" flag.
        if (!firstTimeAim)
        {

            isAiming = true;
            if (hasPistol)
            {
                Player.GetComponent<Animator>().SetBool("PAim", true);
            }
            if (hasRifle)
            {
                Player.GetComponent<Animator>().SetBool("RAim", true);
            }
            if (hasShotgun)
            {
                Player.GetComponent<Animator>().SetBool("SAim", true);
            }
            if (!hasRifle && !hasPistol && !hasShotgun)
            {
                Player.GetComponent<Animator>().SetBool("isAiming", true);
                print("2");
            }
        }
    }

    /// <summary>
    /// Hides the current target's marker, clears all aim animator flags, resets shot and hit
    /// counters and drops the lock. Pointing selectedObject at the "terrain"-tagged object stops
    /// Update from relocking. That object must exist and be active, or FindGameObjectWithTag
    /// returns null and .transform throws.
    /// </summary>
    public void AimToIdle()
    {
        if (!TargetLocked && GameObject.FindGameObjectWithTag("Pedestrian"))
        {
            GameObject.FindGameObjectWithTag("Pedestrian").transform.GetChild(0).gameObject.SetActive(false);

        }
        else if (TargetLocked && selectedObject.gameObject.tag == "Pedestrian")
        {
            selectedObject.gameObject.transform.GetChild(0).gameObject.SetActive(false);

        }
        if (TargetLocked && selectedObject.gameObject.tag == "Enemy")
        {
            selectedObject.gameObject.transform.GetChild(0).gameObject.SetActive(false);

        }
        if (TargetLocked && selectedObject.gameObject.tag == "Enemy2")
        {
            selectedObject.gameObject.transform.GetChild(0).gameObject.SetActive(false);

        }
        Player.GetComponent<Animator>().SetBool("PAim", false);
        Player.GetComponent<Animator>().SetBool("RAim", false);
        Player.GetComponent<Animator>().SetBool("SAim", false);
        Player.GetComponent<Animator>().SetBool("isAiming", false);
        isAiming = false;
        shots = 0;
        hits = 0;
        TargetLocked = false;
        selectedObject = GameObject.FindGameObjectWithTag("terrain").transform;
    }

    /// <summary>
    /// Leaving the car is handled by the RCC controller on the car that PlayerScripting.instance
    /// records.
    /// </summary>
    public void ExitCarButton()
    {

        PlayerScripting.instance.Car.GetComponent<RCC_CarControllerV3>().GetOutOfCar();

    }

    /// <summary>
    /// The star total is shown against 24 stars per unlocked level: 8 missions at up to 3 stars
    /// each, which matches the 8-per-level key in the MStars formula. The highest unlocked level
    /// sets the cap, for example 48 when only level 2 is unlocked.
    /// </summary>
    public void MapData()
    {
        MapTotalCash.text = PlayerPrefs.GetInt("TotalCash").ToString();
        MapTotalCoins.text = PlayerPrefs.GetInt("TotalCoins").ToString();
        if (Level2Locked && Level3Locked && Level4Locked)
        {
            MapTotalStars.text = PlayerPrefs.GetInt("TotalStars") + "/" + 24;
        }
        else if (!Level4Locked)
        {
            MapTotalStars.text = PlayerPrefs.GetInt("TotalStars") + "/" + 96;
        }
        else if (!Level3Locked)
        {
            MapTotalStars.text = PlayerPrefs.GetInt("TotalStars") + "/" + 72;
        }
        else if (!Level2Locked)
        {
            MapTotalStars.text = PlayerPrefs.GetInt("TotalStars") + "/" + 48;
        }
    }

    /// <summary>
    /// During a car robbery mission the target car image is hidden while the map is open and shown
    /// again when it closes.
    /// </summary>
    public void ShowMap()
    {
        MapImage.SetActive(true);
        if (MStarted && MissionType == 3)
        {
            TargetCar.SetActive(false);
        }
    }
    public void HideMap()
    {
        MapImage.SetActive(false);
        if (MStarted && MissionType == 3)
        {
            TargetCar.SetActive(true);
        }
    }
    /// <summary>
    /// Fills seven copies of the ammo shop rows. Caps are 150 pistol, 80 shotgun and 300 rifle.
    /// Each row shows reserve over missing rounds, and the price to top up is 1, 3 or 2 cash per
    /// round. For example, 120 rifle rounds leaves 180 missing and costs 360.
    /// </summary>
    public void MissionPanelData()
    {
        for (int i = 0; i < 7; i++)
        {
            TotalPBulletsText[i].text = TPbullets + "/" + (150 - TPbullets);
            BuyPAmmoCash[i].text = (150 - TPbullets).ToString();

            if (OwnShotgun)
            {
                TotalSBulletsText[i].text = TSbullets + "/" + (80 - TSbullets);
                BuySAmmoCash[i].text = ((80 - TSbullets) * 3).ToString();
            }
            else
            {
                TotalSBulletsText[i].text = 0 + "/" + 0;
                BuySAmmoCash[i].text = 0.ToString();
            }
            if (OwnRifle)
            {
                TotalRBulletsText[i].text = TRbullets + "/" + (300 - TRbullets);
                BuyRAmmoCash[i].text = ((300 - TRbullets) * 2).ToString();
            }
            else
            {
                TotalRBulletsText[i].text = 0 + "/" + 0;
                BuyRAmmoCash[i].text = 0.ToString();
            }


        }

        // The best-star key is "MStars" + (MissionNo + (LevelNo - 1) * 8), so level 2 mission 3
        // reads "MStars11". The value (0 to 3) picks which star child to show.
        print("AchievedStars"+PlayerPrefs.GetInt("MStars" + (MissionNo + (LevelNo - 1) * 8)));
        for (int i = 0; i < 7; ++i)
            Stars[i].transform.GetChild(PlayerPrefs.GetInt("MStars" + (MissionNo + (LevelNo - 1) * 8))).gameObject.SetActive(true);

        // Opens the briefing panel for the selected mission type, showing the banner only when the
        // panel was closed.
        if (MissionType == 1)
        {
            if (!ShootMissionPanel.activeSelf)
            {
                ShootMissionPanel.SetActive(true);
                AdsManager.Instance.ShowBannerAtTop();
            }
        }
        else if (MissionType == 2)
        {
            if (!DrivebyMissionPanel.activeSelf)
            {
                DrivebyMissionPanel.SetActive(true);
                AdsManager.Instance.ShowBannerAtTop();
            }
        }

        else if (MissionType == 3)
        {
            if (!CarRobberyMissionPanel.activeSelf)
            {
                CarRobberyMissionPanel.SetActive(true);
                AdsManager.Instance.ShowBannerAtTop();
            }
        }
        else if (MissionType == 4)
        {
            if (!TargetKillerMissionPanel.activeSelf)
            {
                TargetKillerMissionPanel.SetActive(true);
                AdsManager.Instance.ShowBannerAtTop();
            }
        }

        else if (MissionType == 5)
        {
            if (!KillToLiveMissionPanel.activeSelf)
            {
                KillToLiveMissionPanel.SetActive(true);
                AdsManager.Instance.ShowBannerAtTop();
            }
        }

        else if (MissionType == 6)
        {
            if (!DriveAndCollectMissionPanel.activeSelf)
            {
                DriveAndCollectMissionPanel.SetActive(true);
                AdsManager.Instance.ShowBannerAtTop();
            }
        }
        else if (MissionType == 7)
        {
            if (!FastFuriousMissionPanel.activeSelf)
            {
                FastFuriousMissionPanel.SetActive(true);
                AdsManager.Instance.ShowBannerAtTop();
            }
        }


        // Reward texts per level are read back when stars are awarded. Levels 1, 2 and 3 have
        // fixed values, and any other LevelNo leaves the texts as they were.
        if (LevelNo == 1)
        {
            for (int i = 0; i < 7; i++)
            {
                RewardedCash1Star[i].text = 150.ToString();
                RewardedCash2Star[i].text = 300.ToString();
                RewardedGold[i].text = 1.ToString();
            }
        }
        else if (LevelNo == 2)
        {
            for (int i = 0; i < 7; i++)
            {
                RewardedCash1Star[i].text = 250.ToString();
                RewardedCash2Star[i].text = 500.ToString();
                RewardedGold[i].text = 2.ToString();
            }
        }
        else if (LevelNo == 3)
        {
            for (int i = 0; i < 7; i++)
            {
                RewardedCash1Star[i].text = 500.ToString();
                RewardedCash2Star[i].text = 750.ToString();
                RewardedGold[i].text = 3.ToString();
            }
        }
    }
    /// <summary>
    /// BPAmmoText, BSAmmoText and BRAmmoText refresh the shop rows after a purchase. They are
    /// delayed through Invoke so the reserves that Update rereads from PlayerPrefs have caught up.
    /// </summary>
    void BPAmmoText()
    {
        for (int i = 0; i < 7; i++)
        {
            BuyPAmmoCash[i].text = (150 - TPbullets).ToString();
            TotalPBulletsText[i].text = TPbullets + "/" + (150 - TPbullets);
        }
    }
    void BSAmmoText()
    {
        for (int i = 0; i < 7; i++)
        {
            TotalSBulletsText[i].text = TSbullets + "/" + (80 - TSbullets);
            BuySAmmoCash[i].text = (80 - TSbullets).ToString();
        }
    }
    void BRAmmoText()
    {
        for (int i = 0; i < 7; i++)
        {
            TotalRBulletsText[i].text = TRbullets + "/" + (300 - TRbullets);
            BuyRAmmoCash[i].text = (300 - TRbullets).ToString();
        }
    }

    /// <summary>
    /// The price is read back from the displayed text at index 1, and the pistol buys one round per
    /// cash, which brings the reserve to 150. For example, 50 rounds costs 100 and ends at 150.
    /// Nothing is bought unless cash covers the full price.
    /// </summary>
    public void BuyPistolAmmo()
    {
        if (OwnPistol == true)
        {
            if (PlayerPrefs.GetInt("TotalCash") >= int.Parse(BuyPAmmoCash[1].text))
            {
                PlayerPrefs.SetInt("PBullets", PlayerPrefs.GetInt("PBullets") + int.Parse(BuyPAmmoCash[1].text));
                PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") - int.Parse(BuyPAmmoCash[1].text));
                Invoke("BPAmmoText", 0.1f);
            }
        }
    }
    /// <summary>
    /// Shotgun rounds cost 3 each, so the price divided by 3 is added. For example, 30 shells costs
    /// 150 and adds 50, giving 80.
    /// </summary>
    public void BuyShotgunAmmo()
    {
        if (OwnShotgun == true)
        {
            if (PlayerPrefs.GetInt("TotalCash") >= int.Parse(BuySAmmoCash[1].text))
            {
                PlayerPrefs.SetInt("SBullets", PlayerPrefs.GetInt("SBullets") + (int.Parse(BuySAmmoCash[1].text) / 3));
                PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") - int.Parse(BuySAmmoCash[1].text));
                TSbullets = PlayerPrefs.GetInt("SBullets");
                Invoke("BSAmmoText", 0.5f);
            }
        }
    }
    /// <summary>
    /// Rifle rounds cost 2 each. For example, 60 rounds costs 480 and adds 240, giving 300.
    /// </summary>
    public void BuyRifleAmmo()
    {
        if (OwnRifle == true)
        {
            if (PlayerPrefs.GetInt("TotalCash") >= int.Parse(BuyRAmmoCash[1].text))
            {
                PlayerPrefs.SetInt("RBullets", PlayerPrefs.GetInt("RBullets") + (int.Parse(BuyRAmmoCash[1].text) / 2));
                PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") - int.Parse(BuyRAmmoCash[1].text));
                TRbullets = PlayerPrefs.GetInt("RBullets");
                Invoke("BRAmmoText", 0.5f);
            }
        }
    }

    /// <summary>
    /// Called from UI before MissionPanelData and StartMission. The value is 1-based.
    /// </summary>
    public void SelectMission(int Mno)
    {
        MissionNo = Mno;
    }

    /// <summary>
    /// Sets the mission type (1 to 7) that drives objectives, the briefing panel and the win rules.
    /// </summary>
    public void SelectMissionType(int Mtype)
    {
        MissionType = Mtype;
    }

    /// <summary>
    /// 1-based level number, used for the spawn hierarchy, the reward tier and the star key.
    /// </summary>
    public void SelectLevel(int Lno)
    {
        LevelNo = Lno;
    }

    /// <summary>
    /// Sets the mission's time limit in seconds. StartMission copies it into TotalTime as the star
    /// baseline.
    /// </summary>
    public void SelectTime(float time)
    {
        MissionTime = time;
    }



    /// <summary>
    /// A mission can only start on foot. Inside a car, the "get out" note is shown instead and
    /// nothing else changes.
    /// </summary>
    public void StartMission()
    {
        if (!PlayerInCar)
        {
            DontNeedRevive = false;
            for (int i = 0; i < MMitemsArray.Length; i++)
            {
                MMitemsArray[i].SetActive(false);
            }


            // Saved zero-based so Start can respawn the player at this mission after a reload.
            PlayerPrefs.SetInt("LastPlayedLevel", LevelNo - 1);
            PlayerPrefs.SetInt("LastPlayedMission", MissionNo - 1);

            for (int j = 0; j < 7; j++)
            {
                for (int i = 0; i < 4; i++)
                {

                    Stars[j].transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < MMitemsArray.Length; i++)
            {
                MMitem = MMitemsArray[i].gameObject.GetComponent<bl_MiniMapItem>();
                MMitem.HideItem();
            }
            DCarMItem.HideItem();


            // Player and default car are moved to the mission's spawn children (2 and 3), and the
            // mission's own objects are activated.
            Player.transform.position = Missions.transform.GetChild(LevelNo - 1).gameObject.transform.GetChild(MissionNo - 1).gameObject.transform.GetChild(2).gameObject.transform.position;
            Player.transform.rotation = Missions.transform.GetChild(LevelNo - 1).gameObject.transform.GetChild(MissionNo - 1).gameObject.transform.GetChild(2).gameObject.transform.rotation;

            DefCar.transform.position = Missions.transform.GetChild(LevelNo - 1).gameObject.transform.GetChild(MissionNo - 1).gameObject.transform.GetChild(3).gameObject.transform.position;

            MissionDependentObjects.transform.GetChild(LevelNo - 1).gameObject.transform.GetChild(MissionNo - 1).gameObject.SetActive(true);
            Ostars = 0;
            Ocash = 0;
            OCoin = 0;


            // TotalTime is taken before the countdown starts, so the star thresholds use the full
            // starting time.
            TotalTime = (int)MissionTime;
            Objective.SetActive(true);
            MStarted = true;

            if (MissionType == 1 || MissionType == 2)
            {
                KilledText.gameObject.SetActive(true);
            }
            if (MissionType == 3)
            {
                TargetCar.SetActive(true);
                TargetCar.GetComponent<Image>().sprite = CarRobbery[LevelNo - 1];
            }
            MapImage.SetActive(false);
            ShootMissionPanel.SetActive(false);
            DrivebyMissionPanel.SetActive(false);
            CarRobberyMissionPanel.SetActive(false);
            TargetKillerMissionPanel.SetActive(false);
            KillToLiveMissionPanel.SetActive(false);
            DriveAndCollectMissionPanel.SetActive(false);
            FastFuriousMissionPanel.SetActive(false);
            
        }
        else
        {
            GetOutToStartMission.SetActive(true);
        }
        AdsManager.Instance.HideBanner();
    }

    /// <summary>
    /// Watching the revive restores full health, closes the panel and unfreezes time.
    /// </summary>
    public void ReviveHealth()
    {
        PlayerScripting.instance.CHealth = 100.0f;
        CriticalHealthPanel.SetActive(false);
        Time.timeScale = 1;
        AdsManager.Instance.HideBanner();
    }

    /// <summary>
    /// Adds 30 seconds, which puts a timer at 10.2 s up to 40.2 s, above the 11-second threshold,
    /// so the low-time panel does not reopen at once.
    /// </summary>
    public void ReviveTime()
    {
        MissionTime += 30.0f;
        CriticalTimePanel.SetActive(false);
        Time.timeScale = 1;
        AdsManager.Instance.HideBanner();
    }
    /// <summary>
    /// Uses one booster only when one is owned and health is below 100, and saves the new count
    /// straight away.
    /// </summary>
    public void BoostHealth()
    {
        if (TotalHealthBooster > 0 && PlayerScripting.instance.CHealth < 100)
        {
            PlayerScripting.instance.CHealth = 100.0f;
            TotalHealthBooster--;
            PlayerPrefs.SetInt("HealthBoosters", TotalHealthBooster);
        }
    }
    /// <summary>
    /// Same rule as BoostHealth, applied to the current car's repair value and the stored repair
    /// kit count.
    /// </summary>
    public void RepairCar()
    {
        if(TotalRepairKit > 0 && GetInCar.instance.CRepairValue < 100)
        {
            GetInCar.instance.CRepairValue = 100.0f;
            TotalRepairKit--;
            PlayerPrefs.SetInt("RepairKits", TotalRepairKit);
        }
    }

    /// <summary>
    /// Hides the drop message. Update schedules this one second after the message appears.
    /// </summary>
    public void DestroyInfoText()
    {
        instance.DroppedInfoText.gameObject.SetActive(false);
    }

    public void DestroyStartPanel()
    {
        StartPanel.SetActive(false);
    }
    public void GetInCarPointerUp()
    {
        OpenDoorTrigger = true;
    }

    /// <summary>
    /// Dispatches UI buttons by name. The first else-if chain handles the mission and pause flow.
    /// The second chain, which is separate, handles the control and help settings.
    /// </summary>
    public void Buttons(string btnName)
    {
        if (btnName == "CancelMissionPanel")
        {
            ShootMissionPanel.SetActive(false);
            DrivebyMissionPanel.SetActive(false);
            CarRobberyMissionPanel.SetActive(false);
            TargetKillerMissionPanel.SetActive(false);
            KillToLiveMissionPanel.SetActive(false);
            DriveAndCollectMissionPanel.SetActive(false);
            FastFuriousMissionPanel.SetActive(false);


            // Cancelling a briefing returns the player to the mission's spawn and clears the star
            // markers.
            Player.transform.position = Missions.transform.GetChild(LevelNo - 1).gameObject.transform.GetChild(MissionNo - 1).gameObject.transform.GetChild(2).gameObject.transform.position;
            for (int j = 0; j < 7; j++)
            {
                for (int i = 0; i < 4; i++)
                {

                    Stars[j].transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            AdsManager.Instance.HideBanner();
        }
        else if (btnName == "Store")
        {
            MainMenuScripting.IsStore = true;
            SoundEffects.transform.GetChild(0).gameObject.GetComponent<AudioSource>().Stop();
            SoundEffects.transform.GetChild(1).gameObject.GetComponent<AudioSource>().Stop();
            // Opens the store by loading the scene one index before the current one, with IsStore
            // set for the main menu script.
            Application.LoadLevel(Application.loadedLevel-1);
            AdsManager.Instance.HideBanner();
        }
        else if (btnName == "Cont")
        {
            Time.timeScale = 1;
            MissionCompFailPanel.SetActive(false);
            SoundEffects.transform.GetChild(1).gameObject.GetComponent<AudioSource>().Stop();
            SoundEffects.transform.GetChild(0).gameObject.GetComponent<AudioSource>().Stop();
            if (PlayerInCar)
            {
                instance.carMusic.transform.GetChild(RandMusic).GetComponent<AudioSource>().Play();
            }
            for (int i = 0; i < MMitemsArray.Length; i++)
            {
                MMitemsArray[i].SetActive(true);
            }
            for (int i = 0; i < 32; i++)
            {

                MapMissions.transform.GetChild(i).GetComponent<Button>().interactable = true;
            }
            for (int i = 0; i < MMitemsArray.Length; i++)
            {
                MMitem = MMitemsArray[i].gameObject.GetComponent<bl_MiniMapItem>();
                MMitem.ShowItem();
            }
            for (int i = 0; i < MMTargetArray.Length; i++)
            {
                MTitem = MMTargetArray[i].gameObject.GetComponent<bl_MiniMapItem>();
                MTitem.HideItem();
            }
            for (int i = 0; i < DestinationArray.Length; i++)
            {
                MTitem = DestinationArray[i].gameObject.GetComponent<bl_MiniMapItem>();
                MTitem.HideItem();
            }

            Player.transform.position = Missions.transform.GetChild(LevelNo - 1).gameObject.transform.GetChild(MissionNo - 1).gameObject.transform.GetChild(2).gameObject.transform.position;
            DefCar.transform.position = Missions.transform.GetChild(LevelNo - 1).gameObject.transform.GetChild(MissionNo - 1).gameObject.transform.GetChild(3).gameObject.transform.position;
            MissionDependentObjects.transform.GetChild(LevelNo - 1).gameObject.transform.GetChild(MissionNo - 1).gameObject.SetActive(false);


            // After a death, health and the died flag are reset here, because DeadMissionFail
            // leaves them set.
            if (wasDead)
            {
                PlayerScripting.instance.CHealth = 100.0f;
                PlayerScripting.PlayerDied = false;
                wasDead = false;
                DeadMissionFailPanel.SetActive(false);
            }
            DCarMItem.ShowItem();
            // The best star count only ever rises, and TotalStars grows by the improvement alone.
            // A best of 1 with 3 earned stores 3 and adds 2, while 0 earned adds nothing. Cash and
            // coins are always added in full.
            int bestStars = PlayerPrefs.GetInt("MStars" + (MissionNo + (LevelNo - 1) * 8));
            PlayerPrefs.SetInt("MStars" + (MissionNo + (LevelNo - 1) * 8), Mathf.Max(bestStars, Ostars));
             PlayerPrefs.SetInt("TotalStars", PlayerPrefs.GetInt("TotalStars") + Mathf.Max(0, Ostars - bestStars));
            PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") + Ocash);
            PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + OCoin);
            MissionComp = false;
            MPopen = false;
            Objective.SetActive(false);
            TargetKilled = 0;

            for (int i = 0; i < 3; i++)
            {
                MCFstars.transform.GetChild(i).gameObject.SetActive(false);
            }
            AdsManager.Instance.HideBanner();
        }
        else if (btnName == "Retry")
        {
            Ostars = 0;
            Ocash = 0;
            OCoin = 0;
            Time.timeScale = 1;

            if (MissionCompFailPanel.activeSelf)
            {
                MissionCompFailPanel.SetActive(false);
            }
            
            SoundEffects.transform.GetChild(0).gameObject.GetComponent<AudioSource>().Stop();
            for (int i = 0; i < 3; i++)
            {
                MCFstars.transform.GetChild(i).gameObject.SetActive(false);
            }
            StartMission();
            AdsManager.Instance.HideBanner();
        }
        else if (btnName == "MainMenu")
        {
            // Time.timeScale and AudioListener.pause are global and carry into the next scene, so
            // both are reset when leaving.
            AudioListener.pause = false;
            Application.LoadLevel(0);
            Time.timeScale = 1;
            CF2panel.SetActive(true);
            AdsManager.Instance.HideBanner();
        }
        else if (btnName == "Pause")
        {
            AudioListener.pause = true;
            PausePanel.SetActive(true);
            Time.timeScale = 0;
            if (MStarted && MissionType == 3)
            {
                TargetCar.SetActive(false);
            }
            if (!PlayerInCar)
            {
                CF2panel.SetActive(false);
            }
            else
            {
                RCCcanvas.SetActive(false);
            }
            if (MStarted)
            {
                GiveUpButton.SetActive(true);
            }
            else
            {
                GiveUpButton.SetActive(false);
            }
            AdsManager.Instance.LevelPause();
            AdsManager.Instance.ShowBannerAtTop();
        }
        else if (btnName == "GiveUp")
        {
            AudioListener.pause = false;
            PausePanel.SetActive(false);
            MissionCompFailPanel.SetActive(true);
            MissionCompFailPanel.transform.GetChild(1).gameObject.SetActive(true);
            for (int i = 0; i < MMitemsArray.Length; i++)
            {
                MMitemsArray[i].SetActive(true);
            }

            for (int i = 0; i < DestinationArray.Length; i++)
            {
                MTitem = DestinationArray[i].gameObject.GetComponent<bl_MiniMapItem>();
                MTitem.HideItem();
            }
            TargetCar.SetActive(false);
            TargetCar.transform.GetChild(0).gameObject.SetActive(false);
            TargetCar.transform.GetChild(1).gameObject.SetActive(false);
            MStarted = false;

            if (PlayerInCar)
            {
                RCCcanvas.SetActive(true);
                ExitCarButton();
            }
            else
            {
                CF2panel.SetActive(true);
            }
            AdsManager.Instance.LevelFail();
            AdsManager.Instance.ShowBannerAtTop();
        }
        else if (btnName == "resume")
        {
            AudioListener.pause = false;
            PausePanel.SetActive(false);
            Time.timeScale = 1;
            if (!PlayerInCar)
            {
                CF2panel.SetActive(true);
            }
            else
            {
                RCCcanvas.SetActive(true);
            }
            if (MStarted && MissionType == 3)
            {
                TargetCar.SetActive(true);
            }
            AdsManager.Instance.HideBanner();
        }
        else if(btnName =="DontRevive")
        {
            CriticalHealthPanel.SetActive(false);
            CriticalTimePanel.SetActive(false);
            Time.timeScale = 1;
            DontNeedRevive = true;
            AdsManager.Instance.HideBanner();
        }

        // The two control schemes exclude each other in PlayerPrefs. Update reads them on every
        // frame to set the steering mode and the selector buttons.
        if (btnName == "SteeringControl")
        {
            PlayerPrefs.SetInt("SteeringControl", 1);
            PlayerPrefs.SetInt("ButtonControl", 0);

        }
        else if (btnName == "ButtonControl")
        {
            PlayerPrefs.SetInt("ButtonControl", 1);
            PlayerPrefs.SetInt("SteeringControl", 0);
        }
        else if (btnName == "SetControls")
        {
            SetControlsPanel.SetActive(true);
        }
        else if (btnName == "ExitSetting")
        {
            SetControlsPanel.SetActive(false);
        }
        else if (btnName == "Help")
        {
            StartPanel.SetActive(true);
            ExitHelpB.SetActive(true);
        }
        else if (btnName == "ExitHelp")
        {
            StartPanel.SetActive(false);
            ExitHelpB.SetActive(false);
        }
        else if (btnName == "ExitNote")
        {
            GetOutToStartMission.SetActive(false);
        }
    }
  

  
}
