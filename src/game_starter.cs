/*
 * Builds the chosen level and keeps it paused until the player starts it. Awake spawns the player
 * for the stored weapon number, instantiates the environment for GameManager.level_no, points its
 * spawners at one enemy prefab and sets up or disables flying. OnEnable freezes time, and Start
 * hides objects, handles banners and ads and shows the level number. The main body of
 * start_the_game runs once: it restores time, switches the GUI to mode 0, starts the fly-level
 * fade and then disables this component.
 */
using UnityEngine;

public class game_starter : MonoBehaviour {
	public GameObject[] players;
	public GameObject[] Objs_To_Disable;
	public GameObject[] players_fly;
	bool is_game_started  = false;
	int level_no;
	InGameGUI gui_script;
	bool once_called = false;
	public bool play_it_is;
	public GUISkin skin;
	public GameObject[] prefabs_enemy_objs;

	public GameObject[] env_array;
	public Transform[] env_array_pos;

	public UnityEngine.UI.Text level_show_text;
	public UnityEngine.UI.Text level_text;

	//mobile specific
	float native_width = 1280;
	float native_height = 800;

	public GameObject adv_panel;

	public GameObject start_panel;
	public GameObject tutorial_panel;
	public GameObject tips_panel;
	public GameObject[] start_objs;

	

	GameObject ads_obj;
	void Awake(){

        // Weapon numbers below 1 are raised to 1 and stored, so players[0] is never instantiated;
        // for example, a stored 0 spawns players[1].
        int player_no = game_data.Instance.get_ist_weapon_no();
        if (player_no < 1) {
            player_no = 1;
            game_data.Instance.set_ist_weapon_no(1);
        }
        if (player_no >= 1) {
            Instantiate(players[player_no]);
        }

        PlayerPrefs.SetInt("run",0);
		// With play_it_is set, no environment is instantiated and level_no keeps its default of 0,
		// which Start then shows.
		if (play_it_is) {
			GameManager g = Camera.main.GetComponent<GameManager>();
		}else {
			level_no = GameManager.level_no;
			if (level_no == 0) {
				level_no = 1;
				GameManager.level_no = level_no;
			}
			// Index 0 is never used: 0 and out-of-range values both fall back to level 1, so level
			// 7 with five environments becomes 1.
			if (level_no >= env_array.Length) {
				level_no = 1;
				GameManager.level_no = level_no;
			}
			GameManager.level_no = level_no;
			if (env_array [level_no] != null) {
				GameObject env = Instantiate (env_array [level_no], env_array_pos [level_no].position, env_array_pos [level_no].rotation);
				level_text.text = env.GetComponent<array_start_pos> ().level_text;


				array_start_pos ar = env.GetComponent<array_start_pos> ();
               foreach (GameObject spawner in ar.enemy_spawners)
                {
                    // Every spawner in the level gets prefabs_enemy_objs[1] as its AI prefab,
                    // whatever the level.
                    spawner.GetComponent<global::UnrealFPS.AI.AISpawnManager>()._AI = prefabs_enemy_objs[1];
                }

                if (GameObject.FindGameObjectWithTag ("env").GetComponent<array_start_pos> ().isFlyLevel) {
					if (game_data.Instance.get_ist_weapon_no() < 1) {
						game_data.Instance.set_ist_weapon_no(1);
					}
					else if (game_data.Instance.get_ist_weapon_no () >= 1) {
						Instantiate (players_fly [game_data.Instance.get_ist_weapon_no ()]);
					}

				} else {
					GameObject.FindGameObjectWithTag ("fly_manager").SetActive (false);
				}
			}
		}
	}
	void OnEnable () {
		gui_script = GameObject.FindGameObjectWithTag ("ingamegui").GetComponent<InGameGUI> ();
		gui_script.Mode = -1;
		// Time is frozen only on the first enable, so re-enabling this component later does not
		// pause the game again.
		if (!is_game_started) {
			is_game_started = true;
			Time.timeScale = 0.0f;
		}
	}
	void Start () {
		foreach (GameObject g in Objs_To_Disable) {
			g.SetActive (false);
		}

		ads_obj = GameObject.FindGameObjectWithTag ("ads_obj");
		//ads
		if (PlayerPrefs.GetString ("which_country") == "Pakistan" && main_menu_1.ignore_country) {
			if (!once_called && read_date_starter.dev_release && (bool)ads_obj && PlayerPrefs.GetInt("Playing_first_time",0) == 0) {
				ads_obj.SendMessage ("show_CB_ins_starter");
            }
		}



		if (ads_obj != null && ads_obj.GetComponent<Fb_custom_banner>().is_loaded_fb_custom_banner) {
			if(GameObject.FindGameObjectWithTag("custom_banner") != null){
				GameObject.FindGameObjectWithTag ("custom_banner").SendMessage ("close_btn_banner");
			}
			if(GameObject.FindGameObjectWithTag("custom_banner_timer") != null){
				GameObject.FindGameObjectWithTag ("custom_banner_timer").SendMessage ("close_btn_banner");
			}
		}



		Show_Banner ();
		gui_script.Hide_Native_Banner ();

		gui_script.Mode = -1;
		GameManager.soldier_killed = 0;

		level_show_text.text = level_no.ToString ();
		if (!once_called && read_date.dev_release)
		{
			show_ads(); 
		}


		GameObject.FindGameObjectWithTag ("ingamegui").SendMessage ("SetObjectivePanelOff");
	}

