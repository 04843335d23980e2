/*
 * Runs the on-foot player: it tracks health, shows the critical-health pause, handles aim, punch,
 * reload and shoot input, and gets the player into and out of cars. Most state lives on
 * GameManagerScript.instance, including ammo counts, weapon flags and the shots and hits that
 * pedestrians read. Car entry starts when F is released while the EnterDoor prompt is shown, which
 * sets OpenDoorTrigger. OnTriggerStay on a LeftDoor collider consumes that flag, snaps the player
 * to the door, starts the animations and loads that car's seat points. InCar, SlideIn and
 * CloseDoor then move the player in and seat them. ExitDoor2 restores the on-foot cameras and UI,
 * and OutAgain turns collisions back on.
 */
using UnityEngine;
using ControlFreak2;
public class PlayerScripting : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it points to whichever instance ran Start last.
    /// </summary>
    public static PlayerScripting instance;
    float doorOpenAngle;
    public GameObject PlayerPos;
    public GameObject PlayerOpenDoorPos;

    /// <summary>
    /// Car is set by OnTriggerEnter on Car-tagged colliders and again on door entry to the door
    /// collider's grandparent. CloseDoor and the traffic-car replacement both act on it.
    /// </summary>
    public GameObject Player, Car, trafficCar;

    /// <summary>
    /// DoorOpened lets OpenDoor ease the player toward the seat, and SitPosition makes Update pin
    /// them there. Both are static, so they survive scene loads; Start resets DoorOpened but not
    /// SitPosition.
    /// </summary>
    public static bool DoorOpened, SitPosition;

    public static bool PlayerDied;

    /// <summary>
    /// THealth is the maximum, and Start copies it into CHealth. The health bar shows CHealth
    /// divided by THealth.
    /// </summary>
    public float CHealth, THealth;
    // Start is called before the first frame update
    void Start()
    {
        PlayerDied = false;
        instance = this;

        doorOpenAngle = 45.0f;
        Player = GameObject.FindGameObjectWithTag("Player");
        DoorOpened = false;
        CHealth = THealth;
    }

    // Update is called once per frame
    void Update()
    {
        print("PlayerincaR? " + GameManagerScript.PlayerInCar);
        // Setting CHealth to 1 after the die trigger stops this block from firing again next
        // frame. Health still sits under the critical threshold that follows.
        if (CHealth <= 0)
        {
            GetComponent<Animator>().SetTrigger("die");
            PlayerDied = true;
            GameManagerScript.instance.DeadMissionFail();
            CHealth = 1f;
        }
        // The three panel checks stop this block from reopening the panel on every frame. Setting
        // timeScale to 0 pauses gameplay, and DontNeedRevive turns the check off.
        if (CHealth <= 15 && GameManagerScript.instance.DontNeedRevive == false)
        {
            if (GameManagerScript.instance.DeadMissionFailPanel.activeSelf == false && GameManagerScript.instance.MissionCompFailPanel.activeSelf == false && GameManagerScript.instance.CriticalHealthPanel.activeSelf == false)
            {
                GameManagerScript.instance.CriticalHealthPanel.SetActive(true);
                Time.timeScale = 0f;
                AdsManager.Instance.ShowBannerAtTop();
            }
        }
        // This eases the bar toward CHealth/THealth rather than jumping to it. For example, 50/100
        // gives a target of 0.5, and at 60 fps t is about 0.033, so each frame closes about 3% of
        // the remaining gap. Because deltaTime is scaled, the bar stops moving while timeScale is
        // 0.
        GameManagerScript.instance.HealthBar.fillAmount = Mathf.Lerp(GameManagerScript.instance.HealthBar.fillAmount, CHealth / THealth, Time.deltaTime * 2f);
        GameManagerScript.instance.HealthText.text = CHealth.ToString();

        // The first press of the middle button starts aiming, and presses while aiming punch.
        // Punch itself does something only when no weapon is held.
        if (CF2Input.GetKeyDown(KeyCode.Mouse2) && !GameManagerScript.PlayerInCar)
        {
            if (GameManagerScript.instance.isAiming == false)
            {

                GameManagerScript.instance.Aim();
            }
            else
            {
                Punch();
                GameManagerScript.instance.SoundEffects.transform.GetChild(12).gameObject.GetComponent<AudioSource>().Play();
            }
        }
        if (CF2Input.GetKeyDown(KeyCode.R) && !GameManagerScript.PlayerInCar)
        {

            Reload();
        }

        // The flag is read in OnTriggerStay, so the door only opens while the player is still
        // inside a LeftDoor trigger.
        if (CF2Input.GetKeyUp(KeyCode.F) && GameManagerScript.instance.EnterDoor.activeSelf)
        {
            GameManagerScript.instance.OpenDoorTrigger = true;
        }

        OpenDoor();

        // While seated, the player is pinned to the seat transform every frame, which overrides
        // any other movement.
        if (SitPosition == true && GameManagerScript.PlayerInCar)
        {
            Player.transform.position = PlayerPos.transform.position;
            Player.transform.rotation = PlayerPos.transform.rotation;
        }

        // Reloads automatically when the clip is empty and reserve rounds remain. Each Reload
        // lowers the reserve, so this cannot keep firing once the reserve reaches 0.
        if (GameManagerScript.instance.hasPistol == true && GameManagerScript.PlayerInCar == false)
        {
            if (GameManagerScript.instance.TPbullets > 0 && GameManagerScript.instance.CPbullets == 0)
            {
                Reload();
                GameManagerScript.instance.SoundEffects.transform.GetChild(4).gameObject.GetComponent<AudioSource>().Play();
            }
        }
        if (GameManagerScript.instance.hasRifle == true && GameManagerScript.PlayerInCar == false)
        {
            if (GameManagerScript.instance.TRbullets > 0 && GameManagerScript.instance.CRbullets == 0)
            {
                Reload();
                GameManagerScript.instance.SoundEffects.transform.GetChild(9).gameObject.GetComponent<AudioSource>().Play();
            }
        }
    }

    public void DeadFail()
    {
        GameManagerScript.instance.DeadMissionFail();
    }

    /// <summary>
    /// The pistol clip holds 5 and the rifle clip 10, and the pistol takes priority if both flags
    /// are set. The reserve loses the missing rounds, capped at what it holds, but the clip is
    /// refilled from the PlayerPrefs count. For example, with CPbullets 2 and TPbullets 12,
    /// TPbullets drops by min(3, 12) = 3 to 9, and CPbullets becomes min(5, PBullets).
    /// </summary>
    public void Reload()
    {
        if (GameManagerScript.instance.hasPistol)
        {
            if (GameManagerScript.instance.TPbullets > 0)
            {
                gameObject.GetComponent<Animator>().SetTrigger("Preload");
                GameManagerScript.instance.TPbullets -= Mathf.Min(5 - GameManagerScript.instance.CPbullets, GameManagerScript.instance.TPbullets);
                GameManagerScript.instance.CPbullets = Mathf.Min(5, PlayerPrefs.GetInt("PBullets"));
            }
        }
        else if (GameManagerScript.instance.hasRifle)
        {
            if (GameManagerScript.instance.TRbullets > 0)
            {
                gameObject.GetComponent<Animator>().SetTrigger("Rreload");
                GameManagerScript.instance.TRbullets -= Mathf.Min(10 - GameManagerScript.instance.CRbullets, GameManagerScript.instance.TRbullets);
                GameManagerScript.instance.CRbullets = Mathf.Min(10, PlayerPrefs.GetInt("RBullets"));
            }
        }

    }

    /// <summary>
    /// A round must be loaded before anything happens. Each shot raises the shared shots counter
    /// that PedestrianScripting reads: 1 terrifies a pedestrian and 3 kills one. The sound depends
    /// on which child of the weapon model is active.
    /// </summary>
    public void Shoot()
    {
        if (GameManagerScript.instance.hasPistol)
        {
            if (GameManagerScript.instance.CPbullets > 0)
            {
                GameManagerScript.instance.shots += 1;
                if (GameManagerScript.instance.Pistol.transform.GetChild(0).gameObject.activeSelf)
                {
                    GameManagerScript.instance.SoundEffects.transform.GetChild(2).gameObject.GetComponent<AudioSource>().Play();
                }
                else
                {
                    GameManagerScript.instance.SoundEffects.transform.GetChild(3).gameObject.GetComponent<AudioSource>().Play();
                }

                // The saved pistol count is lowered only while it is above 0, but the loaded clip
                // loses a round on every shot.
                if (PlayerPrefs.GetInt("PBullets") > 0)
                { PlayerPrefs.SetInt("PBullets", PlayerPrefs.GetInt("PBullets") - 1); }
                GameManagerScript.instance.CPbullets -= 1;
            }
        }
        else if (GameManagerScript.instance.hasShotgun)
        {
            if (GameManagerScript.instance.CSbullets > 0)
            {
                GameManagerScript.instance.shots += 1;
                GameManagerScript.instance.SoundEffects.transform.GetChild(5).gameObject.GetComponent<AudioSource>().Play();
                // The saved shotgun count is lowered while it is positive, and CSbullets is left
                // unchanged in that case. CSbullets drops only when the saved count is already 0
                // and exactly one round remains. For example, saved 3 and CSbullets 5 gives saved
                // 2 and CSbullets still 5.
                if (PlayerPrefs.GetInt("SBullets") > 0)
                { PlayerPrefs.SetInt("SBullets", PlayerPrefs.GetInt("SBullets") - 1); }
                else if (PlayerPrefs.GetInt("SBullets") == 0 && (GameManagerScript.instance.CSbullets == 1))
                {
                    GameManagerScript.instance.CSbullets -= 1;
                }
            }

        }

        else if (GameManagerScript.instance.hasRifle)
        {


            if (GameManagerScript.instance.CRbullets > 0)
            {
                GameManagerScript.instance.shots += 1;
                if (GameManagerScript.instance.Rifle.transform.GetChild(0).gameObject.activeSelf)
                {
                    GameManagerScript.instance.SoundEffects.transform.GetChild(7).gameObject.GetComponent<AudioSource>().Play();
                }
                else
                {
                    if (GameManagerScript.instance.Rifle.transform.GetChild(1).gameObject.activeSelf)
                    {
                        GameManagerScript.instance.SoundEffects.transform.GetChild(6).gameObject.GetComponent<AudioSource>().Play();
                    }
                    else
                    {
                        if (GameManagerScript.instance.Rifle.transform.GetChild(2).gameObject.activeSelf)
                        {
                            GameManagerScript.instance.SoundEffects.transform.GetChild(8).gameObject.GetComponent<AudioSource>().Play();
                        }
                    }
                }

                // In both branches the rifle clip loses one round, because CRbullets > 0 was
                // already checked. The saved count is lowered only while it is positive.
                if (PlayerPrefs.GetInt("RBullets") > 0)
                {

                    PlayerPrefs.SetInt("RBullets", PlayerPrefs.GetInt("RBullets") - 1);
                    GameManagerScript.instance.CRbullets -= 1;
                }
                else
                {
                    if (PlayerPrefs.GetInt("RBullets") == 0 && GameManagerScript.instance.CRbullets > 0)
                    {
                        GameManagerScript.instance.CRbullets -= 1;
                    }
                }
            }
        }

    }


    /// <summary>
    /// Punching works only unarmed, and a hit counts within 1.5 units. Without a target lock,
    /// distance is measured to a single object returned by the Pedestrian tag search, not
    /// necessarily the nearest one. With a lock, it is measured to selectedObject. Three hits
    /// trigger a kill in PedestrianScripting.
    /// </summary>
    public void Punch()
    {
        if ((GameManagerScript.instance.hasPistol == false) && (GameManagerScript.instance.hasRifle == false) && (GameManagerScript.instance.hasShotgun == false))
        {
            GetComponent<Animator>().SetTrigger("Punch");
            if (GameManagerScript.instance.TargetLocked == false)
            {
                if (GameObject.FindGameObjectWithTag("Pedestrian"))
                {
                    if (Vector3.Distance(Player.transform.position, GameObject.FindGameObjectWithTag("Pedestrian").transform.position) <= 1.5f)
                    {
                        GameManagerScript.instance.hits += 1;
                        GameManagerScript.instance.SoundEffects.transform.GetChild(13).gameObject.GetComponent<AudioSource>().Play();
                    }
                }
            }
            else
            {
                if (GameManagerScript.instance.TargetLocked == true)
                {
                    if (Vector3.Distance(Player.transform.position, GameManagerScript.instance.selectedObject.position) <= 1.5f)
                    {
                        GameManagerScript.instance.hits += 1;
                        GameManagerScript.instance.SoundEffects.transform.GetChild(13).gameObject.GetComponent<AudioSource>().Play();
                    }
                }
            }
        }
    }


    /// <summary>
    /// While in the car with the door open, this eases the player toward the seat point. It uses t
    /// = deltaTime × 0.9 for position and deltaTime for rotation, so the player settles over about
    /// a second.
    /// </summary>
    void OpenDoor()
    {
        if (GameManagerScript.PlayerInCar == true)
        {
            if (DoorOpened == true)
            {
                Player.transform.position = Vector3.Lerp(Player.transform.position, PlayerPos.transform.position, Time.deltaTime * 0.9f);
                Player.transform.rotation = Quaternion.Lerp(Player.transform.rotation, PlayerPos.transform.rotation, Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// This snaps the player to the door point and then, 0.5 s later, SlideIn sets DoorOpened so
    /// OpenDoor starts the slide toward the seat.
    /// </summary>
    public void InCar()
    {
        ExitDoor();
        Invoke("SlideIn", 0.5f);
    }

    public void SlideIn()
    {
        DoorOpened = true;
    }

    /// <summary>
    /// Driving control passes to the car: its RCC controller is enabled and the RCC camera follows
    /// it. SitPosition then keeps the player locked to the seat.
    /// </summary>
    public void CloseDoor()
    {
        Car.transform.GetComponent<RCC_CarControllerV3>().enabled = true;
        GameManagerScript.instance.RCCcam.GetComponent<RCC_Camera>().playerCar = Car.transform;
        SitPosition = true;
    }

    public void ExitDoor()
    {

        transform.position = PlayerOpenDoorPos.transform.position;
    }

    /// <summary>
    /// Moves the player back to the door point, re-enables the capsule collider and swaps the car
    /// camera and canvas for the on-foot camera and HUD. The control panel and collisions come back
    /// 1 s later in OutAgain.
    /// </summary>
    public void ExitDoor2()
    {
        transform.position = PlayerOpenDoorPos.transform.position;
        gameObject.GetComponent<CapsuleCollider>().enabled = true;
        GameManagerScript.instance.RCCcam.SetActive(false);
        GameManagerScript.instance.RCCcanvas.SetActive(false);
        Invoke("OutAgain", 1f);

        GameManagerScript.instance.PersonCam.SetActive(true);
        GameManagerScript.instance.WeaponImage.SetActive(true);
        GameManagerScript.instance.HealthImage.SetActive(true);

    }

    void OutAgain()
    {
        GameManagerScript.instance.CF2panel.SetActive(true);

        // Turns back on the collisions between layers 8 and 9 that were switched off at car entry.
        Physics.IgnoreLayerCollision(8, 9, false);
    }
    /// <summary>
    /// Remembers the last Car-tagged trigger entered. OnTriggerStay uses it as the spawn point when
    /// replacing a traffic car.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Car")
        {
            Car = col.gameObject;
            print("Entered in " + Car.name);
        }
    }

    /// <summary>
    /// This runs on every physics step while overlapping, so each block can repeat until its
    /// condition changes.
    /// </summary>
    private void OnTriggerStay(Collider col)
    {
        // In mission type 7, reaching a Destination trigger flags the mission complete. It does so
        // on every step until the completion panel is shown.
        if (col.tag == "Destination" && GameManagerScript.MissionType == 7)
        {
            if (GameManagerScript.instance.MissionCompFailPanel.activeSelf == false)
            {
                GameManagerScript.instance.MissionComp = true;
                AdsManager.Instance.LevelComplete();
                print("MC");
            }
        }
        if (col.gameObject.tag == "PlayerCar")
        {
            trafficCar = col.gameObject;
        }
        // A traffic car the player overlaps is destroyed and replaced by a NewCar prefab chosen by
        // its clone name, spawned at Car raised 0.5 units. Destroy is deferred to the end of the
        // frame, so col.gameObject.name can still be read below. A name not listed here spawns
        // nothing.
        if (col.gameObject.tag == "Car")
        {
            trafficCar = col.gameObject;
            print("trafficCar = " + trafficCar);
            Destroy(trafficCar);
            if (col.gameObject.name == "Car_3 Traffic(Clone)")
            {
                Instantiate(GameManagerScript.instance.NewCar[1], Car.transform.position + new Vector3(0f, 0.5f, 0f), Car.transform.rotation);
            }
            else if (col.gameObject.name == "C5 Traffic(Clone)")
            {
                Instantiate(GameManagerScript.instance.NewCar[2], Car.transform.position + new Vector3(0f, 0.5f, 0f), Car.transform.rotation);
            }
            else if (col.gameObject.name == "Car_11 Traffic Car(Clone)")
            {
                Instantiate(GameManagerScript.instance.NewCar[4], Car.transform.position + new Vector3(0f, 0.5f, 0f), Car.transform.rotation);
            }
            else if (col.gameObject.name == "Car_17 TrafficCar(Clone)")
            {
                Instantiate(GameManagerScript.instance.NewCar[5], Car.transform.position + new Vector3(0f, 0.5f, 0f), Car.transform.rotation);
            }
            else if (col.gameObject.name == "C20 Traffic(Clone)")
            {
                Instantiate(GameManagerScript.instance.NewCar[6], Car.transform.position + new Vector3(0f, 0.5f, 0f), Car.transform.rotation);
            }
            else if (col.gameObject.name == "C22 Traffic(Clone)")
            {
                Instantiate(GameManagerScript.instance.NewCar[7], Car.transform.position + new Vector3(0f, 0.5f, 0f), Car.transform.rotation);
            }
        }
        // While next to a left door, the prompt is shown and every weapon flag is cleared, so the
        // player walks up unarmed.
        if (col.tag == "LeftDoor")
        {
            GameManagerScript.instance.EnterDoor.SetActive(true);
            GameManagerScript.instance.AimToIdle();
            GameManagerScript.instance.hasRifle = false;
            GameManagerScript.instance.hasPistol = false;
            GameManagerScript.instance.hasShotgun = false;
            GameManagerScript.instance.weaponIndex = 0;

            print("LeftDoorFound");
            if (GameManagerScript.instance.OpenDoorTrigger)
            {
                GameManagerScript.instance.OpenDoorTrigger = false;


                // Collisions between layers 8 and 9 stay off from entry until OutAgain runs.
                Physics.IgnoreLayerCollision(8, 9, true);

                print("asd");

                // In mission type 3, levels 1 to 4, this shows child 0 of TargetCar if the entered
                // car's root name matches that level's car, and child 1 otherwise.
                if (GameManagerScript.instance.MStarted)
                {
                    if (GameManagerScript.MissionType == 3)
                    {
                        if (GameManagerScript.LevelNo == 1)
                        {
                            if (col.transform.parent.parent.name == "Car_3 PlayerCar(Clone)")
                            {
                                GameManagerScript.instance.TargetCar.transform.GetChild(0).gameObject.SetActive(true);
                                GameManagerScript.instance.TargetCar.transform.GetChild(1).gameObject.SetActive(false);
                            }
                            else
                            {
                                GameManagerScript.instance.TargetCar.transform.GetChild(1).gameObject.SetActive(true);
                                GameManagerScript.instance.TargetCar.transform.GetChild(0).gameObject.SetActive(false);
                            }
                        }
                        if (GameManagerScript.LevelNo == 2)
                        {
                            if (col.transform.parent.parent.name == "C5 Player(Clone)")
                            {
                                GameManagerScript.instance.TargetCar.transform.GetChild(0).gameObject.SetActive(true);
                                GameManagerScript.instance.TargetCar.transform.GetChild(1).gameObject.SetActive(false);
                            }
                            else
                            {
                                GameManagerScript.instance.TargetCar.transform.GetChild(1).gameObject.SetActive(true);
                                GameManagerScript.instance.TargetCar.transform.GetChild(0).gameObject.SetActive(false);
                            }
                        }
                        if (GameManagerScript.LevelNo == 3)
                        {
                            if (col.transform.parent.parent.name == "Car_17 PlayerCar(Clone)")
                            {
                                GameManagerScript.instance.TargetCar.transform.GetChild(0).gameObject.SetActive(true);
                                GameManagerScript.instance.TargetCar.transform.GetChild(1).gameObject.SetActive(false);
                            }
                            else
                            {
                                GameManagerScript.instance.TargetCar.transform.GetChild(1).gameObject.SetActive(true);
                                GameManagerScript.instance.TargetCar.transform.GetChild(0).gameObject.SetActive(false);
                            }
                        }
                        if (GameManagerScript.LevelNo == 4)
                        {
                            if (col.transform.parent.parent.name == "C22 Player(Clone)")
                            {
                                GameManagerScript.instance.TargetCar.transform.GetChild(0).gameObject.SetActive(true);
                                GameManagerScript.instance.TargetCar.transform.GetChild(1).gameObject.SetActive(false);
                            }
                            else
                            {
                                GameManagerScript.instance.TargetCar.transform.GetChild(1).gameObject.SetActive(true);
                                GameManagerScript.instance.TargetCar.transform.GetChild(0).gameObject.SetActive(false);
                            }
                        }
                    }
                }
                if (col.transform.parent.parent.gameObject.tag == "DefaultCar")
                {
                    GameManagerScript.instance.DefCar.GetComponent<bl_MiniMapItem>().HideItem();
                }
                print(col.transform.parent.parent.name);
                // The door collider's grandparent is treated as the car root throughout this
                // block.
                Car = col.transform.parent.parent.gameObject;
                GameManagerScript.PlayerInCar = true;
                GameManagerScript.instance.MiniMaps.GetComponent<bl_MiniMap>().m_Target = GameManagerScript.instance.RCCcam;
                GameManagerScript.instance.MiniMaps.GetComponent<bl_MMCompass>().Target = GameManagerScript.instance.RCCcam.transform;
                transform.position = PlayerOpenDoorPos.transform.position;
                transform.rotation = PlayerOpenDoorPos.transform.rotation * new Quaternion(0, 90f, 0, 90f);

                print("PlayerEnter");
                GetComponent<Animator>().SetBool("isEntering", true);
                col.transform.parent.parent.GetComponent<Animator>().SetTrigger("OpenDoor");
                // Replaces the seat and door points with this car's own GetInCar points, so
                // OpenDoor, Update and ExitDoor use the car just entered.
                PlayerPos = col.transform.parent.parent.GetComponent<GetInCar>().PlayerPos;
                PlayerOpenDoorPos = col.transform.parent.parent.GetComponent<GetInCar>().PlayerOpenDoorPos;
                // Freezing the Rigidbody stops physics from pushing the player while the entry
                // animation and seat lerp move them.
                transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                // If the car's first child has an Animator, it gets the GetOut trigger.
                if (col.transform.parent.parent.gameObject.transform.GetChild(0).gameObject.GetComponent<Animator>())
                {
                    col.transform.parent.parent.gameObject.transform.GetChild(0).gameObject.GetComponent<Animator>().SetTrigger("GetOut");
                }
            }
        }
    }

    /// <summary>
    /// Leaving the door trigger hides the prompt. OpenDoorTrigger stays set if F was released here
    /// without entering.
    /// </summary>
    private void OnTriggerExit(Collider col)
    {
        if (col.tag == "LeftDoor")
        {
            GameManagerScript.instance.EnterDoor.SetActive(false);
        }
    }
}
