/*
 * Runs a bomb-planting objective with a countdown. Entering a collider on an object named
 * "bomb_trigger" reads the target building and its destruction prefab from that object's
 * give_reference component, then starts a timer shown in the GUI. Update counts the timer down and
 * starts the blast coroutine. The coroutine replaces the building, damages this object and every
 * AI-tagged object, and reports mission success.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class bomb_plant : MonoBehaviour
{
	InGameGUI ingame_gui;
	GameObject house_cam;


	public bool timer_start;

	GameObject main_building;
	GameObject destroy_building;

	/// <summary>
	/// Makes sure the objective is completed only on the first trigger entry, even if the player
	/// enters again.
	/// </summary>
	bool once_trigger = true;

	bool once_explode = true;

	float max_explode_distance = 50;
	float min_explode_distance = 30;

	public float timeLeft = 30f;
	void Start ()
	{
		ingame_gui = GameObject.FindGameObjectWithTag ("ingamegui").GetComponent<InGameGUI> ();
		if (GameObject.Find ("house_cam")) {
			house_cam = GameObject.Find ("house_cam");
			house_cam.SetActive (false);

		}
	}

	void OnTriggerEnter (Collider other)
	{

		if (other.gameObject.name == "bomb_trigger") {

			if (once_trigger) {
				other.gameObject.tag = "Untagged";
				// This removes only the trigger's Collider component. Unity defers destruction to
				// the end of the frame, so the GetComponent calls below still find the
				// give_reference component.
				Destroy (other);
				once_trigger = false;
				ingame_gui.HighlightNextObjective ();
				ingame_gui.Objective_Completed ();
			}
			ingame_gui.on_the_warning_text ();
			main_building = other.GetComponent<give_reference> ().building;
			GameObject.FindGameObjectWithTag ("env").SendMessage ("enable_next_wave");
			destroy_building = other.GetComponent<give_reference> ().destroy_building;
			timer_start = true;
		}
	}

	void Update ()
	{
		if (!timer_start)
			return;

		timeLeft -= Time.deltaTime;
		ingame_gui.UpdateLevelTimer (timeLeft);
		// The countdown stops below one second, not at zero. Together with the one-second wait in
		// the coroutine, the blast lands at about zero.
		if (timeLeft < 1) {
			if (house_cam != null)
				house_cam.SetActive (true);
			StartCoroutine (blast_after_a_second ());
			timer_start = false;

		}
	}

	IEnumerator blast_after_a_second ()
	{
		yield return new WaitForSeconds (1f);
		Instantiate (destroy_building,
			                              main_building.transform.GetChild (0).position,
			                              main_building.transform.rotation);

		GameObject c4 = GameObject.FindGameObjectWithTag ("probs");
		Destroy (c4.transform.parent.gameObject);
		float distance = Vector3.Distance (main_building.transform.position, transform.position);
		// Self-damage depends on distance from the building: at 25 units it is 100, at 40 units it
		// is 20, and at 50 or more there is none.
		if (distance < min_explode_distance) {
			SendMessage ("make_damage", 100);


		} else if (distance < max_explode_distance) {
			SendMessage ("make_damage", 20);
		}

		if (GameObject.FindGameObjectWithTag ("AI") != null) {
			GameObject[] soldiers = GameObject.FindGameObjectsWithTag ("AI");
			foreach (GameObject soldier in soldiers) {
				if (soldier != null) {
					soldier.SendMessage ("TakeDamage", 100.0f,
						SendMessageOptions.DontRequireReceiver);
					soldier.SendMessage ("start_shooting",
						SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		GameManager.soldier_killed++;
		Destroy (main_building);
		if (once_explode) {
			once_explode = false;
			ingame_gui.HighlightNextObjective ();
			ingame_gui.Objective_Completed ();
		}
		GameObject.FindGameObjectWithTag ("ingamegui").SendMessage ("Mission_Success");
		// Disabling the component stops Update, so the countdown cannot run again.
		this.enabled = false;
	}
}
