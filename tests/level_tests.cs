/*
 * Plays level scene "1" through the game helper and checks what the level, its HUD and the stored
 * PlayerPrefs show after wins, losses, pauses, items and scene changes. Each test starts from
 * game.fresh or game.open, which reset Host, PlayerPrefs and the static game fields, so the static
 * counters a test sets last only until the next reset. Time passes only through Host.Step and
 * Host.StepSeconds. A test therefore sees a delayed effect, such as the end panel shown two
 * seconds after a game end, only after stepping that far.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class level_tests
{
    /// <summary>
    /// Clips played by the scene object named interactive_sound; tests read its played list to see
    /// which sounds a call produced.
    /// </summary>
    static AudioSource sounds { get { return game.find("interactive_sound").GetComponent<AudioSource>(); } }
    /// <summary>
    /// Looked up again on each read, because a scene load replaces the GameManager.
    /// </summary>
    static GameManager manager { get { return game.the<GameManager>(); } }

    [Fact]
    public void level_builds_behind_the_start_panel_and_starts()
    {
        game.open("1");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(game.shown("start_panel"));
        Assert.False(game.shown("hud"));
        Assert.False(game.shown("objective_panel"));
        Assert.Null(GameObject.FindGameObjectWithTag("fly_manager"));

        game.the<game_starter>().start_the_game();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(game.shown("start_panel"));
        Assert.True(game.shown("hud"));
        Assert.Equal("Equip Gun and Kill Enemies", game.the<InGameGUI>().objective_status_text.text);
        Assert.Equal("KILL ALL THE ENEMIES", game.the<InGameGUI>().objective_text.text);
        Assert.False(game.the<InGameGUI>().can_fire);
        // Firing opens 0.3 s after the start, so 0.35 s is just past it. Three enemy soldiers are
        // expected in level 1 at that point.
        Host.StepSeconds(0.35f);
        Assert.True(game.the<InGameGUI>().can_fire);
        Assert.Equal(3, game.soldiers);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void level_0_counts_as_1_and_a_level_past_the_list_wraps_to_1()
    {
        // Level 0 and level 3 are both expected to become 1: 0 is read as the first level, and 3
        // lies past the levels built, so it wraps back to env_1.
        game.open("1", 0);
        Assert.Equal(1, GameManager.level_no);
        Assert.Equal("1", game.the<game_starter>().level_show_text.text);
        game.open("1", 3);
        Assert.Equal(1, GameManager.level_no);
        Assert.NotNull(game.find("env_1(Clone)"));
        // A stored weapon 0 counts as 1 too.
        game_data.Instance.set_ist_weapon_no(0);
        // Reloading without the empty scene keeps PlayerPrefs, so the stored weapon 0 is read and
        // should spawn player_1 and be stored back as 1.
        Host.LoadScene("1");
        Host.Step(2);
        Assert.Equal("player_1(Clone)", game.player.name);
        Assert.Equal(1, game_data.Instance.get_ist_weapon_no());
    }

    [Fact]
    public void fly_level_places_the_flying_unit_and_fades_in_when_started()
    {
        // Level 2 is the flying level: its TowardsTarget unit is expected at fly_start before the
        // start and only moves away after it.
        game.open("1", 2);
        var fly = game.the<TowardsTarget>();
        Assert.NotNull(game.find("env_2(Clone)"));
        Assert.True(game.shown("fly_manager"));
        Assert.Equal(game.find("fly_start").transform.position, fly.transform.position);

        game.the<game_starter>().start_the_game();
        var fade = game.the<FadeManager>().fadeImage;
        Assert.True(fly.flag);
        Assert.True(fly.air_particles.activeSelf);
        Assert.Equal(1f, fade.color.a);
        // One second in, the fade is part way and the unit has moved; after one more second the
        // image is fully clear, so the fade-in ends between one and two seconds.
        Host.StepSeconds(1f);
        Assert.InRange(fade.color.a, 0.01f, 0.99f);
        Assert.NotEqual(game.find("fly_start").transform.position, fly.transform.position);
        Host.StepSeconds(1f);
        Assert.Equal(0f, fade.color.a);
    }

    /// <summary>
    /// Plays level 1 and sets the static kill counters directly instead of killing enemies. It then
    /// steps 2.1 s because the end result is shown two seconds after player_won.
    /// </summary>
    static InGameGUI win(int soldiers, int humvees, int helis)
    {
        var gui = game.play();
        GameManager.soldier_killed = soldiers;
        GameManager.humvee_destroyed = humvees;
        GameManager.heli_destroyed = helis;
        manager.player_won();
        Host.StepSeconds(2.1f);
        return gui;
    }

    [Fact]
    public void winning_pays_soldiers_3_to_5_humvees_5_helis_10_doubled_and_unlocks_a_level()
    {
        var gui = win(4, 2, 1);
        Assert.True(game.shown("level_success_panel"));
        // Four soldiers at 3, 4 or 5 coins each give 12, 16 or 20. Adding 2 humvees × 5 = 10 and 1
        // heli × 10 = 10 gives 32, 36 or 40, which doubles to 64, 72 or 80. The stored total adds
        // the 10 coins that the boot defaults hold.
        Assert.Contains(int.Parse(gui.game_end_total_coins.text), new[] { 64, 72, 80 });
        Assert.Equal(10 + int.Parse(gui.game_end_total_coins.text), PlayerPrefs.GetInt("total_coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("levels_unlocked"));
        Assert.Equal("4", gui.game_end_enimies_killed_count.text);
        Assert.Contains(sounds.played, c => c.name == "mission_accomplished");
        Assert.False(read_date.dev_release);
    }

    [Fact]
    public void replaying_an_earlier_level_pays_once_and_unlocks_nothing()
    {
        // No empty scene is loaded, so no boot defaults are written. With 5 levels already
        // unlocked, winning level 1 is expected to pay 2 helis × 10 = 20, not doubled, and to
        // unlock nothing more.
        game.fresh();
        PlayerPrefs.SetInt("levels_unlocked", 5);
        Host.LoadScene("1");
        Host.Step();
        game.the<game_starter>().start_the_game();
        GameManager.heli_destroyed = 2;
        manager.player_won();
        Host.StepSeconds(2.1f);
        Assert.Equal("20", game.the<InGameGUI>().game_end_total_coins.text);
        Assert.Equal(5, PlayerPrefs.GetInt("levels_unlocked"));
    }

    /// <summary>
    /// Loads level 1 from empty prefs except levels_unlocked and sets level_no after the load. It
    /// then ends the game as a win directly through game_is_ended, with no delay stepped.
    /// </summary>
    static void win_level(int level, int unlocked)
    {
        game.fresh();
        PlayerPrefs.SetInt("levels_unlocked", unlocked);
        Host.LoadScene("1");
        GameManager.level_no = level;
        Host.Step();
        game.the<InGameGUI>().game_is_ended(true);
    }

    [Fact]
    public void the_tenth_unlock_adds_3_air_strikes_and_more_than_3_unlocks_release_the_banner()
    {
        // Winning level 9 with 9 unlocked makes 10, which is expected to add 3 air strikes to 0.
        // Going from 2 to 3 unlocks adds none and keeps the banner off, while 3 to 4 unlocks, more
        // than 3, sets dev_release and stores dev_rel 1.
        win_level(9, 9);
        Assert.Equal(10, PlayerPrefs.GetInt("levels_unlocked"));
        Assert.Equal(3, PlayerPrefs.GetInt("air_strike_count"));
        win_level(2, 2);
        Assert.Equal(0, PlayerPrefs.GetInt("air_strike_count"));
        Assert.False(read_date.dev_release);
        win_level(3, 3);
        Assert.True(read_date.dev_release);
        Assert.Equal(1, PlayerPrefs.GetInt("dev_rel"));
    }

    [Fact]
    public void a_loss_stores_no_coins_and_shows_the_fail_panel_with_time_stopped()
    {
        // Five kills are set but the game is lost, so total_coins is expected to stay at the boot
        // default of 10.
        var gui = game.play();
        GameManager.soldier_killed = 5;
        manager.player_dead();
        Host.StepSeconds(2.1f);
        Assert.True(game.shown("level_fail_panel"));
        Assert.False(game.shown("level_success_panel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(10, PlayerPrefs.GetInt("total_coins"));
        Assert.True(game_data.is_game_end);
        Assert.Contains(sounds.played, c => c.name == "mission_fail");
    }

    [Fact]
    public void only_the_first_game_end_plays_a_sound_and_the_result_is_read_two_seconds_later()
    {
        game.play();
        manager.player_won();
        Host.StepSeconds(1f);
        // These come one second after player_won, inside its two-second delay. No second mission
        // sound plays, and the panel shown at 2.1 s is the fail panel, so the outcome read then is
        // the last one set.
        manager.player_dead();
        manager.call_game_end();
        Assert.Single(sounds.played, c => c.name.StartsWith("mission"));
        Assert.False(game.shown("level_fail_panel"));
        Host.StepSeconds(1.1f);
        Assert.True(game.shown("level_fail_panel"));
        Assert.Equal(10, PlayerPrefs.GetInt("total_coins"));
        // A win called after the game has ended is expected to show no success panel.
        game.the<InGameGUI>().game_is_ended(true);
        Assert.False(game.shown("level_success_panel"));
    }

    [Fact]
    public void pause_stops_time_and_hides_the_controls_resume_brings_them_back()
    {
        var gui = game.play();
        gui.paused_btn_pressed();
        Assert.Equal(0f, Time.timeScale);
        // Mode is expected to be 1 while paused and 0 while playing.
        Assert.Equal(1, gui.Mode);
        Assert.True(game.shown("pause_panel"));
        Assert.False(game.shown("fire_button"));
        Assert.False(game.shown("crosshair"));
        Assert.False(game.shown("objective_panel"));
        gui.resume_pressed();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, gui.Mode);
        Assert.False(game.shown("pause_panel"));
        Assert.True(game.shown("fire_button"));
        Assert.True(game.shown("crosshair"));
        Assert.True(game.shown("objective_panel"));
    }

    /// <summary>
    /// Runs a button handler, then steps until the level's InGameGUI is gone, meaning the old scene
    /// was unloaded, up to step_until's 1200-frame cap. Two more frames let the new scene start
    /// before the active scene's name is returned.
    /// </summary>
    static string after(System.Action press)
    {
        press();
        game.step_until(() => game.the<InGameGUI>() == null);
        Host.Step(2);
        return SceneManager.GetActiveScene().name;
    }

    [Fact]
    public void restart_reloads_the_level_home_and_next_go_to_the_menu()
    {
        var gui = game.play();
        gui.paused_btn_pressed();
        // Restart reloads level 1, which comes up behind its start panel again, hence time scale
        // 0.
        Assert.Equal("1", after(gui.restart_btn_pressed));
        Assert.NotNull(game.the<InGameGUI>());
        Assert.Equal(0f, Time.timeScale);

        gui = game.play();
        Assert.Equal("main_menu", after(gui.home_btn_pressed));
        Assert.True(game.shown("main_panel"));

        gui = game.play();
        // From level 1, next goes to the menu with level_no 2 and opens the weapon selection
        // instead of the main panel.
        Assert.Equal("main_menu", after(gui.next_button_pressed));
        Assert.Equal(2, GameManager.level_no);
        Assert.False(game.shown("main_panel"));
        Assert.True(game.shown("Weapon_Selection"));

        gui = game.play();
        // With is_tut_level set on the env object, next is expected to go to the main panel
        // instead of the weapon selection.
        GameObject.FindGameObjectWithTag("env").GetComponent<array_start_pos>().is_tut_level = true;
        after(gui.next_button_pressed);
        Assert.True(game.shown("main_panel"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void air_strike_uses_one_and_kills_every_soldier()
    {
        // Boot defaults hold 3 air strikes, so one press leaves 2. All three level-1 soldiers are
        // expected dead after one frame and counted as kills.
        var gui = game.play();
        gui.air_strike_pressed();
        Host.Step();
        Assert.Equal(0, game.soldiers);
        Assert.Equal(3, GameManager.soldier_killed);
        Assert.Equal(2, PlayerPrefs.GetInt("air_strike_count"));
        Assert.Equal("2", gui.air_strike_count.text);
        Assert.Equal("3", gui.enemies_killed_count.text);
    }

    [Fact]
    public void grenade_uses_one_and_sets_off_an_explosive_ahead_of_the_player()
    {
        var gui = game.play();
        // The player is moved before the throw. The default 2 grenades drop to 1 and an explosion
        // appears at once; two frames later no soldier and no grenade object remain.
        game.player.transform.position = new Vector3(0, 0, 30);
        gui.grenade_pressed();
        Assert.Equal(1, PlayerPrefs.GetInt("grenade_count"));
        Assert.NotNull(game.find("explosion(Clone)"));
        Host.Step(2);
        Assert.Equal(0, game.soldiers);
        Assert.Null(game.find("grenade(Clone)"));
    }

    [Fact]
    public void med_kit_heals_to_full_and_an_item_at_zero_opens_the_store_instead()
    {
        var gui = game.play();
        var damage = game.player.GetComponent<player_damage_controller>();
        // 40 damage from 100 leaves 60; the med kit restores 100 and uses one of the two default
        // kits.
        damage.make_damage(40);
        Assert.Equal("60", gui.health_value_count.text);
        gui.medi_kit_pressed();
        Assert.Equal("100", gui.health_value_count.text);
        Assert.Equal("1", gui.medi_kit_count.text);

        // With every item count at 0, each item button is expected to open the store and hide the
        // fire button instead of acting. So no soldier dies and no count goes below 0.
        foreach (string item in new[] { "air_strike_count", "medic_pack_count", "grenade_count" }) PlayerPrefs.SetInt(item, 0);
        gui.air_strike_pressed();
        gui.medi_kit_pressed();
        gui.grenade_pressed();
        Assert.True(game.shown("store_panel"));
        Assert.False(game.shown("fire_button"));
        Assert.Equal(3, game.soldiers);
        Assert.Equal(0, PlayerPrefs.GetInt("grenade_count"));
        game.find("store_panel").GetComponent<store>().close_pressed();
        Assert.False(game.shown("store_panel"));

        // Closing the store opened by the buy button is expected to show the level fail panel, not
        // the HUD.
        gui.buy_button_pressed();
        game.find("store_panel").GetComponent<store>().close_pressed();
        Assert.True(game.shown("level_fail_panel"));
    }

    [Fact]
    public void damage_turns_negative_into_armour_clamps_health_and_kills_at_100()
    {
        var gui = game.play();
        var damage = game.player.GetComponent<player_damage_controller>();
        // Negative damage is expected to become armour: −20 leaves health at 100 with a full bar
        // and shows 20 armour.
        damage.make_damage(-20);
        Assert.Equal("100", gui.health_value_count.text);
        Assert.True(game.shown("armour_label"));
        Assert.Equal("20", gui.armour_value_count.text);
        Assert.Equal(1f, gui.health_img.fillAmount);

        // TakeDamage is expected to reach the UnrealFPS HealthController, where 100 − 30 = 70, and
        // leave the armour as it is, so Health still reads −20.
        damage.TakeDamage(30);
        Assert.Equal(70, game.player.GetComponent<UnrealFPS.HealthController>().health);
        Assert.Equal(-20, damage.Health);

        // 70 damage is expected to use the 20 armour first and take 50 from health, giving 50 and
        // a half bar. A further 99.5 would give −49.5, which shows clamped to 0.
        damage.make_damage(70);
        Assert.Equal("50", gui.health_value_count.text);
        Assert.False(game.shown("armour_label"));
        Assert.Equal(0.5f, gui.health_img.fillAmount);
        damage.make_damage(99.5f);
        Assert.Equal("0", gui.health_value_count.text);
        Assert.False(damage.IsAlive);
        // Once the player is dead, a further hit is expected to play no player_hit sound.
        int hits = sounds.played.Count(c => c.name == "player_hit");
        damage.make_damage(10);
        Assert.Equal(hits, sounds.played.Count(c => c.name == "player_hit"));
        Host.StepSeconds(2.1f);
        Assert.True(game.shown("level_fail_panel"));
    }

    [Fact]
    public void rewards_double_coins_share_pays_100_and_purchases_answer_unpaid()
    {
        var gui = win(0, 2, 0);
        Assert.Equal("20", gui.game_end_total_coins.text);
        // Two humvees × 5, doubled, give 20, stored on top of the boot's 10 as 30. The reward
        // video adds the 20 again, for 50 stored and 40 shown as the doubled amount.
        gui.reward_video_add_coins();
        Assert.Equal(50, PlayerPrefs.GetInt("total_coins"));
        Assert.Equal("40", gui.double_coins_text.text);
        Assert.True(game.shown("doubled_panel"));

        // Sharing adds 100 to both the stored and the shown totals: 150 stored, 140 shown.
        gui.share_game();
        Assert.Equal(1, game.the<Share>().shares_asked);
        Assert.Equal(150, PlayerPrefs.GetInt("total_coins"));
        Assert.Equal("140", gui.game_end_total_coins.text);
        Assert.True(game.shown("share_added_coins"));

        // The purchase is expected to answer unpaid, so remove_ads is never stored and the unpaid
        // purchase is logged.
        gui.remove_ads();
        Assert.False(PlayerPrefs.HasKey("remove_ads"));
        Assert.Contains("purchase remove_ads not paid", Host.Log);
    }

    [Fact]
    public void rate_prompt_shows_on_even_levels_until_rated_and_links_open()
    {
        var gui = game.play();
        // Level 1 is odd, so no rate prompt shows.
        gui.check_is_heyzap_avail();
        Assert.False(game.shown("rate_us_panel"));
        int iterator = InGameGUI.rate_us_iterator;
        // On level 2 the prompt shows without moving rate_us_iterator. After rate_us_pressed it
        // stays hidden and the iterator has gone up by one.
        GameManager.level_no = 2;
        gui.check_is_heyzap_avail();
        Assert.True(game.shown("rate_us_panel"));
        Assert.Equal(iterator, InGameGUI.rate_us_iterator);
        gui.rate_us_pressed();
        gui.check_is_heyzap_avail();
        Assert.False(game.shown("rate_us_panel"));
        Assert.Equal(iterator + 1, InGameGUI.rate_us_iterator);

        gui.oprn_rate_check();
        Assert.False(game.shown("rate_us_check"));

        gui.open_more_games();
        gui.open_privacy_link();
        // Host.Log keeps every Application.OpenURL call of the test, so the rate link may come
        // from any earlier call above.
        Assert.Contains("Application.OpenURL " + links.rate_us_link, Host.Log);
        Assert.Contains("Application.OpenURL " + links.more_games_link1, Host.Log);
        Assert.Contains("Application.OpenURL " + links.privacy_link, Host.Log);
    }
}
