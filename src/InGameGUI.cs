/*
 * Runs the in-game HUD and its pause, store, result, rate-us and share panels. It reaches other
 * objects by tag through SendMessage and keeps item counts, coins and progress in PlayerPrefs.
 * Button handlers switch panels together with the controls in objs_to_disable, and pause or resume
 * by setting Time.timeScale and Mode. When a level ends, game_is_ended runs calculate_scores once.
 * That reads the kill counts from GameManager statics, saves coins and unlocks the next level on a
 * win, and shows the success or fail panel. Scene changes go through loading_obj, which receives a
 * start_loading message.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;


public class InGameGUI : MonoBehaviour
{

    private float native_width = 1280;
    private float native_height = 800;
    public GameObject native_banner;

    //variables and constants
    public GameObject[] objs_to_disable;

    public GameObject joystick_bg;
    public GameObject joystick;
    /// <summary>
    /// Static, so the number of ad requests counted by show_ads carries across scene reloads within
    /// a run.
    /// </summary>
    public static int ads_counter = 0;

    /// <summary>
    /// Makes game_is_ended score a level once, even if it is called several times; reset only when
    /// the scene reloads.
    /// </summary>
    bool is_game_ended = false;
    /// <summary>
    /// The win flag passed to game_is_ended: true takes the success branch of calculate_scores,
    /// false takes the fail branch.
    /// </summary>
    bool game_status = false;
    int soldier_killed = 0;
    int infantry_units_killed = 0;
    int heli_destroyed = 0;
    /// <summary>
    /// Coins earned this level, set by calculate_scores; reward_video_add_coins doubles it and
    /// share_add_coins adds 100 to it.
    /// </summary>
    int total_coins;
    /// <summary>
    /// Kept within 0..100 by health_changes; any amount above 100 goes into shield_value instead.
    /// </summary>
    int player_health;

    int level_no;
    int failure_rand;

    int total_air_strikes;
    int total_shields = 0;
    int total_medic_packs;
    int total_rocket_pack;
    int total_grenade_packs;

    private store_item_controller store_controller;
    private int shield_value;
    private store store_script;

    /// <summary>
    /// Snapshot of the "saved_missiles" pref taken in Start, which refresh_values compares against
    /// the current pref.
    /// </summary>
    private int last_saved_missile_count;
    private int store_random_help_index;
    /// <summary>
    /// Index of the next entry of objectiveTexts to show; only HighlightNextObjective_without_sound
    /// advances it.
    /// </summary>
    private int objective_index;
    private GameManager manager_script;

    private GameObject ads_obj;

    [HideInInspector]
    public int Mode;	//0 In Game,	1 Game Paused,	2 Game Over		
    [HideInInspector]
    public int rocket_remaining;
    public GameObject adv_obj;
    [HideInInspector]
    public bool should_show_crosshair;

    [HideInInspector]
    public bool red_cross_hair = false;
    public GameObject rocket_launcher_obj;
    public int total_level_rockets;

    bool loading = false;

    private bool should_show_rate_us;

    /// <summary>
    /// Static, so it keeps counting across levels; check_is_heyzap_avail increments it whenever the
    /// rate-us panel is not shown.
    /// </summary>
    public static int rate_us_iterator = 1;
    int swap_id;

    // UI
    public Text health_value_count;
    public Text enemies_killed_count;
    public Text armour_value_count;
    public GameObject loading_obj;

    public GameObject zoom_btn;
    public GameObject swap_panel;

    public GameObject pause_panel;

    public GameObject level_success_panel;
    public GameObject store_panel;
    public GameObject level_fail_panel;

    public GameObject rate_us_panel;
    public GameObject rate_us_check;

    public GameObject armour_label;

    public GameObject share_us_panel;

    public GameObject share_added_coins;

    public GameObject doubled_panel;

    public GameObject relaod_text;
    public GameObject objective_panel;
    public GameObject objective_note_panel;
    public GameObject warning_text;


    public GameObject[] shooting_objs_to_set_in_player;
    public GameObject[] cover_objs_to_set_in_player;


    public Text air_strike_count;
    public Text medi_kit_count;
    public Text grenade_count;
    public Text double_coins_text;
    public Text game_end_total_coins;
    public Text game_end_enimies_killed_count;
    public Text objective_status_text;
    public Text objective_text;
    public Text level_timer_text;
    public Text objective_note_text;



    public Image health_img;
    public Image fill_bar_img;


    private float time_Remaining;
    string[] failure_string = { "Losing health too soon?\nGet a med kit and last longer!", "Out of major firepower?\nVisit the armory to get blasting\n at it again!", "Protect yourself from bullets\n with this Kevlar coated armor", "Feeling overwhelmed?\nOrder in the airforce to \n eliminate the resistance" };

    float temp = 0.5f;

    GameObject player;
    bool rate_once;

    bool fill_amount;

    /// <summary>
    /// Runs before any Start, so Mode and health are set before other scripts call in; the player
    /// is looked up again in Start in case it did not exist yet.
    /// </summary>
    void Awake()
    {
        Mode = 0;
        player_health = 100;
        health_img.fillAmount = player_health / 100;
        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }

        // Keeps the screen from dimming during play and locks the display to landscape.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }

    /// <summary>
    /// Needs objects tagged store_item_controller and env in the scene: FindGameObjectWithTag
    /// returns null without them, and the chained GetComponent calls would throw.
    /// </summary>
    void Start()
    {
        store_script = this.gameObject.GetComponent<store>();
        level_no = GameManager.level_no;

        // Copies the static rocket limit from enemy_spawner for this level.
        total_level_rockets = enemy_spawner.max_rockets;

        store_controller = GameObject.FindGameObjectWithTag("store_item_controller").GetComponent<store_item_controller>();
        last_saved_missile_count = PlayerPrefs.GetInt("saved_missiles", 0);

        manager_script = this.gameObject.GetComponent<GameManager>();

        can_fire = false;

        if (GameObject.FindGameObjectWithTag("ads_obj") != null)
        {
            ads_obj = GameObject.FindGameObjectWithTag("ads_obj");
        }
        red_cross_hair = false;

        // Creates the video_watched key with 0 the first time, so later reads find an explicit
        // value.
        if (!PlayerPrefs.HasKey("video_watched"))
        {
            PlayerPrefs.SetInt("video_watched", 0);
        }

        update_soldier_killed();

        // Damage 0 gives 100 health and no shield, so the HUD starts full and the armour label
        // hidden.
        health_changes(0);

        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }

        int total_objs_to_show = GameObject.FindGameObjectWithTag("env").GetComponent<array_start_pos>().objectiveTexts.Length;
        // Shows objective 0 and leaves objective_index at 1, without the click sound that
        // HighlightNextObjective adds.
        HighlightNextObjective_without_sound();

        // Tutorial levels hide entries 1 and 2 of objs_to_disable, so the array needs at least
        // three entries; enable_cover_btn shows entry 2 again.
        if (GameObject.FindGameObjectWithTag("env").GetComponent<array_start_pos>().is_tut_level)
        {
            objs_to_disable[1].SetActive(false);
            objs_to_disable[2].SetActive(false);

        }

    }

    /// <summary>
    /// A banner is requested only when an ads object exists and read_date.dev_release is set;
    /// calculate_scores sets that flag once more than three levels are unlocked.
    /// </summary>
    public void Show_Banner()
    {

        if (ads_obj != null && read_date.dev_release)
        {
            ads_obj.SendMessage("show_fb_custom_banner");
        }
    }

    public void Hide_Banner()
    {
        if (ads_obj != null)
        {
            ads_obj.SendMessage("dispose_custom_banner");
        }
    }

    public void Show_Native_Banner()
    {

        native_banner.SetActive(true);
    }

    public void Hide_Native_Banner()
    {
        native_banner.SetActive(false);

    }


    /// <summary>
    /// Brings back the entry hidden on tutorial levels and switches on its Animation component.
    /// </summary>
    public void enable_cover_btn()
    {
        objs_to_disable[2].SetActive(true);
        objs_to_disable[2].GetComponent<Animation>().enabled = true;
    }

    void Update()
    {


    }

    public void SetWeaponProperties(int prop)
    {
    }


    public int GetObjectiveStatus()
    {
        return 0;
    }

    /// <summary>
    /// Each call shows the next objective; past the last entry nothing changes and the last text
    /// stays on screen.
    /// </summary>
    public void HighlightNextObjective_without_sound()
    {
        string[] texts = GameObject.FindGameObjectWithTag("env").GetComponent<array_start_pos>().objectiveTexts;
        if (objective_index < texts.Length)
        {
            objective_text.text = texts[objective_index++];
        }
    }
    public void HighlightNextObjective()
    {
        HighlightNextObjective_without_sound();
        // Camera.main needs a receiver for play_click_sound, or Unity logs an error because
        // SendMessage requires one by default.
        Camera.main.SendMessage("play_click_sound");
    }

    public void SetObjectivePanelOn()
    {
        objective_panel.SetActive(true);
    }
    public void SetObjectivePanelOff()
    {
        objective_panel.SetActive(false);
    }

    public void objective_pressed_ok()
    {
        objective_note_panel.SetActive(false);
    }

    public void show_complete_objective_screen(string _text)
    {
        objective_note_text.text = _text;
        objective_note_panel.SetActive(true);
    }

    /// <summary>
    /// Hides every entry of objs_to_disable; enable_para_objs is the exact inverse and is used when
    /// play resumes.
    /// </summary>
    public void disable_para_objs()
    {

        foreach (GameObject g in objs_to_disable)
        {
            g.SetActive(false);
        }
    }

    public void show_cover_btn()
    {
    }


    public void hide_cover_btn()
    {
    }


    public void enable_para_objs()
    {
        foreach (GameObject g in objs_to_disable)
        {
            g.SetActive(true);
        }
    }



    public void update_rocket_value(int rocket)
    {
        if (rocket > 0)
        {
        }


    }

    public void show_aim_button()
    {
        zoom_btn.SetActive(true);
    }

    public void hide_aim_button()
    {
        zoom_btn.SetActive(false);
    }

    public void rocket_finished()
    {
    }

    public void update_time_gui()
    {
    }

    public void update_fill_amount(float amount)
    {
        fill_bar_img.fillAmount = amount;
    }

    /// <summary>
    /// The on-screen controls and the fill bar swap visibility: showing the controls hides the bar,
    /// and disable_obj does the reverse.
    /// </summary>
    public void activate_obj()
    {
        enable_para_objs();
        fill_bar_img.gameObject.SetActive(false);
    }

    public void disable_obj()
    {
        disable_para_objs();
        fill_bar_img.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reads the static kill counter that GameManager keeps, so it can be called from anywhere
    /// after a kill.
    /// </summary>
    public void update_soldier_killed()
    {
        enemies_killed_count.text = GameManager.soldier_killed.ToString();
    }


    /// <summary>
    /// Pausing swaps to the top banner, hides the objective panel and controls, turns off the
    /// crosshair, shows the pause panel and then freezes time; resume_pressed undoes each step.
    /// </summary>
    public void paused_btn_pressed()
    {

        Show_Banner();
        Hide_Native_Banner();

        SetObjectivePanelOff();
        disable_para_objs();
        GameObject.FindGameObjectWithTag("Player").SendMessage("CrossHairOff");

        pause_panel.SetActive(true);
        // Requests an ad when the stored "which_country" string equals this value and
        // main_menu_1.ignore_country is set; calculate_scores repeats the same check.
        if (PlayerPrefs.GetString("which_country") == "Pakistan" && main_menu_1.ignore_country)
        {
            show_ads();
        }

        adv_obj.SetActive(true);

        // Time.timeScale 0 also halts scaled-time waits such as permit_to_fire until play resumes.
        Time.timeScale = 0f;
        Mode = 1;

        if (adv_obj != null)
        {
            adv_obj.SetActive(true);
        }

        Camera.main.SendMessage("Click");
    }

    public void resume_pressed()
    {
        Hide_Banner();
        Show_Native_Banner();

        Time.timeScale = 1f;
        Mode = 0;

        if (adv_obj != null)
        {
            adv_obj.SetActive(false);
        }
        SetObjectivePanelOn();
        GameObject.FindGameObjectWithTag("Player").SendMessage("CrossHairOn");
        enable_para_objs();


        pause_panel.SetActive(false);

    }

    /// <summary>
    /// Time.timeScale is global and survives a scene load, so it is set back to 1 before leaving,
    /// and the static game-end flag is cleared for the next run.
    /// </summary>
    public void restart_btn_pressed()
    {
        Show_Banner();
        Hide_Native_Banner();

        Time.timeScale = 1f;
        loading_obj.SetActive(true);
        game_data.is_game_end = false;
        // start_loading_loaded makes the loading screen reload the active scene.
        loading_obj.SendMessage("start_loading_loaded");
        Camera.main.SendMessage("play_click_sound");
    }

    public void home_btn_pressed()
    {
        Show_Banner();
        Hide_Native_Banner();

        Time.timeScale = 1f;
        loading_obj.SetActive(true);
        game_data.is_game_end = false;
        loading_obj.SendMessage("start_loading", "main_menu");
        Camera.main.SendMessage("play_click_sound");
    }

    public void rate_us_pressed()
    {
        Application.OpenURL(links.rate_us_link);
        PlayerPrefs.SetInt("rate_us_pressed", 1);
        Camera.main.SendMessage("play_click_sound");
    }
    /// <summary>
    /// The incremented level number is written to the static GameManager.level_no so the next scene
    /// can read it; the load goes to main_menu rather than straight to the level.
    /// </summary>
    public void next_button_pressed()
    {

        Show_Banner();
        Hide_Native_Banner();

        Time.timeScale = 1f;
        level_no = level_no + 1;
        GameManager.level_no = level_no;
        game_data.is_game_end = false;
        loading_obj.SetActive(true);

        // make_weapon_selection is false when leaving a tutorial level and true otherwise, and is
        // read after main_menu loads.
        if (GameObject.FindGameObjectWithTag("env").GetComponent<array_start_pos>().is_tut_level)
        {
            GameManager1.make_weapon_selection = false;

        }
        else
        {
            GameManager1.make_weapon_selection = true;
        }

        loading_obj.SendMessage("start_loading", "main_menu");
    }

    public void buy_button_pressed()
    {
        adv_obj.SetActive(false);
        store_panel.SetActive(true);
        // Tells the store which panel to return to when it closes.
        store_panel.SendMessage("set_prev_panel", level_fail_panel);
        Camera.main.SendMessage("play_click_sound");
    }

    /// <summary>
    /// The count is read from PlayerPrefs at press time, not from the cached field, so purchases
    /// made in the store count at once; with none left the store opens with the controls hidden,
    /// but time keeps running.
    /// </summary>
    public void air_strike_pressed()
    {
        //AIR_STRIKE 
        total_air_strikes = PlayerPrefs.GetInt("air_strike_count");
        if (total_air_strikes > 0)
        {
            store_controller.bombard_enemies();

            // In tutorial step 6 the tutorial object is also told to move on, through its mini_map
            // message.
            if (PlayerPrefs.GetInt("tut") == 6)
            {
                GameObject.FindGameObjectWithTag("tutorial").SendMessage("mini_map");
            }

        }
        else
        {
            GameObject.FindGameObjectWithTag("Player").SendMessage("CrossHairOff");
            disable_para_objs();
            SetObjectivePanelOff();

            store_panel.SetActive(true);
            Show_Banner();
            Hide_Native_Banner();
        }
    }

    /// <summary>
    /// Same pattern as air_strike_pressed, using the "medic_pack_count" pref.
    /// </summary>
    public void medi_kit_pressed()
    {
        //MEDI_KIT USE
        total_medic_packs = PlayerPrefs.GetInt("medic_pack_count");
        if (total_medic_packs > 0)
        {
            store_controller.use_medic_kit();
        }
        else
        {
            GameObject.FindGameObjectWithTag("Player").SendMessage("CrossHairOff");
            disable_para_objs();
            SetObjectivePanelOff();

            store_panel.SetActive(true);
            Show_Banner();
            Hide_Native_Banner();
        }
    }

    /// <summary>
    /// Same pattern as air_strike_pressed, using the "grenade_count" pref.
    /// </summary>
    public void grenade_pressed()
    {//GRENADE
        total_grenade_packs = PlayerPrefs.GetInt("grenade_count");
        if (total_grenade_packs > 0)
        {
            store_controller.consume_grenade();
        }
        else
        {
            GameObject.FindGameObjectWithTag("Player").SendMessage("CrossHairOff");
            disable_para_objs();
            SetObjectivePanelOff();

            store_panel.SetActive(true);
            Show_Banner();
            Hide_Native_Banner();
        }
    }

    public void Mission_Success()
    {
        // player_won goes to every component on this GameObject, so the receiver sits beside this
        // script.
        this.SendMessage("player_won");
    }

    /// <summary>
    /// The static game_data.is_game_end is set on every call, but scoring and the result panel
    /// happen only on the first.
    /// </summary>
    public void game_is_ended(bool status)
    {
        game_data.is_game_end = true;
        if (!is_game_ended)
        {
            is_game_ended = true;
            game_status = status;
            calculate_scores();

            // Mode switches to 2 one second after the result panel appears, not at the same
            // moment. The wait is in real time, as a loss has already stopped time.
            StartCoroutine(make_game_end_mode_after(1f));

            if (adv_obj != null)
            {
                adv_obj.SetActive(true);
            }
        }
    }

    public void make_game_end_mode()
    {
        Mode = 2;
    }

    IEnumerator make_game_end_mode_after(float seconds)
    {
        yield return new WaitForSecondsRealtime(seconds);
        make_game_end_mode();
    }

    public void fb_pressed()
    {
    }

    public void zoom_pressed()
    {
        player.SendMessage("zoom");
    }

    /// <summary>
    /// Coins = soldiers × a random 3 to 5 (the int Range excludes 6) + infantry_units_killed × 5 +
    /// helicopters × 10; for example 10 soldiers at 4, 2 units and 1 helicopter give 40 + 10 + 10 =
    /// 60.
    /// </summary>
    public void calculate_scores()
    {
        Hide_Native_Banner();
        Show_Banner();

        SetObjectivePanelOff();

        GameObject.FindGameObjectWithTag("Player").SendMessage("CrossHairOff");
        disable_para_objs();


        soldier_killed = GameManager.soldier_killed;
        // infantry_units_killed is filled from GameManager.humvee_destroyed.
        infantry_units_killed = GameManager.humvee_destroyed;
        heli_destroyed = GameManager.heli_destroyed;

        int money_per_soldier = UnityEngine.Random.Range(3, 6);


        game_end_enimies_killed_count.text = soldier_killed.ToString();
        total_coins = (soldier_killed * money_per_soldier) + (infantry_units_killed * 5) + (heli_destroyed * 10);

        if (game_status)
        {

            int levels_unlocked_val = PlayerPrefs.GetInt("levels_unlocked");
            // Winning the furthest unlocked level (or one past it) doubles the coins and raises
            // levels_unlocked by one, e.g. levels_unlocked 4 at level 4 turns 60 coins into 120
            // and stores 5; replaying an earlier level changes neither.
            if (level_no >= levels_unlocked_val)
            {
                total_coins = total_coins * 2;
                // Moving up from 9 unlocked levels also grants three air strikes.
                if (levels_unlocked_val == 9)
                {
                    int air_strikes_val = PlayerPrefs.GetInt("air_strike_count");
                    air_strikes_val = air_strikes_val + 3;
                    PlayerPrefs.SetInt("air_strike_count", air_strikes_val);
                }
                levels_unlocked_val = levels_unlocked_val + 1;

                PlayerPrefs.SetInt("levels_unlocked", levels_unlocked_val);

            }

            // From four unlocked levels on, banners are enabled through read_date.dev_release and
            // the "dev_rel" pref.
            if (levels_unlocked_val > 3)
            {
                read_date.dev_release = true;
                PlayerPrefs.SetInt("dev_rel", 1);
            }
            // Coins are added to the saved total only on a win; on a loss they are computed but
            // not stored here.
            int total_coins_val = PlayerPrefs.GetInt("total_coins");
            total_coins_val = total_coins_val + total_coins;
            PlayerPrefs.SetInt("total_coins", total_coins_val);

            Camera.main.SendMessage("play_mission_accomplish_sound", SendMessageOptions.DontRequireReceiver);

            if (GameObject.FindGameObjectWithTag("ingame_music") != null)
            {
                GameObject.FindGameObjectWithTag("ingame_music").SendMessage("change_music", 2);
            }
            pause_panel.SetActive(false);
            level_success_panel.SetActive(true);

            game_end_total_coins.text = total_coins.ToString();
        }
        else
        {
            // Only a loss freezes time, which is why make_game_end_mode_after waits in real time.
            Time.timeScale = 0f;
            pause_panel.SetActive(false);
            level_fail_panel.SetActive(true);



        }

        if (PlayerPrefs.GetString("which_country") == "Pakistan" && main_menu_1.ignore_country)
        {
            show_ads();
        }


    }



    /// <summary>
    /// overall_damage is taken from 100, so a negative value adds shield. For example -30 gives
    /// health 130, which splits into shield 30 and health 100. Damage 130 gives -30, shown as 0.
    /// The fill bar is set from the value before this split, and Clamp01 keeps it within 0..1.
    /// </summary>
    public void health_changes(int overall_damage)
    {
        player_health = 100 - overall_damage;
        float hp = Mathf.Clamp01(player_health / 100f);
        health_img.fillAmount = hp;


        shield_value = 0;
        if (player_health > 100)
        {
            //we have shield now
            shield_value = player_health - 100;
            player_health = 100;
        }
        if (player_health < 0)
        {
            player_health = 0;
        }

        if (shield_value > 0)
        {
            armour_label.SetActive(true);
            armour_value_count.text = shield_value.ToString();
        }
        else
        {
            armour_label.SetActive(false);
        }
        health_value_count.text = player_health.ToString();
    }

    /// <summary>
    /// Stores the smaller of rocket_remaining and the saved count, so this call never raises
    /// "saved_missiles": saved 5 with 3 left stores 3, while 8 left keeps 5.
    /// </summary>
    public void check_for_rockets()
    {
        int current_available_missiles_in_game = PlayerPrefs.GetInt("saved_missiles", 0);


        print(current_available_missiles_in_game);


        if (rocket_remaining > current_available_missiles_in_game)
        {
            PlayerPrefs.SetInt("saved_missiles", current_available_missiles_in_game);
        }
        else
        {
            PlayerPrefs.SetInt("saved_missiles", rocket_remaining);
        }
    }



    /// <summary>
    /// Caches all five counts, but only the air strike and med kit texts are updated from them.
    /// </summary>
    public void set_items_gui_values(int air_strike_value, int medic_pack_value, int shield_count_value, int rocket, int grenade)
    {
        total_air_strikes = air_strike_value;
        total_medic_packs = medic_pack_value;
        total_shields = shield_count_value;
        total_grenade_packs = grenade;
        total_rocket_pack = rocket;


        air_strike_count.text = total_air_strikes.ToString();
        medi_kit_count.text = total_medic_packs.ToString();
    }

    /// <summary>
    /// Resets time and reloads the current scene by index through the older Application.LoadLevel
    /// API, without the loading screen.
    /// </summary>
    public void start_play()
    {
        Time.timeScale = 1f;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void refresh_values()
    {
        store_controller.calculate_variable_values();

        int current_saved_missiles = PlayerPrefs.GetInt("saved_missiles", 0);
        if (current_saved_missiles > last_saved_missile_count && rocket_launcher_obj != null)
        {
            int new_rockets = current_saved_missiles - last_saved_missile_count;
        }
        else if (rocket_launcher_obj != null)
        {
        }
    }


    [HideInInspector]
    public bool can_fire;
    /// <summary>
    /// Waits 0.3 s of scaled time, so the delay does not run out while the game is paused; Start
    /// clears can_fire.
    /// </summary>
    public IEnumerator permit_to_fire()
    {
        yield return new WaitForSeconds(0.3f);
        can_fire = true;
    }

    /// <summary>
    /// The static counter rises only when an ads object exists to receive start_ad.
    /// </summary>
    public void show_ads()
    {
        if (ads_obj != null)
        {
            ads_counter++;
            ads_obj.SendMessage("start_ad");
        }

    }

    /// <summary>
    /// rate_once limits this to one showing per scene instance, and only on level 3.
    /// </summary>
    public void oprn_rate_check()
    {
        if (!rate_once && level_no == 3)
        {
            rate_us_check.SetActive(true);
            rate_once = true;
        }
    }

    public void rate_us_check_pref_yes()
    {
    }

    public void rate_us_check_pref_no()
    {
    }



    /// <summary>
    /// Called from success_effect_completed. The rate-us panel appears while the player has not
    /// pressed rate and the level number is even, e.g. level 4; on odd levels, or after rating,
    /// both prompts are hidden and rate_us_iterator grows.
    /// </summary>
    public void check_is_heyzap_avail()
    {
        if (PlayerPrefs.GetInt("rate_us_pressed", 0) == 0 && GameManager.level_no % 2 == 0)
        {
            should_show_rate_us = true;
            rate_us_panel.SetActive(true);

        }
        else
        {
            rate_us_iterator++;

            rate_us_panel.SetActive(false);

            share_us_panel.SetActive(false);
        }

    }

    /// <summary>
    /// Adds this level's coins to the saved total once more and then doubles the shown figure: 60
    /// earned saves another 60 and shows 120. A second call would save 120 and show 240.
    /// </summary>
    public void reward_video_add_coins()
    {
        int total_coins_val = PlayerPrefs.GetInt("total_coins");
        total_coins_val = total_coins_val + total_coins;
        PlayerPrefs.SetInt("total_coins", total_coins_val);
        doubled_panel.SetActive(true);

        total_coins = total_coins + total_coins;
        double_coins_text.text = total_coins.ToString();
        game_end_total_coins.text = total_coins.ToString();

    }

    /// <summary>
    /// Adds a flat 100 coins both to the saved total and to this level's shown figure.
    /// </summary>
    public void share_add_coins()
    {
        int total_coins_val = PlayerPrefs.GetInt("total_coins");
        total_coins_val = total_coins_val + 100;
        PlayerPrefs.SetInt("total_coins", total_coins_val);

        total_coins = total_coins + 100;
        game_end_total_coins.text = total_coins.ToString();


    }

    /// <summary>
    /// Needs a Share component somewhere in the scene, because FindObjectOfType returns null
    /// otherwise; the share flag is saved before the 100-coin reward is added.
    /// </summary>
    public void share_game()
    {
        PlayerPrefs.SetInt("share_us_propmt", 1);
        Share share_script = FindObjectOfType<Share>();
        share_script.share_game();

        share_add_coins();
        share_us_panel.SetActive(false);
        share_added_coins.SetActive(true);
    }

    public void simple_share()
    {
        Share share_script = FindObjectOfType<Share>();
        share_script.share_game();
    }


    public void share_close_btn()
    {
        share_us_panel.SetActive(false);
    }

    public void ok_pressed_doubled()
    {
        doubled_panel.SetActive(false);
    }

    public void ok_pressed_share_added_coins()
    {
        share_us_panel.SetActive(false);
        share_added_coins.SetActive(false);
    }

    public void open_more_games()
    {
        Application.OpenURL(links.more_games_link1);
    }

    /// <summary>
    /// Looks up the ads object again when Start did not find it, for example if it appeared later.
    /// </summary>
    public void remove_ads()
    {
        if (ads_obj == null)
        {
            ads_obj = GameObject.FindGameObjectWithTag("ads_obj");
        }
        if (ads_obj != null)
        {
            ads_obj.SendMessage("buy_remove_ads");
        }
    }

    public void open_fb_link()
    {
    }

    public void success_effect_completed()
    {
        check_is_heyzap_avail();
    }

    public void open_privacy_link()
    {
        Application.OpenURL(links.privacy_link);
    }

    public void leave_cover_enable()
    {

    }

    public void on_the_warning_text()
    {
        warning_text.SetActive(true);
    }

    /// <summary>
    /// The cast drops the fraction, so 59.9 seconds shows as "59".
    /// </summary>
    public void UpdateLevelTimer(float totalSeconds)
    {
        level_timer_text.text = ((int)totalSeconds).ToString();
    }

    public void ExplosivesCount()
    {

    }

    public void ShowControls()
    {

    }

    public void HideControls()
    {

    }



    public void StartFade()
    {

    }

    IEnumerator DisableFadeOFFirst()
    {
        yield return new WaitForSeconds(3f);
    }

    public void StartFadeAtEnd()
    {
        // The 3-second wait in DisableFadeAtEnd uses scaled time, so it does not advance while
        // Time.timeScale is 0.
        StartCoroutine(DisableFadeAtEnd());
    }

    IEnumerator DisableFadeAtEnd()
    {
        yield return new WaitForSeconds(3f);
    }

    public void Objective_Completed()
    {
        ShowObjectiveStatus("Objective Completed");
    }

    public void ShowObjectiveStatus(string Status)
    {
        objective_status_text.text = Status;
    }
}
