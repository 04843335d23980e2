/*
 * Spawns a random pedestrian prefab at each pedestrian node that enters this trigger, tagging the
 * node "Node" while it is inside and "Untagged" once it leaves.
 */
using UnityEngine;


public class CarCamScript : MonoBehaviour {

	public GameObject[] Pedestrian;
	private int ran;

	// Use this for initialization
	void Start () 
	{

	}

	// Update is called once per frame
	void Update () 
	{
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.name == "PedestrianNode1" || col.name == "PedestrianNode") {
		print ("FoundIt");
			col.gameObject.tag = "Node";
			// The integer Range excludes 7, giving 0 to 6, so Pedestrian needs at least seven
			// entries.
			ran = Random.Range(0, 7);
			// The node is still tagged even when three or more pedestrians already block the
			// spawn.
			if (GameManagerScript.instance.VisiblePedestrians.Length < 3) {
			Instantiate (Pedestrian[ran], col.gameObject.transform.position, col.gameObject.transform.rotation);
			}

		}
	}

	void OnTriggerExit(Collider col)
	{
		if(col.name == "PedestrianNode1" || col.name == "PedestrianNode") {
			print ("Lost");
			col.gameObject.tag = "Untagged";

		} 
	}

}
