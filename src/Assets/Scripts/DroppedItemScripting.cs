/*
 * Spinning pickup that lasts five seconds unless a player or car touches it first; on contact it
 * adds random cash or bullets to saved PlayerPrefs totals, shows the amount in the game manager's
 * text, and removes itself.
 */
using UnityEngine;

public class DroppedItemScripting : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    Invoke("DestroyIt", 5f);
	}
	
	// Update is called once per frame
	void Update () 
	{
	transform.Rotate(new Vector3(0, 0, 360) * Time.deltaTime);	
	}

	void DestroyIt()
	{
		Destroy(gameObject);
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player" || col.tag == "PlayerCar" || col.tag == "DefaultCar") {
			if (gameObject.tag == "Cash") {
				int CashAmount = Random.Range (50, 100);
				PlayerPrefs.SetInt ("TotalCash", PlayerPrefs.GetInt ("TotalCash") + CashAmount);
				GameManagerScript.instance.DroppedInfoText.text = "+ " + CashAmount + " CASH";

			} else if( gameObject.tag == "Bullets") {
				int BulletAmount = Random.Range (10, 25);
				if (PlayerPrefs.GetInt ("PBullets") < 150) {
					PlayerPrefs.SetInt ("PBullets", PlayerPrefs.GetInt ("PBullets") + BulletAmount);
					GameManagerScript.instance.DroppedInfoText.text = "+ " + BulletAmount + " BULLETS";
					// Bullets are only added below 150, but one pickup can overshoot, for example
					// 145 + 20 = 165, so the total is clamped back to 150.
					if (PlayerPrefs.GetInt ("PBullets") > 150) {
						PlayerPrefs.SetInt ("PBullets", 150);
					}
				} else {
					GameManagerScript.instance.DroppedInfoText.text = "+ 0 BULLETS";
				}
		}
			GameManagerScript.instance.DroppedInfoText.gameObject.SetActive (true);

			Destroy (gameObject);

		}

	}
}