	// Update is called once per frame
	void Update () {
	}

	public void start_the_game(){
		// Objects hidden in Start are shown again on every call, before the once_called guard.
		foreach (GameObject g in Objs_To_Disable) {
			g.SetActive (true);
		}
		if (once_called) {
			return;
		}

		Hide_Banner ();



		gui_script.Show_Native_Banner ();
		once_called = true;
		adv_panel.SetActive (false);
		// timeScale goes back to 1 before the Invoke below, since Invoke waits in scaled time and
		// would not fire while time is frozen.
		Time.timeScale = 1.0f;
		gui_script.Mode = 0;

		if(GameObject.FindGameObjectWithTag("tut_manager")){
			GameObject.FindGameObjectWithTag("tut_manager").SendMessage("custom_start");
		}
		StartCoroutine (gui_script.permit_to_fire ());
		if (GameObject.FindGameObjectWithTag ("interactive_sound") != null) {
			// Random.Range with integers excludes the upper bound, so this is a one-in-two chance,
			// and it always happens on level 1.
			if (Random.Range (0, 2) == 0 || level_no == 1) {
				GameObject.FindGameObjectWithTag ("interactive_sound").SendMessage ("play_kill_them_all");

			}

		}

		if (PlayerPrefs.GetInt ("one_time_weapon_or_not") != 1) {
			GameObject.FindGameObjectWithTag ("ingamegui").GetComponent<InGameGUI> ().ShowObjectiveStatus ("Equip Gun and Kill Enemies");
		}


		GameObject.FindGameObjectWithTag ("ingamegui").SendMessage ("SetObjectivePanelOn");
		foreach (GameObject g in start_objs) {
			if (g != null) {
				g.SetActive (true);
			}
		}

		start_panel.SetActive (false);


        //fly level script start
        if (GameObject.FindGameObjectWithTag("env").GetComponent<array_start_pos>().isFlyLevel)
        {
            GameObject.FindGameObjectWithTag("player_fly").GetComponent<TowardsTarget>().flag = true;
            GameObject.FindGameObjectWithTag("player_fly").GetComponent<TowardsTarget>().TurnAirParticlesOn();
            Color c = GameObject.FindGameObjectWithTag("fade_manager").GetComponent<FadeManager>().fadeImage.color;
            // Alpha 1 makes the fade image fully opaque, and half a second later
            // send_fade_out_call starts FadeManager.FadeOut.
            c.a = 1.0f;
            GameObject.FindGameObjectWithTag("fade_manager").GetComponent<FadeManager>().fadeImage.color = c;
            Invoke("send_fade_out_call", 0.5f);
        }
        //fly level script end

        enabled = false;

	}

	void Show_Banner(){
		if (ads_obj != null && read_date.dev_release) {
			ads_obj.SendMessage ("show_fb_custom_banner");
		}
	}

	void Hide_Banner(){
		if (ads_obj != null) {
			ads_obj.SendMessage ("dispose_custom_banner");
		}
	}
		

	void send_fade_out_call(){
		GameObject.FindGameObjectWithTag ("fade_manager").GetComponent<FadeManager> ().FadeOut ();
	}

	public void show_ads(){
		if (ads_obj != null) {
			ads_obj.SendMessage ("start_ad_dev");
		}
	}
}
