/*
 * Drives a terminal objective. Touching the trigger hides the player behind a working dummy and a
 * separate camera while a GUI fill bar runs. After that, start_work restores the player, switches
 * to a looping alarm and starts a countdown shown in the GUI. When the countdown drops below 1,
 * the GameManager on the ingamegui object is told the game is lost. start_work also tags this
 * object computer_controller, so other scripts can reach its timer_start and audio_source by tag.
 */
using UnityEngine;
using UnityEngine.UI;

public class computer_controller : MonoBehaviour
{
    private InGameGUI ingame_gui;
    private GameObject player;
    private BoxCollider col;
    private Animator anim_controller;
    private FadeManager fade_manager;
    private float total_time;
    private bool start_fill;
    [HideInInspector]
    public AudioSource audio_source;
    private bool once_computer = true;

    private int weapon_no;
    public GameObject[] dummy_player;
    public GameObject cam_obj;
    public GameObject hud_system;
    public AudioClip typing_sound;
    public AudioClip objective_complete;
    public AudioClip alarm_sound;

    public float timeLeft = 90.0f;
    public bool timer_start;

    void Start()
    {
        // weapon_no indexes dummy_player, so it is kept at 1 or above and saved back.
        weapon_no = game_data.Instance.get_ist_weapon_no();
        if (weapon_no < 1)
        {
            game_data.Instance.set_ist_weapon_no(1);
            weapon_no = 1;
        }

        if (GetComponent<AudioSource>())
        {
            audio_source = GetComponent<AudioSource>();
        }

        ingame_gui = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
        ingame_gui.ShowObjectiveStatus("Disable All Security Cameras Using A Terminal");

        gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        foreach (Transform child in transform)
        {
            child.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        }

        player = GameObject.FindGameObjectWithTag("Player");
        anim_controller = dummy_player[weapon_no].GetComponent<Animator>();
        fade_manager = GameObject.FindGameObjectWithTag("fade_manager").GetComponent<FadeManager>();
    }

    void Update()
    {
        if (start_fill)
        {
            // At 0.005 per frame the fill completes after 200 frames. start_work then runs once,
            // because start_fill is cleared first.
            total_time += 0.005f;
            ingame_gui.update_fill_amount(total_time);

            if (total_time >= 1.0f)
            {
                start_fill = false;
                start_work();
            }
        }

        if (timer_start)
        {
            // Unlike the fill, the countdown uses Time.deltaTime, so with timeLeft at 90 the loss
            // call comes after about 89 seconds.
            timeLeft -= Time.deltaTime;
            ingame_gui.UpdateLevelTimer(timeLeft);

            if (timeLeft < 1)
            {
                GameObject.FindGameObjectWithTag("ingamegui").GetComponent<GameManager>().game_lost_called();
            }

        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == player)
        {
            if (audio_source != null)
            {
                audio_source.PlayOneShot(objective_complete);
            }
            fade_manager.Fade_In_Out();
            hud_system.SetActive(false);
            ingame_gui.disable_obj();
            player.tag = "Untagged";
            // This only enables the HideMesh component; start_work later calls show_mesh to bring
            // the player back.
            player.GetComponent<HideMesh>().enabled = true;
            cam_obj.SetActive(true);
            dummy_player[weapon_no].SetActive(true);
            anim_controller.SetBool("work", true);
            if (audio_source != null)
            {
                audio_source.PlayOneShot(typing_sound, 1.0f);
            }
            start_fill = true;
            // Destroying the collider keeps the terminal from being used twice.
            Destroy(gameObject.GetComponent<BoxCollider>());
        }
    }

    public void start_work()
    {
        if (audio_source != null)
        {
            audio_source.Stop();
            // The typing clip is replaced by alarm_sound on loop, which climb_controller stops
            // when its own fill ends.
            audio_source.loop = true;
            audio_source.clip = alarm_sound;
            audio_source.Play();
        }

        fade_manager.Fade_In_Out();
        ingame_gui.activate_obj();
        player.tag = "Player";
        player.GetComponent<HideMesh>().show_mesh();
        // Tagging here lets climb_controller find this object by tag to stop its timer and alarm.
        tag = "computer_controller";
        cam_obj.SetActive(false);
        dummy_player[weapon_no].SetActive(false);
        anim_controller.SetBool("work", false);
        ingame_gui.ShowObjectiveStatus("Find The Tower And Disable All The Alarms");
        timer_start = true;
        // once_computer limits the next-wave message and the objective advance to the first call.
        if (once_computer)
        {
            GameObject.FindGameObjectWithTag("env").SendMessage("enable_next_wave");
            once_computer = false;
            ingame_gui.HighlightNextObjective();
            ingame_gui.Objective_Completed();
        }
    }
}
