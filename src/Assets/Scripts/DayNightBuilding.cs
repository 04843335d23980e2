/*
 * Toggles materials between day and night textures: ChangeNight flips isDay, then writes DayT or
 * NightT into mat in order.
 */
using UnityEngine;

public class DayNightBuilding : MonoBehaviour {

	public Material[] mat;
	public Texture[] NightT;
	public Texture[] DayT;
	public bool isDay;
	// Use this for initialization
	void Start () {
		isDay = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ChangeNight()
	{
		isDay = !isDay;
		// The shared index pairs each texture with the material at the same position.
		int i = 0;
		if (isDay) {
			foreach (Texture day in DayT) {
				mat [i].mainTexture = day;
				i++;
			}

		} else {
			foreach (Texture night in NightT) {
				mat [i].mainTexture = night;
				i++;
			}
		}
	}
}
