/*
 * Handles the player car's collision gameplay and its repair readout. Start sets the repair values
 * once. Update then eases the shared repair bar and text toward the current repair ratio each
 * frame. The trigger callbacks react to tagged colliders: enemies, pedestrians, pickups,
 * checkpoints, and finish or destination zones. Results go into the shared GameManagerScript
 * instance, PlayerPrefs totals and AdsManager. checkPointIndex remembers which checkpoint child of
 * the current level comes next.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
public class GetInCar : MonoBehaviour {
    /// <summary>
    /// Set in Start, so it stays null until that runs.
    /// </summary>
    public static GetInCar instance;
    public GameObject PlayerPos;
    public GameObject PlayerOpenDoorPos;
    GameObject civilian;
    public float TRepairValue;
    public float CRepairValue;
    int checkPointIndex;
    void Start () {
		
        // The repair total is fixed at 100 and the current value is copied from it, so the bar
        // starts at a ratio of 1.
        TRepairValue = 100;
        instance = this;
             CRepairValue = TRepairValue;
    }
	
	// Update is called once per frame
	void Update () {
        // Each frame the bar closes Time.deltaTime * 2 of the gap to CRepairValue / TRepairValue,
        // which is 4% of the remaining distance at 50 fps.
        GameManagerScript.instance.RepairBar.fillAmount = Mathf.Lerp(GameManagerScript.instance.RepairBar.fillAmount, CRepairValue / TRepairValue, Time.deltaTime * 2);
        GameManagerScript.instance.RepairText.text = CRepairValue.ToString();
    }
    public void IsGrounded()
    {
        // Nothing here sets isKinematic back, so the car stays frozen against physics once this is
        // called.
        gameObject.GetComponent<Rigidbody>().isKinematic = true;
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Enemy")
        {
            col.gameObject.GetComponent<Animator>().SetTrigger("die");
        }
        if (col.tag == "Enemy2")
        {
            col.gameObject.GetComponent<Animator>().SetTrigger("die");
            // Mission completion waits two seconds, then still depends on the death panel being
            // hidden.
            Invoke("MissionComp",2);
        }

        // Only speeds above 3 knock the pedestrian down. Below 3 the next branch hides it instead,
        // and at exactly 3 neither branch runs.
        if (col.tag == "Pedestrian" && gameObject.GetComponent<RCC_CarControllerV3>().speed>3)
        {
            col.gameObject.GetComponent<Animator>().enabled = false;
            col.gameObject.GetComponent<PedestrianObject>().enabled = false;
            col.gameObject.GetComponent<CapsuleCollider>().enabled = false;
            civilian = col.gameObject;
            GameManagerScript.instance.TotalGameKills++;
            if (GameManagerScript.MissionType ==2 && GameManagerScript.instance.MStarted && GameManagerScript.PlayerInCar)
            {
                GameManagerScript.instance.TargetKilled++;
            }
            // The integer overload excludes the upper bound, so r is 0 or 1 and every knockdown
            // drops cash or bullets with even odds.
            int r = Random.Range(0, 2);
            print(r);
            if (r == 0)
            {
                Instantiate(GameManagerScript.instance.DroppedCash, gameObject.transform.position+new Vector3(0, 0.5f, 0), GameManagerScript.instance.DroppedBullets.transform.rotation);
            }
            else if (r == 1)
            {
                Instantiate(GameManagerScript.instance.DroppedBullets, gameObject.transform.position + new Vector3(0, 0.5f, 0), GameManagerScript.instance.DroppedBullets.transform.rotation);
            }
            Destroy(civilian, 1);
        }
        if (col.tag == "Pedestrian" && gameObject.GetComponent<RCC_CarControllerV3>().speed<3)
        {
            col.gameObject.GetComponent<PedestrianObject>().enabled = false;
            col.gameObject.GetComponent<Animator>().SetBool("car", true);
            col.gameObject.SetActive(false);
        }
        if(col.tag=="Cash")
        {
            // Adds 50 to 99 to the stored cash total.
            int C = Random.Range(50, 100);
            PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") + C);
            Destroy(col.gameObject);
        }
        if(col.tag=="Bullets")
        {
            int B = Random.Range(10, 25);
            // Ammo rises only while the pistol is owned and below 150. For example, 145 plus 20
            // gives 165, which is clamped back to 150.
            if (GameManagerScript.instance.hasPistol && PlayerPrefs.GetInt("PBullets") < 150)
            {
                PlayerPrefs.SetInt("PBullets", PlayerPrefs.GetInt("PBullets") + B);
                if (PlayerPrefs.GetInt("PBullets") > 150)
                {
                    PlayerPrefs.SetInt("PBullets", 150);

                }
            }
            Destroy(col.gameObject);
        }
        // Hides the current checkpoint child of the level at LevelNo - 1 and shows the next one.
        // The cap of 21 lets the index reach child 21.
        if (col.tag == "CheckPoint" && !GameManagerScript.instance.MissionCompFailPanel.activeSelf && checkPointIndex < 21)
        {
            GameManagerScript.instance.CheckPooints[GameManagerScript.LevelNo-1].gameObject.transform.GetChild(checkPointIndex).gameObject.SetActive(false);
            GameManagerScript.instance.CheckPooints[GameManagerScript.LevelNo - 1].gameObject.transform.GetChild(checkPointIndex + 1).gameObject.SetActive(true);
            checkPointIndex++;
        }
        if(col.tag=="Finish")
        {
            GameManagerScript.instance.MissionComp = true;
            AdsManager.Instance.LevelComplete();
        }
    }
    void OnTriggerStay(Collider col)
    {
        // This runs on every frame the car stays in the zone. Mission type 3 also needs the target
        // car's first child active, and then hides the target car.
        if(col.tag=="Destination" && GameManagerScript.MissionType==3 && !GameManagerScript.instance.MissionCompFailPanel.activeSelf && GameManagerScript.instance.TargetCar.transform.GetChild(0).gameObject.activeSelf)
        {
            GameManagerScript.instance.MissionComp = true;
            GameManagerScript.instance.TargetCar.SetActive(false);
            AdsManager.Instance.LevelComplete();
            print("MC");
        }
        if(col.tag=="Destination" && GameManagerScript.MissionType==7 && !GameManagerScript.instance.MissionCompFailPanel.activeSelf)
        {
            GameManagerScript.instance.MissionComp = true;
            AdsManager.Instance.LevelComplete();
            print("MC");
        }
    }
    void DestroyCivilian()
    {
        Destroy(civilian);
    }
    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Pedestrian")
        {
            col.gameObject.GetComponent<PedestrianObject>().enabled = true;
            col.gameObject.GetComponent<Animator>().SetBool("car", false);
        }
    }
    void MissionComp()
    {
        // Completion is skipped if the death failure panel is already showing.
        if(!GameManagerScript.instance.DeadMissionFailPanel.activeSelf)
        {
            GameManagerScript.instance.MissionComp = true;
        }
    }
    
}
