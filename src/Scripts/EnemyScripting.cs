/*
 * Turns an enemy toward the player every frame and drives its animator from distance and
 * selection. Target enemies use the aim and Shoot parameters, die at 5 shots or hits and then
 * schedule mission completion. Other enemies use aim2 and Shoot2 and die at 3. Both branches stop
 * acting once the mission-fail panel is shown. EnemyShot plays a sound chosen by the target flag
 * and subtracts Damage from either player health or car repair value.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyScripting : MonoBehaviour
{
    public int Damage;

    Animator anim;
    public bool isTarget;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        print(gameObject.transform.parent.name);
        transform.LookAt(PlayerScripting.instance.Player.transform.position);
        if (isTarget && !GameManagerScript.instance.DeadMissionFailPanel.activeSelf)
        {
            // Aiming starts inside 15 units and shooting inside 10. At distance 12 the enemy aims
            // but does not fire; at distance 8 it does both.
            if (Vector3.Distance(PlayerScripting.instance.Player.transform.position, transform.position) < 15)
            {
                anim.SetBool("aim", true);
            }
            else
            {
                anim.SetBool("aim", false);
            }
            if (Vector3.Distance(PlayerScripting.instance.Player.transform.position, transform.position) < 10 && !PlayerScripting.PlayerDied)
            {
                anim.SetTrigger("Shoot");
            }
            // While the game manager has this enemy selected, it aims and shoots whatever the
            // distance.
            if (GameManagerScript.instance.selectedObject == gameObject.transform)
            {
                anim.SetBool("aim", true);
                anim.SetTrigger("Shoot");
                // Either counter alone is enough, so shots 2 with hits 5 still kills.
                if (GameManagerScript.instance.shots >= 5 || GameManagerScript.instance.hits >= 5)
                {
                    GetComponent<Animator>().SetTrigger("die");
                    GameManagerScript.instance.AimToIdle();
                    // After 2 seconds MissionComp checks the fail panel again, so a failure in
                    // that window blocks completion.
                    Invoke("MissionComp", 2);
                }
            }
        }
        if (!isTarget && !GameManagerScript.instance.DeadMissionFailPanel.activeSelf)
        {
            if (Vector3.Distance(PlayerScripting.instance.Player.transform.position, transform.position) < 15)
            {
                anim.SetBool("aim2", true);
            }
            else
            {
                anim.SetBool("aim2", false);
            }
            if (Vector3.Distance(PlayerScripting.instance.Player.transform.position, transform.position) < 10 && !PlayerScripting.PlayerDied)
            {
                anim.SetTrigger("Shoot2");
            }
            if (GameManagerScript.instance.selectedObject == gameObject.transform)
            {
                anim.SetBool("aim2", true);
                anim.SetTrigger("Shoot2");
                // A non-target enemy schedules no mission completion when it dies.
                if (GameManagerScript.instance.shots >= 3 || GameManagerScript.instance.hits >= 3)
                {
                    GetComponent<Animator>().SetTrigger("die");
                    GameManagerScript.instance.AimToIdle();
                }
            }
        }
        print(GameManagerScript.instance.shots);
    }
    void MissionComp()
    {
        if (!GameManagerScript.instance.DeadMissionFailPanel.activeSelf)
        {
            GameManagerScript.instance.MissionComp = true;
            AdsManager.Instance.LevelComplete();
        }    
    }
    void EnemyShot()
    {
        if (isTarget)
        {
            GameManagerScript.instance.SoundEffects.transform.GetChild(2).gameObject.GetComponent<AudioSource>().Play();
        }
        else
        {
            GameManagerScript.instance.SoundEffects.transform.GetChild(5).gameObject.GetComponent<AudioSource>().Play();
        }
        // On foot the player's health takes the damage; in a car the car's repair value does.
        if (!GameManagerScript.PlayerInCar)
        {
            PlayerScripting.instance.CHealth -= Damage;
        }
        else if (GameManagerScript.PlayerInCar)
        {
            GetInCar.instance.CRepairValue -= Damage;
        }
    }
}
