// The start: the host loads the game's scenes and plays them as a person would, printing what each
// step shows. It exits 1 when the engine logged an error or an exception.
using System;
using Object = UnityEngine.Object;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static void say(string line) { Console.WriteLine("== " + line); }
    static string scene { get { return SceneManager.GetActiveScene().name; } }
    /// <summary>
    /// GameObject.Find returns only active objects, so shown is false for hidden panels as well as
    /// missing ones.
    /// </summary>
    static bool shown(string name) { return GameObject.Find(name) != null; }
    /// <summary>
    /// Throws when the object is missing or inactive, which is why callers that may meet a hidden
    /// object check shown first.
    /// </summary>
    static string text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    /// <summary>
    /// Activates the level selection panel only long enough to see which of the level_1 to level_10
    /// buttons are active. It then hides the panel again so the menu looks as it did before.
    /// </summary>
    static void show_level_selection()
    {
        // Reached through transform.Find, since the panel is inactive and GameObject.Find would
        // miss it.
        var panel = GameObject.Find("main_menu").transform.Find("level_selection").gameObject;
        panel.SetActive(true);
        var open = Enumerable.Range(1, 10).Where(i => shown("level_" + i)).ToList();
        say("level selection (levels_unlocked " + PlayerPrefs.GetInt("levels_unlocked") + "): open levels " + (open.Count == 0 ? "none" : string.Join(",", open)));
        panel.SetActive(false);
    }

    /// <summary>
    /// Advances one frame at a time while done is false, checking before each step, so nothing
    /// advances if done already holds. After max_frames it returns silently, and the caller prints
    /// whatever state was reached.
    /// </summary>
    static void step_until(Func<bool> done, int max_frames = 1200)
    {
        for (int i = 0; i < max_frames && !done(); i++) Host.Step();
    }

    public static int Main()
    {
        scenes.register();
        PlayerPrefs.SetInt("first_tut_level", 1);
        say("a returning player (first_tut_level 1) opens the game");
        Host.LoadScene("empty_scene");
        Host.Step(3);
        say("boot: scene " + scene + ", waiting for consent; coins " + PlayerPrefs.GetInt("total_coins") + ", air strikes " + PlayerPrefs.GetInt("air_strike_count") + ", med kits " + PlayerPrefs.GetInt("medic_pack_count"));

        say("consent given");
        Object.FindObjectOfType<empty_scene_manager>().first_time_after_consent();
        // Holds the last printed loading line, so each change of percentage or label is printed
        // once.
        string last = "";
        // Runs at most 100 frames and leaves as soon as another scene is active.
        for (int i = 0; i < 100 && scene == "empty_scene"; i++)
        {
            if (shown("percentage") && text("percentage") != "" && text("percentage") + " " + text("loading_string") != last)
                say("loading screen: " + (last = text("percentage") + " " + text("loading_string")));
            Host.Step();
        }
        Host.Step();
        say("scene " + scene + ": main panel " + shown("main_panel") + ", weapon selection " + shown("Weapon_Selection"));

        show_level_selection();
        var root = GameObject.Find("main_menu").transform;

        // The panels are switched by hand so that FindObjectOfType, which skips inactive objects,
        // can reach weapon_selection.
        root.Find("main_panel").gameObject.SetActive(false);
        root.Find("Weapon_Selection").gameObject.SetActive(true);
        var ws = Object.FindObjectOfType<weapon_selection>();
        // The price labels built in scenes read i * 100 - 100, so gun 1 costs 0 and gun 2 costs
        // 100.
        Func<int, Text> price = i => ws.guns[i].transform.Find("price").GetComponent<Text>();
        // Index of the first active gun among 0 to 3; First throws if none is active.
        Func<string> gun = () => Enumerable.Range(0, 4).First(i => ws.guns[i].activeSelf).ToString();
        say("weapon selection: gun " + gun() + ", coins " + text("total_coins"));
        ws.next_weapon_btn_click();
        say("next weapon: gun " + gun() + ", price " + price(2).text);
        ws.buy_weapon(price(2));
        say("buy: not enough coins panel " + shown("not_enough_coins") + ", weapon selection " + shown("Weapon_Selection"));
        // close_pressed hides the panel and reactivates prev_panel only if one was set.
        GameObject.Find("not_enough_coins").GetComponent<store>().close_pressed();
        say("closed: back on weapon selection " + shown("Weapon_Selection") + " with the selected gun " + gun());
        ws.buy_weapon(price(1));
        say("bought gun 1 for " + price(1).text + ": weapons_unlocked_1 " + PlayerPrefs.GetInt("weapons_unlocked_1") + ", selected weapon " + game_data.Instance.get_ist_weapon_no());
        ws.upgrade_weapon(1);
        var damage = GameObject.Find("weapon_upgrade").transform.Find("damage");
        say("upgrade panel: damage level " + PlayerPrefs.GetInt("weapon_1_damage") + ", next price " + damage.Find("price").GetComponent<Text>().text);
        damage.GetComponent<inventory>().upgrade_pressed();
        say("upgrade: not enough coins panel " + shown("not_enough_coins") + ", upgrade panel " + shown("weapon_upgrade"));
        GameObject.Find("not_enough_coins").GetComponent<store>().close_pressed();
        GameObject.Find("weapon_upgrade").SetActive(false);

        say("next pressed");
        ws.next_pressed();
        // Waits up to 1200 frames for the level scene "1" to become active.
        step_until(() => scene == "1");
        Host.Step();
        say("scene " + scene + ": start panel " + shown("start_panel") + ", time scale " + Time.timeScale + ", level " + text("level_no"));
        step_until(() => shown("start_button"));
        say("start panel typed: \"" + text("level_text") + "\"");

        say("start pressed");
        Object.FindObjectOfType<game_starter>().start_the_game();
        Host.StepSeconds(0.5f);
        say("objective \"" + text("objective") + "\", status \"" + text("status") + "\", health " + text("health") + ", air strikes " + text("air_strikes") + ", soldiers " + GameObject.FindGameObjectsWithTag("enemy_soldier").Length);

        var player = GameObject.FindGameObjectWithTag("Player").transform;
        var fire = Object.FindObjectOfType<continous_clicked>();
        // Spawn points sit at z 38 for wave 1 and z 58 for wave 2, with the barrel at z 50, so z
        // below 45 picks the soldiers in front of the barrel. There are at most three passes,
        // ending early once the barrel is gone.
        for (int wave = 0; wave < 3 && GameObject.Find("barrel") != null; wave++)
        {
            var targets = GameObject.FindGameObjectsWithTag("enemy_soldier").Where(s => s.transform.position.z < 45).ToList();
            if (targets.Count == 0)
            {
                say("soldiers behind the barrel: " + GameObject.FindGameObjectsWithTag("enemy_soldier").Length + "; aiming at the barrel");
                // With no soldier in front, the barrel becomes the only target of this pass.
                targets.Add(GameObject.Find("barrel"));
            }
            foreach (var target in targets)
            {
                // MoveController.fire casts along the player's forward axis, so turning the player
                // is what aims the shot.
                player.LookAt(target.transform.position);
                fire.OnPointerDown(new PointerEventData());
                // A destroyed object compares equal to null, so this waits up to 300 frames for
                // the kill.
                step_until(() => target == null, 300);
                fire.OnPointerUp(new PointerEventData());
                say("fire held until " + target.name + " went down: killed " + text("enemies_killed"));
            }
            Host.StepSeconds(0.2f);
        }
        step_until(() => shown("level_success_panel"));
        say("level success panel " + shown("level_success_panel") + ": kills " + text("kills") + ", coins won " + text("coins") + ", stored coins " + PlayerPrefs.GetInt("total_coins") + ", levels_unlocked " + PlayerPrefs.GetInt("levels_unlocked") + ", objective status \"" + Object.FindObjectOfType<InGameGUI>().objective_status_text.text + "\"");

        say("next level pressed");
        Object.FindObjectOfType<InGameGUI>().next_button_pressed();
        step_until(() => scene == "main_menu");
        Host.Step(2);
        say("scene " + scene + ": main panel " + shown("main_panel") + ", weapon selection " + shown("Weapon_Selection") + ", next level " + GameManager.level_no + ", coins " + text("total_coins"));

        show_level_selection();
        say(Host.Errors.Count == 0 ? "done, no errors" : Host.Errors.Count + " errors logged");
        return Host.Errors.Count == 0 ? 0 : 1;
    }
}
