/*
 * Drives the get-in and get-out-of-car sequence from animator state callbacks, picking a branch by
 * comparing the string field against fixed state labels. The entry branches start the car music,
 * set the shared GameManagerScript.PlayerInCar flag or hand off to PlayerScripting methods. The
 * exit branches swap the active UI and cameras, reset the player's Rigidbody constraints and
 * switch the music back.
 */
using UnityEngine;

public class AnimatorBehaviour : StateMachineBehaviour
{
	/// <summary>
	/// Set per state; any value that matches no label makes both callbacks do nothing.
	/// </summary>
	public string name;
	public int i;

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

		if (name == "EnterCar") {
			// Index into carMusic's children; the ExitCar loop only stops indices 0 to 4, so a
			// RandMusic value outside that range keeps playing after exit.
			i = GameManagerScript.instance.RandMusic;
			GameManagerScript.instance.CF2panel.SetActive (false);
			GameManagerScript.instance.carMusic.transform.GetChild (i).GetComponent<AudioSource> ().Play ();
			// Child 5 is the opposite of the car tracks: it stops here and plays again on ExitCar.
			GameManagerScript.instance.carMusic.transform.GetChild (5).GetComponent<AudioSource> ().Stop ();

			GameManagerScript.PlayerInCar = true;
		}

		if (name == "OpenDoor") {
			PlayerScripting.instance.InCar ();
		}

		if (name == "ExitCarDoor") {
			PlayerScripting.instance.ExitDoor2 ();
		}
		if (name == "Pdead") {
			animator.SetBool ("isDead", true);
		}

	}

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (name == "CloseDoor") {
			PlayerScripting.DoorOpened = false;
			GameManagerScript.instance.RCCcanvas.SetActive (true);
		}
		if (name == "OpenDoor") {
			GameManagerScript.instance.CF2panel.SetActive (false);
			GameManagerScript.instance.PersonCam.SetActive (false);
			GameManagerScript.instance.WeaponImage.SetActive (false);
			GameManagerScript.instance.RCCcam.SetActive (true);
			PlayerScripting.instance.CloseDoor ();
			GameManagerScript.instance.HealthImage.SetActive (false);
		}
		if (name == "ExitCar") {
			PlayerScripting.instance.transform.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
			// Only the last assignment holds, leaving rotation frozen and movement free.
			PlayerScripting.instance.transform.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeRotation;

			GameManagerScript.PlayerInCar = false;
			GameManagerScript.instance.TargetCar.transform.GetChild (0).gameObject.SetActive (false);
			GameManagerScript.instance.TargetCar.transform.GetChild (1).gameObject.SetActive (false);
			// This loop's i is a local, so the field set on entry keeps its value.
			for (int i = 0; i < 5; i++) {
				GameManagerScript.instance.carMusic.transform.GetChild (i).GetComponent<AudioSource> ().Stop ();
			}
			GameManagerScript.instance.carMusic.transform.GetChild (5).GetComponent<AudioSource> ().Play ();
		}
		if (name == "pulledfromCar") {
			Destroy (animator.gameObject);
		}
	}

}
