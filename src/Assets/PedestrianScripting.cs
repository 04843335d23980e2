/*
 * Drives a pedestrian's reaction to the player's attacks by reading the shot and hit counters on
 * GameManagerScript, which are shared by every pedestrian. The checks run only while this object's
 * first child is active. On the first shot it stops PedestrianObject, plays the terrified
 * animation and plays a sound picked by isMale. At three shots or three hits it marks the
 * pedestrian dead, counts the kill and drops a pickup. It then resets the shared counters, and two
 * seconds later Dead hides the object.
 */
using UnityEngine;
using ControlFreak2;
using UnityEngine.SceneManagement;
using UnityEngine.AI;

public class PedestrianScripting : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

        // Only an exact count of 1 triggers the terrified state, so later shots skip this block.
        // The isPlaying checks stop the sound from restarting on every frame while the count stays
        // at 1.
        if (gameObject.transform.GetChild(0).gameObject.activeSelf && GameManagerScript.instance.shots == 1)
        {
            GetComponent<PedestrianObject>().enabled = false;
            GetComponent<Animator>().SetBool("Terrified", true);
            if (isMale == true)
            {
                if (!GameManagerScript.instance.SoundEffects.transform.GetChild(10).gameObject.GetComponent<AudioSource>().isPlaying)
                    GameManagerScript.instance.SoundEffects.transform.GetChild(10).gameObject.GetComponent<AudioSource>().Play();
            }
            else
            {
                if (!GameManagerScript.instance.SoundEffects.transform.GetChild(11).gameObject.GetComponent<AudioSource>().isPlaying)
                    GameManagerScript.instance.SoundEffects.transform.GetChild(11).gameObject.GetComponent<AudioSource>().Play();
            }
        }

        // The dead flag keeps the kill reward from being counted again on later frames before Dead
        // runs.
        if (gameObject.transform.GetChild(0).gameObject.activeSelf && !GetComponent<Animator>().GetBool("dead") && (GameManagerScript.instance.shots >= 3 || GameManagerScript.instance.hits >= 3))
        {
            GetComponent<Animator>().SetBool("dead", true);

            GameManagerScript.instance.AimToIdle();
            GameManagerScript.instance.TotalGameKills += 1;
            if (GameManagerScript.MissionType == 1)
            {
                if (GameManagerScript.instance.MStarted)
                {
                    GameManagerScript.instance.TargetKilled += 1;
                }
            }
            // Random.Range with int arguments excludes the maximum, so rand is 0 or 1: 0 drops
            // cash, 1 drops bullets.
            int rand= Random.Range(0, 2);
            print(rand);

            if (rand == 0)
            {
                Instantiate(GameManagerScript.instance.DroppedCash, gameObject.transform.position + new Vector3(0f, 0.5f, 0f), GameManagerScript.instance.DroppedBullets.transform.rotation);
            }
            else
            {
                if (rand == 1)
                {
                    Instantiate(GameManagerScript.instance.DroppedBullets, gameObject.transform.position + new Vector3(0f, 0.5f, 0f), GameManagerScript.instance.DroppedBullets.transform.rotation);
                }
            }
        }

        // IsInvoking stops Dead from being scheduled again on every frame of the two-second wait.
        // Zeroing the shared counters means the next pedestrian starts from no shots and no hits.
        if (GetComponent<Animator>().GetBool("dead") && !IsInvoking("Dead"))
        {

            GameManagerScript.instance.shots = 0;
            GameManagerScript.instance.hits = 0;
            Invoke("Dead", 2f);
        }
    }


    void Dead()
    {
        gameObject.SetActive(false);
        GameManagerScript.instance.AimToIdle();
    }

    public bool isMale;
}
