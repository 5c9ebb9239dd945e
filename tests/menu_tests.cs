/*
 * Drives the boot scene, the loading screen and the main menu panels through the game helper, and
 * checks the scene reached, the panels shown and the PlayerPrefs written. Each test resets through
 * game.fresh or game.open, then stores the PlayerPrefs a case needs before loading or activating
 * the scene that reads them. Panels are opened by activating children of the main_menu object.
 * Scene changes are awaited by stepping frames until SceneManager reports another active scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class menu_tests
{
    static string scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>
    /// Loads the boot scene and steps at most 200 frames until another scene becomes active. If
    /// none does, "empty_scene" is returned, which is how the first case below sees the boot
    /// waiting.
    /// </summary>
    static string boot_into()
    {
        Host.LoadScene("empty_scene");
        game.step_until(() => scene != "empty_scene", 200);
        return scene;
    }

    [Fact]
    public void boot_routes_by_consent_and_first_tut_level()
    {
        game.fresh();
        // With no consent stored, the boot stays until first_time_after_consent. Consent 2 without
        // first_tut_level goes to level 1, and consent 2 with first_tut_level 1 goes to the main
        // menu.
        Assert.Equal("empty_scene", boot_into());
        game.the<empty_scene_manager>().first_time_after_consent();
        game.step_until(() => scene != "empty_scene");
        Assert.Equal("1", scene);

        game.fresh();
        PlayerPrefs.SetInt("consent_taken_or_not", 2);
        Assert.Equal("1", boot_into());

        game.fresh();
        PlayerPrefs.SetInt("consent_taken_or_not", 2);
        PlayerPrefs.SetInt("first_tut_level", 1);
        Assert.Equal("main_menu", boot_into());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void boot_writes_defaults_without_overwriting_stored_settings()
    {
        game.fresh();
        PlayerPrefs.SetInt("total_coins", 500);
        PlayerPrefs.SetFloat("music_value", 0.1f);
        // No frame is stepped after the load, so defaults are expected to be written during
        // loading, and only for missing keys. Coins 500 and music 0.1 stay, while air strikes, med
        // kits, grenades, sound and first_tut_level get their defaults.
        Host.LoadScene("empty_scene");
        Assert.Equal(500, PlayerPrefs.GetInt("total_coins"));
        Assert.Equal(0.1f, PlayerPrefs.GetFloat("music_value"));
        Assert.Equal(3, PlayerPrefs.GetInt("air_strike_count"));
        Assert.Equal(2, PlayerPrefs.GetInt("medic_pack_count"));
        Assert.Equal(2, PlayerPrefs.GetInt("grenade_count"));
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("sound_value"));
        Assert.True(PlayerPrefs.HasKey("first_tut_level"));
    }

    [Fact]
    public void loading_screen_holds_99_percent_for_15_frames_before_the_scene_activates()
    {
        game.fresh();
        PlayerPrefs.SetInt("consent_taken_or_not", 2);
        PlayerPrefs.SetInt("first_tut_level", 1);
        Host.LoadScene("empty_scene");
        Host.Step();
        var percentage = game.find("percentage").GetComponent<Text>();
        var shown = new System.Collections.Generic.List<string>();
        int held = 0;
        // Counts the frames showing 99% and collects every other text until the scene changes,
        // within 100 frames. The scene check after each step keeps the switching frame out of both
        // counts.
        for (int i = 0; i < 100 && scene == "empty_scene"; i++)
        {
            Host.Step();
            if (scene != "empty_scene") break;
            if (percentage.text == "99%") held++;
            else shown.Add(percentage.text);
        }
        Assert.Equal("main_menu", scene);
        Assert.Equal(new[] { "0%", "33%", "66%" }, shown.Distinct());
        // 15 frames held, then the frame that allows activation; the next frame switches scenes.
        Assert.Equal(16, held);
    }

    /// <summary>
    /// Opens the main menu, activates its Weapon_Selection child directly and returns that panel's
    /// component.
    /// </summary>
    static weapon_selection weapon_panel()
    {
        game.open("main_menu");
        game.find("main_menu").transform.Find("Weapon_Selection").gameObject.SetActive(true);
        return game.the<weapon_selection>();
    }
    /// <summary>
    /// Index of the one active gun model; Single throws if none or more than one is active, so
    /// every call also checks that exactly one shows.
    /// </summary>
    static int gun(weapon_selection ws) { return Enumerable.Range(0, ws.guns.Length).Single(i => ws.guns[i].activeSelf); }
    static Text price(weapon_selection ws, int i) { return ws.guns[i].transform.Find("price").GetComponent<Text>(); }

    [Fact]
    public void weapon_selection_browses_wrapping_both_ways()
    {
        var ws = weapon_panel();
        // Browsing starts at gun 1 and cycles through 1, 2 and 3, so next from 3 and previous from
        // 1 wrap without reaching gun 0. An argument of 7 is expected to land on 1.
        Assert.Equal(1, gun(ws));
        ws.next_weapon_btn_click();
        ws.next_weapon_btn_click();
        Assert.Equal(3, gun(ws));
        ws.next_weapon_btn_click();
        Assert.Equal(1, gun(ws));
        ws.prev_weapon_btn_click();
        Assert.Equal(3, gun(ws));
        ws.next_weapon_btn_click(7);
        Assert.Equal(1, gun(ws));
        Assert.Equal("10", ws.total_coins_text.text);
    }

    [Fact]
    public void buying_a_weapon_takes_coins_or_opens_not_enough_coins()
    {
        var ws = weapon_panel();
        // Gun 2 costs more than the 10 starting coins, so buying is expected to hide the panel and
        // open not_enough_coins. Closing that store shows the panel again.
        ws.next_weapon_btn_click();
        ws.buy_weapon(price(ws, 2));
        Assert.False(ws.gameObject.activeSelf);
        Assert.True(game.shown("not_enough_coins"));
        Assert.Equal(0, PlayerPrefs.GetInt("weapons_unlocked_2"));
        game.find("not_enough_coins").GetComponent<store>().close_pressed();
        Assert.True(ws.gameObject.activeSelf);

        // With 150 coins, buying gun 2 leaves 50, so it costs 100. It unlocks the gun, stores 2 as
        // the chosen weapon and keeps gun 2 shown.
        PlayerPrefs.SetInt("total_coins", 150);
        ws.next_weapon_btn_click();
        ws.buy_weapon(price(ws, 2));
        Assert.Equal(1, PlayerPrefs.GetInt("weapons_unlocked_2"));
        Assert.Equal(2, game_data.Instance.get_ist_weapon_no());
        Assert.Equal(2, gun(ws));
        Assert.Equal("50", ws.total_coins_text.text);
    }

    [Fact]
    public void unlock_all_answers_unpaid_and_runs_the_callback_only_when_paid()
    {
        var ws = weapon_panel();
        // The purchase is expected to answer unpaid until mark_paid. Only the paid attempt stores
        // Buy_All_Characters and unlocks weapons 0 to 3.
        ws.unlock_All();
        Assert.Equal(0, PlayerPrefs.GetInt("Buy_All_Characters"));
        Assert.Equal(0, PlayerPrefs.GetInt("weapons_unlocked_3"));
        Assert.Contains("purchase unlock_all_characters not paid", Host.Log);

        game.the<Fb_custom_banner>().mark_paid();
        ws.unlock_All();
        Assert.Equal(1, PlayerPrefs.GetInt("Buy_All_Characters"));
        Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(1, PlayerPrefs.GetInt("weapons_unlocked_" + i)));
    }

    [Fact]
    public void next_hands_the_weapon_stats_on_and_loads_the_level_back_returns_to_the_menu()
    {
        var ws = weapon_panel();
        // back_pressed is expected to hide the weapon panel and show the main panel.
        ws.back_pressed();
        Assert.True(game.shown("main_panel"));
        Assert.False(game.shown("Weapon_Selection"));

        ws.gameObject.SetActive(true);
        ws.next_weapon_btn_click();
        // Gun 2's stored stats are set before next_pressed. next_pressed is expected to copy them
        // into game_data and load level 1, where player_2 spawns.
        PlayerPrefs.SetInt("weapon_2_damage", 2);
        PlayerPrefs.SetInt("weapon_2_stability", 3);
        ws.next_pressed();
        Assert.Equal(2, game_data.Instance.ist_damage);
        Assert.Equal(3, game_data.Instance.ist_stability);
        game.step_until(() => scene == "1");
        Assert.Equal("1", scene);
        Host.Step();
        Assert.Equal("player_2(Clone)", game.player.name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void upgrades_show_the_next_price_take_coins_and_end_upgraded()
    {
        var ws = weapon_panel();
        // This is the damage row for weapon 1: at stored level 1 its bar shows 0.2 and the next
        // step costs 40.
        ws.upgrade_weapon(1);
        Assert.Equal(1, GameManager.weapon_upgrade_no);
        var row = game.find("weapon_upgrade").transform.Find("damage").GetComponent<inventory>();
        Assert.Equal("40", row.upgrade_price_text.text);
        Assert.Equal(0.2f, row.bar_image.fillAmount);

        row.upgrade_pressed();
        Assert.True(game.shown("not_enough_coins"));
        Assert.False(game.shown("weapon_upgrade"));
        game.find("not_enough_coins").GetComponent<store>().close_pressed();
        Assert.True(game.shown("weapon_upgrade"));
        Assert.Equal(1, PlayerPrefs.GetInt("weapon_1_damage"));

        // With 150 coins, two upgrades cost 40 and then 80, leaving 110 and then 30. At level 3
        // the row reads UPGRADED and hides its button.
        PlayerPrefs.SetInt("total_coins", 150);
        row.upgrade_pressed();
        Assert.Equal(2, PlayerPrefs.GetInt("weapon_1_damage"));
        Assert.Equal("80", row.upgrade_price_text.text);
        Assert.Equal("110", ws.total_coins_text.text);
        row.upgrade_pressed();
        Assert.Equal(3, PlayerPrefs.GetInt("weapon_1_damage"));
        Assert.Equal("UPGRADED", row.upgrade_price_text.text);
        Assert.False(row.upgrade_btn.activeSelf);
        Assert.Equal(30, PlayerPrefs.GetInt("total_coins"));
    }

    /// <summary>
    /// Stores the unlock count and mission before activating level_selection, so the locks are
    /// computed from them. It checks that each of levels 1 to 10 shows exactly one of its unlocked
    /// and locked objects, then returns the unlocked levels; index 0 of both arrays is not read.
    /// </summary>
    static int[] open_levels(int unlocked, int mission)
    {
        game.open("main_menu");
        PlayerPrefs.SetInt("levels_unlocked", unlocked);
        main_menu_1.mission_no = mission;
        game.find("main_menu").transform.Find("level_selection").gameObject.SetActive(true);
        var locks = game.the<level_selection_locking>();
        Assert.All(Enumerable.Range(1, 10), i => Assert.NotEqual(locks.unlocked_levels[i].activeSelf, locks.locked_levels[i].activeSelf));
        return Enumerable.Range(1, 10).Where(i => locks.unlocked_levels[i].activeSelf).ToArray();
    }

    [Fact]
    public void level_locks_follow_the_unlocked_count_per_mission_of_ten_levels()
    {
        // Missions hold ten levels, so mission m is expected to open unlocked − 10·m levels, kept
        // between 0 and 10. For example, 23 unlocks give 3 in mission 2 (23 − 20), none in mission
        // 3 and all ten in mission 1.
        Assert.Equal(new[] { 1, 2, 3 }, open_levels(23, 2));
        Assert.Empty(open_levels(23, 3));
        Assert.Equal(10, open_levels(23, 1).Length);
        Assert.Equal(new[] { 1, 2, 3 }, open_levels(3, 0));
        // The newest unlocked level, 3, is expected to have its Animator's unlocked flag set,
        // while level 2 does not.
        Assert.True(game.find("level_3").GetComponent<Animator>().GetBool("unlocked"));
        Assert.False(game.find("level_2").GetComponent<Animator>().GetBool("unlocked"));
    }
}
