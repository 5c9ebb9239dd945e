/*
 * Holds per-level settings read by other scripts and places the players at this level's start
 * transforms. Awake resets the TankExplosives preference and moves the Player-tagged object, then
 * Start moves the player_fly object on fly levels.
 */
using UnityEngine;

public class array_start_pos : MonoBehaviour {
	public GameObject particles;
	public bool is_tut_level;
	public string[] objectiveTexts;
	[TextArea(3,5)]
	public string level_text = string.Empty;
	public bool isFlyLevel = true;
    public enum LevelType { Tanks, EnemyBoss , Simple }
    public LevelType Level_Type;
    public int NumOfTanks;
    public GameObject[] enemy_spawners;

    //for fly level
    public Vector3 rot_x_limits = new Vector3(-360,360,0);
	public Vector3 rot_y_limits = new Vector3(-360,360,0);
	public Vector2 speed_of_bird = new Vector2(3.5f,5.0f);
	public float speed_of_chasing = 4.0f;

	public Transform[] array_enemy_pos;
    public int [] level_elements;

	public Transform player_start_pos;
	public Transform player_fly_start_pos;
	public bool should_not_fog;

    public float total_time;
    /// <summary>
    /// GameManager.Start reads is_static; when it is true, the first enemy check there marks the
    /// level as won.
    /// </summary>
    public bool is_static;

   
	void Awake () {
		PlayerPrefs.SetInt("TankExplosives",0);
		GameObject p = GameObject.FindGameObjectWithTag("Player");
		// An object tagged Player must already exist when this component wakes, since the lookup
		// result is used without a check.
		p.transform.position = player_start_pos.position;
		p.transform.rotation = player_start_pos.rotation;
	}
	void Start() {

		//fly started
		if (isFlyLevel) {
			GameObject p_fly = GameObject.FindGameObjectWithTag("player_fly");
			if (p_fly == null) {
				Debug.Log ("Flying Robot not fouund!");
			}
			if (player_fly_start_pos == null) {
				Debug.Log ("pos not fouund!");
			}
			p_fly.transform.position = player_fly_start_pos.transform.position;
			p_fly.transform.rotation = player_fly_start_pos.transform.rotation;
		}
        //fly ended
	}
}
