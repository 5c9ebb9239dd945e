/*
 * Tracks the player's damage as a running total that rises with each hit, and pushes that total to
 * a tagged in-game GUI object through SendMessage. Start caches the HealthController and the GUI
 * object, derives a level-dependent time value, and sends the starting total. make_damage adds
 * each hit, plays a hit sound and marks the player dead once the total reaches 100. TakeDamage
 * instead forwards to the HealthController, while the Health property reads and writes the damage
 * total itself.
 */
using UnityEngine;
using UnrealFPS;

public class player_damage_controller : MonoBehaviour, IHealthCallbacks
{
    float overall_damage;
    bool can_damage;
    bool is_player_dead;
    public GameObject ingame_panel;
    GameObject gui_obj;
    int level_no;
    float healed_time;
    HealthController health_controller_script;

    void Start()
    {
        health_controller_script = GetComponent<HealthController>();
        can_damage = true;
        if (GameObject.FindGameObjectWithTag("ingamegui") != null)
        {
            gui_obj = GameObject.FindGameObjectWithTag("ingamegui");
        }

        level_no = GameManager.level_no;

        // Level 4 gives 1.2 - 4 * 0.05 = 1.0; from level 19 the raw value falls below 0.3, and the
        // clamp then holds it at 0.3.
        healed_time = 1.2f - ((level_no) * 0.05f);

        healed_time = Mathf.Clamp(healed_time, 0.3f, 1.2f);

        show_damage();
    }

    void Update()
    {

    }

    [SerializeField]
    private int maxHealth = 0;

    public void TakeDamage(int amount)
    {
        health_controller_script.BulletDamage(amount,Vector3.zero);
    }

    public void make_damage(float current_damage)
    {
        
        // Because can_damage is set to true right before the check, only is_player_dead decides
        // whether the hit is applied.
        can_damage = true;
        if (can_damage && !is_player_dead)
        {
            if (GameObject.FindGameObjectWithTag("interactive_sound") != null)
            {
                GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("player_hit");
            }
            can_damage = false;
            overall_damage = overall_damage + current_damage;

            // Death uses a fixed threshold of 100, not maxHealth, so hits of 60 and then 45 reach
            // 105 and kill the player.
            if (overall_damage >= 100)
            {
                is_player_dead = true;
                kill_the_player();

                if (GameObject.FindGameObjectWithTag("ingamegui") != null)
                {
                    GameObject.FindGameObjectWithTag("ingamegui").SendMessage("player_dead");
                }
            }

            show_damage();
        }
    }

    public void kill_the_player()
    {
       
    }

    

    public void show_damage()
    {
        if (gui_obj != null)
        {
            gui_obj.SendMessage("health_changes", (int)overall_damage);
        }
    }

    public void use_medic_kit()
    {
        overall_damage = 0;
        show_damage();
    }

    public void make_false_hit_reaction()
    {
        
    }

    public int Health
    {
        get
        {
         return (int)overall_damage;
        }
        set
        {
           overall_damage = value;
        }
    }

    public bool IsAlive
    {
        get
        {
          return overall_damage < 100;
          
        }
    }

    public int MaxHealth
    {
        get { return maxHealth; }
        set { maxHealth = value; }
    }
}
