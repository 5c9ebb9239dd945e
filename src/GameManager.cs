/*
 * Tracks level progress and decides how the match ends. Statics hold the chosen level and the kill
 * counts. Update polls for remaining enemy soldiers and sets the win flags when none are left or
 * the level is static. player_dead, player_won and game_lost_called set the status and then call
 * call_game_end, which runs once, plays a result sound and sends game_is_ended with the status to
 * this object two seconds later.
 */
using UnityEngine;
public class GameManager : MonoBehaviour {
	public static int weapon_upgrade_no = 0;
	public static int level_no = 0;
	public static int humvee_destroyed;
	public static int heli_destroyed;
	public static int soldier_killed;
	public static bool waves_completed;

	int counter = 0;
	bool is_game_end;
	int max_humvee;
	int max_heli;
	bool game_end_called;
	bool is_static_level = false;
	[HideInInspector]
	public bool is_game_status = false;
	public bool enemy_killed;
	void Awake () {
		}
	
	// Use this for initialization
	void Start () {
		// Counters and the waves flag are reset per scene, while level_no and weapon_upgrade_no
		// keep their static values across scene loads.
		humvee_destroyed = 0;
		heli_destroyed = 0;
		soldier_killed = 0;
		waves_completed = false;
		is_game_end = false;
		// Needs an object tagged env carrying array_start_pos when this Start runs.
		is_static_level = GameObject.FindGameObjectWithTag("env").GetComponent<array_start_pos> ().is_static;
	}
	// Update is called once per frame
	void Update () {
		if (is_game_end) {
			return;
		}
		counter++;
		// The enemy lookup runs on every sixth frame; at 60 frames per second that is ten checks a
		// second.
		if (counter >= 6) {
			counter = 0;
			GameObject[] enemy = GameObject.FindGameObjectsWithTag ("enemy_soldier");
			GameObject[] enemy_trans = GameObject.FindGameObjectsWithTag ("Enemy");

			if (enemy.Length <= 0 && !is_static_level) {
				is_game_end = true;
				is_game_status = true;
				enemy_killed = true;
			} else if(is_static_level){
				is_game_end = true;
				is_game_status = true;
				enemy_killed = true;
			}else {
				enemy_killed = false;
			}
		}
	}


	public bool get_game_end_called(){
		return game_end_called;
	}

	public void call_game_end(){
		if (!game_end_called) {
			game_end_called = true;
			Invoke ("send_msg_for_game_end", 2.0f);
			if (is_game_status) {
				if (GameObject.FindGameObjectWithTag ("interactive_sound") != null) {
					GameObject.FindGameObjectWithTag ("interactive_sound").SendMessage ("play_mission_accomplished");

				}
			} else {
				if (GameObject.FindGameObjectWithTag ("interactive_sound") != null) {
					GameObject.FindGameObjectWithTag ("interactive_sound").SendMessage ("play_generic_mission_fail");

				}
			}
		}
	}
	public void send_msg_for_game_end(){
		gameObject.SendMessage ("game_is_ended",is_game_status);
	}
	public void player_dead(){
		is_game_status = false;
		call_game_end ();
	}
	public void player_won(){
		is_game_status = true;
		call_game_end ();
	}

	public bool is_game_ended(){
		return game_end_called;
	}
	public void game_lost_called(){
		is_game_status = false;
		call_game_end();
	}

}
