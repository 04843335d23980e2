/*
 * Spins a mission marker and, when the player enters its trigger while no mission panel is open
 * and no mission has started, flags the panel open on GameManagerScript.instance, passes it this
 * marker's four settings, then calls MissionPanelData.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ControlFreak2;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.AI;

public class MissionIconScripting : MonoBehaviour
{
    public int Mno;
    public int Mtype;
    public int Lno;
    public float Mtime;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Turns 360 degrees per second about Y, independent of frame rate.
        transform.Rotate(new Vector3(0, 360, 0) * Time.deltaTime);
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player" && !GameManagerScript.instance.MPopen && !GameManagerScript.instance.MStarted)
        {
            GameManagerScript.instance.MPopen = true;

            GameManagerScript.instance.SelectMission(Mno);
            GameManagerScript.instance.SelectMissionType(Mtype);
            GameManagerScript.instance.SelectLevel(Lno);
            GameManagerScript.instance.SelectTime(Mtime);
            GameManagerScript.instance.MissionPanelData();
            transform.Rotate(new Vector3(0, 0, 0) * Time.deltaTime);
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.tag == "Player")
        {
            // Clearing the flag lets this or another marker open the panel again.
            GameManagerScript.instance.MPopen = false;
        }
    }

}
