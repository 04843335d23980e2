/*
 * Hides a level-lock overlay once its unlock is saved in PlayerPrefs, choosing the key from the
 * GameObject's own name. Update polls the saved flag every frame, while the two public unlock
 * methods compare a saved total with ReqStars or ReqCoins, save the matching flag and hide the
 * object. A name other than the three handled saves nothing, yet still hides the object when the
 * total suffices.
 */
using UnityEngine;
using UnityEngine.UI;


public class UnlockLevel : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // A missing key reads as 0, so the lock stays visible until a 1 is saved.
        if (gameObject.name == "Level2Lock")
        {
            if (PlayerPrefs.GetInt("Level2Lock") == 1)
            {
                gameObject.SetActive(false);
            }
        }
        if (gameObject.name == "Level3Lock")
        {
            if (PlayerPrefs.GetInt("Level3Lock") == 1)
            {
                gameObject.SetActive(false);
            }
        }
        if (gameObject.name == "Level4Lock")
        {
            if (PlayerPrefs.GetInt("Level4Lock") == 1)
            {
                gameObject.SetActive(false);
            }
        }
    }
    public void ToUnlockwithStars()
    {
        // The total is only compared, never deducted; with no saved TotalStars it reads 0, so a
        // ReqStars of 0 always passes.
        if (PlayerPrefs.GetInt("TotalStars") >= ReqStars)
        {
            if (gameObject.name == "Level2Lock")
            {
                PlayerPrefs.SetInt("Level2Lock", 1);
            }
            else if (gameObject.name == "Level3Lock")
            {
                PlayerPrefs.SetInt("Level3Lock", 1);
            }
            else if (gameObject.name == "Level4Lock")
            {
                PlayerPrefs.SetInt("Level4Lock", 1);
            }
            gameObject.SetActive(false);
        }
    }
    public void ToUnlockwithCoins()
    {
        if (PlayerPrefs.GetInt("TotalCoins") >= ReqCoins)
        {
            if (gameObject.name == "Level2Lock")
            {
                PlayerPrefs.SetInt("Level2Lock", 1);
            }
            else if (gameObject.name == "Level3Lock")
            {
                PlayerPrefs.SetInt("Level3Lock", 1);
            }
            else if (gameObject.name == "Level4Lock")
            {
                PlayerPrefs.SetInt("Level4Lock", 1);
            }
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Thresholds for the two unlock paths, compared with &gt;=.
    /// </summary>
    public int ReqStars;
    public int ReqCoins;
}
