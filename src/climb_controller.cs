/*
 * Runs an objective in which the player, once no AI-tagged objects remain, hands control to a
 * dummy character. The dummy climbs, then works at a fixed spot while a GUI fill bar advances
 * until the level is won. OnTriggerEnter starts the climb, the public start_working moves the
 * dummy and camera to their end transforms and starts the fill, and Update finishes it. An object
 * tagged computer_controller must exist both when the trigger is entered and when the fill ends,
 * because both steps look it up by tag and use its component.
 */
using UnityEngine;
using UnityEngine.UI;

public class climb_controller : MonoBehaviour
{
    private InGameGUI ingame_gui;
    private GameObject player;
    private Animator anim_controller;
    private FadeManager fade_manager;
    private float total_time;
    private bool start_fill;
    public static bool is_full = false;

    private int weapon_no;
    private AudioSource audio_source;

    public GameObject hud_system;
    public GameObject[] cam_obj;
    public GameObject[] dummy_player;
    public Transform end_pos;
    public Transform cam_pos;
    private bool once_climb = true;
    public AudioClip typing_sound;
    public AudioClip objective_complete;

    void Start()
    {
        // Weapon numbers below 1 are raised to 1 and saved, because weapon_no indexes dummy_player
        // and cam_obj; index 0 is never used here.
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
            // The fill grows by 0.005 each frame, so it reaches 1.0 after 200 frames, whatever the
            // frame time.
            total_time += 0.005f;
            ingame_gui.update_fill_amount(total_time);

            if (total_time >= 1.0f)
            {
                // Stops the looping alarm that computer_controller.start_work plays on its own
                // AudioSource.
                GameObject.FindGameObjectWithTag("computer_controller").GetComponent<computer_controller>().audio_source.Stop();

                if (audio_source != null)
                {
                    audio_source.Stop();
                }

                start_fill = false;

                anim_controller.SetBool("work", false);
                // Restoring the Player tag and clearing this object's tag undoes the hand-off made
                // in OnTriggerEnter.
                player.tag = "Player";
                gameObject.tag = "Untagged";

                GameObject.FindGameObjectWithTag("ingamegui").GetComponent<GameManager>().player_won();
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == player)
        {
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("AI");
            if (enemies.Length > 0)
            {
                string note = "Kill all the enemies first to complete the objective";
                GameObject.FindGameObjectWithTag("ingamegui").SendMessage("show_complete_objective_screen", note);
                // Returning before the collider is destroyed leaves the trigger live, so the
                // player can try again after clearing the enemies.
                return;
            }

            fade_manager.Fade_In_Out();
            // Clearing timer_start halts the countdown in computer_controller's Update.
            GameObject.FindGameObjectWithTag("computer_controller").GetComponent<computer_controller>().timer_start = false;

            if (audio_source != null)
            {
                audio_source.PlayOneShot(objective_complete);
            }
            hud_system.SetActive(false);

            // Untagging the player means lookups by the Player tag no longer match it while the
            // dummy stands in.
            player.tag = "Untagged";
            player.GetComponent<HideMesh>().hide_meshs();
            dummy_player[weapon_no].SetActive(true);
            anim_controller.SetBool("climb", true);
            // Removing the box collider makes this trigger fire only once.
            Destroy(GetComponent<BoxCollider>());
        }
    }

    public void start_working()
    {
        if (audio_source != null)
        {
            audio_source.PlayOneShot(typing_sound, 1.0f);
        }

        fade_manager.Fade_In_Out();
        dummy_player[weapon_no].GetComponent<move_toward>().enabled = false;
        dummy_player[weapon_no].transform.position = end_pos.transform.position;
        dummy_player[weapon_no].transform.rotation = end_pos.transform.rotation;
        cam_obj[weapon_no].transform.position = cam_pos.transform.position;
        cam_obj[weapon_no].transform.rotation = cam_pos.transform.rotation;
        ingame_gui.disable_obj();
        // once_climb stops repeated calls from advancing the objective list more than once, while
        // the fade, repositioning and fill still run again.
        if (once_climb)
        {
            once_climb = false;
            ingame_gui.HighlightNextObjective();
            ingame_gui.Objective_Completed();
        }
        start_fill = true;
    }
}
