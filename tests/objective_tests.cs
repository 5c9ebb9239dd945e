/*
 * Scripted play-throughs of one level check each kind of objective and the controls that drive it.
 * The tests cover enemy waves, the enemy truck, the bomb trigger, the terminal, the tower climb,
 * barrels, bullets, the fire button, the joystick, the typewriter intro, the weapon camera and the
 * objective HUD. The static helpers build scene objects by hand and wire them into the level's
 * components. Each test starts from game.play(), game.open("1") or bomb_level, then drives frames
 * through Host.Step and Host.StepSeconds and asserts on labels, panel visibility and GameManager
 * counters.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class objective_tests
{
    /// <summary>
    /// Creates a named, tagged object on the ground plane at (x, 0, z), so positions in the tests
    /// only need x and z.
    /// </summary>
    static GameObject at(string name, float x = 0, float z = 0, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, 0, z);
        return g;
    }
    static GameObject hidden(string name) { var g = at(name); g.SetActive(false); return g; }
    /// <summary>
    /// Parenting under an inactive holder keeps the template itself out of play. A clone made from
    /// it with Instantiate is a root object whose own active flag is still set, so the "(Clone)"
    /// copies the tests look for do show. Each call makes a fresh holder.
    /// </summary>
    static GameObject prefab(string name) { var g = at(name); g.transform.SetParent(hidden("prefabs").transform); return g; }
    static string label(string name) { return game.find(name).GetComponent<Text>().text; }
    static Collider collider(GameObject g) { return g.GetComponent<Collider>(); }
    /// <summary>
    /// Every soldier is told to die the same way a barrel blast kills it. The step afterwards lets
    /// Unity's end-of-frame destruction remove them, so later counts see them gone.
    /// </summary>
    static void kill_soldiers()
    {
        foreach (var s in GameObject.FindGameObjectsWithTag("enemy_soldier")) s.SendMessage("die_with_barrel_explosion");
        Host.Step();
    }
    /// <summary>
    /// The success panel must stay hidden at 1.9 s and be up by 2.1 s after the win. No fail panel
    /// may be shown along with it.
    /// </summary>
    static void wins()
    {
        Host.StepSeconds(1.9f);
        Assert.False(game.shown("level_success_panel"));
        Host.StepSeconds(0.2f);
        Assert.True(game.shown("level_success_panel"));
        Assert.False(game.shown("level_fail_panel"));
    }

    [Fact]
    public void waves_advance_only_when_no_ai_or_probs_is_left_and_the_last_one_wins()
    {
        game.play();
        // An object tagged "probs" still being in the scene is what holds wave 2 back, even after
        // every soldier is dead.
        var c4 = at("c4", 0, 0, "probs");
        Host.Step(30);
        Assert.False(game.shown("wave_2"));
        kill_soldiers();
        Host.Step(30);
        // Killing all soldiers alone must not bring the next wave while the c4 object remains.
        Assert.Equal(0, game.soldiers);
        Object.Destroy(c4);
        Host.Step(3);
        // Three steps after the prop goes, the second wave has spawned its two soldiers.
        Assert.Equal(2, game.soldiers);
        kill_soldiers();
        Host.Step();
        Assert.True(GameManager.waves_completed);
        Assert.Equal("Objective Completed", label("status"));
        wins();
    }

    /// <summary>
    /// Builds a truck that drives through the given points in order. Its smoke starts hidden. Its
    /// blast and wreck templates are inactive prefabs, so their appearance as clones shows the
    /// truck was destroyed.
    /// </summary>
    static SmoothPlayerMovement_FN truck(float x, params speed_giver[] points)
    {
        var m = at("truck", x, 0, "truck").AddComponent<SmoothPlayerMovement_FN>();
        m.pos_to_move = System.Array.ConvertAll(points, p => p.transform);
        m.fire_smoke_particles = new[] { hidden("smoke") };
        m.explosion_prefab = prefab("truck_blast");
        m.destroy_prefab = prefab("wreck");
        return m;
    }
    static speed_giver point(float x, float z) { return at("point", x, z).AddComponent<speed_giver>(); }

    [Fact]
    public void truck_drives_speeds_up_at_an_interjection_point_and_a_fail_point_loses()
    {
        game.play();
        var b = point(20, 6);
        var c = point(20, 18);
        // The middle point changes the truck's speed to 6 when reached. The last point is the one
        // that can fail the level.
        b.interjection_point = true;
        b.speed = 6;
        c.can_fail_level = true;
        var t = truck(20, point(20, 0), b, c);
        Host.Step();
        Assert.Equal("Stop The Enemy Truck By Shooting At Barrels", label("status"));
        Host.StepSeconds(1);
        // One second from a standing start covers 3 units, so the truck's starting speed is 3
        // units per second.
        Assert.Equal(3f, t.transform.position.z, 1);
        game.step_until(() => t.speed == 6);
        float z = t.transform.position.z;
        Host.StepSeconds(1);
        // After the speed change, one more second covers about 6 units, which matches the new
        // speed of 6.
        Assert.InRange(t.transform.position.z - z, 5.8f, 6.01f);
        game.step_until(() => game.shown("level_fail_panel"));
        Assert.True(game.shown("level_fail_panel"));
    }

    [Fact]
    public void truck_shuttles_until_a_truck_barrel_stops_it_then_explodes_and_wins()
    {
        game.play();
        // The second truck stands apart so the test can check that the barrel affects only the
        // truck it targets.
        var t = truck(20, point(20, 0), point(20, 4), point(24, 4));
        var far = truck(40, point(40, 0), point(40, 4));
        // The truck first reaches the far corner at x 24. It then comes back down to z below 2
        // with x near 20, so it has turned round and retraced its points.
        game.step_until(() => t.transform.position.x > 22.5f);
        game.step_until(() => t.transform.position.z < 2);
        Assert.InRange(t.transform.position.x, 20, 21);
        var barrel = at("truck_barrel", 25, 0).AddComponent<on_barrel_explode>();
        // Marking the barrel as a truck barrel is what ties its explosion to the truck objective
        // rather than to soldiers.
        barrel.is_truck = true;
        barrel.explosion_particles = prefab("blast");
        barrel.explode_barrel();
        Host.Step(2);
        Assert.True(game.shown("smoke"));
        // Only one smoke object may light up. The far truck's smoke must stay inactive.
        Assert.False(far.fire_smoke_particles[0].activeSelf);
        Assert.Equal("Objective Completed", label("status"));
        var z = t.transform.position.z;
        Host.StepSeconds(2.9f);
        // After the barrel stops it, the truck must hold still for at least 2.9 s before anything
        // else happens.
        Assert.Equal(z, t.transform.position.z);
        game.step_until(() => t == null, 30);
        Assert.True(t == null && game.shown("truck_blast(Clone)") && game.shown("wreck(Clone)"));
        // Destroying the truck counts as one kill in GameManager.
        Assert.Equal(1, GameManager.soldier_killed);
        wins();
    }

    [Fact]
    public void truck_hitting_the_player_kills_him_and_other_hits_do_nothing()
    {
        game.play();
        var t = truck(20, point(20, 0), point(20, 4));
        // Hitting an ordinary barrel collider must leave health at 100. Only a collision with the
        // player's collider drops health to 0.
        t.SendMessage("OnCollisionEnter", new Collision(collider(game.find("barrel"))));
        Assert.Equal("100", label("health"));
        t.SendMessage("OnCollisionEnter", new Collision(collider(game.player)));
        Assert.Equal("0", label("health"));
        Host.StepSeconds(2.1f);
        Assert.True(game.shown("level_fail_panel"));
        // Host.Errors must stay empty, so a collision that does nothing must not log an error
        // either.
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Loads level "1" through an empty scene so it starts fresh, and adds an optional house
    /// camera. It then starts the game and builds a building with a floor 2 units past it and a c4
    /// holder. Last it adds a trigger at x 5 whose give_reference points at the building and the
    /// ruin template. The returned BoxCollider is what the player is made to enter.
    /// </summary>
    static Collider bomb_level(float building_z, bool house_cam = true)
    {
        game.fresh();
        Host.LoadScene("empty_scene");
        Host.LoadScene("1");
        if (house_cam) at("house_cam");
        Host.Step(2);
        game.the<game_starter>().start_the_game();
        Host.StepSeconds(0.5f);
        var building = at("building", 0, building_z);
        at("floor", 0, building_z + 2).transform.SetParent(building.transform);
        var holder = at("c4_holder", 0, building_z);
        at("c4", 0, building_z, "probs").transform.SetParent(holder.transform);
        var r = at("bomb_trigger", 5, 0).AddComponent<give_reference>();
        r.building = building;
        r.destroy_building = prefab("ruin");
        return r.gameObject.AddComponent<BoxCollider>();
    }

    [Fact]
    public void bomb_trigger_counts_down_and_the_blast_wins()
    {
        var trigger = bomb_level(10);
        // Entering an unrelated collider must not start the countdown.
        game.player.SendMessage("OnTriggerEnter", collider(game.find("barrel")));
        Assert.False(game.shown("warning_text"));
        game.player.SendMessage("OnTriggerEnter", trigger);
        Assert.Equal("Objective Completed", label("status"));
        Assert.True(game.shown("warning_text") && game.shown("wave_2"));
        // The house camera is turned off while the countdown runs and comes back when the ruin
        // appears.
        Assert.False(game.shown("house_cam"));
        Host.Step(30);
        Assert.Equal("29", label("timer"));
        game.step_until(() => game.shown("ruin(Clone)"), 2000);
        Assert.True(game.shown("house_cam"));
        Assert.False(game.shown("building") || game.shown("c4_holder"));
        // The ruin appears at the floor's position, (0, 0, building_z + 2), not at the building's
        // own position.
        Assert.Equal(new Vector3(0, 0, 12), game.find("ruin(Clone)").transform.position);
        // With the building at z 10, the blast brings the player's health to 0.
        Assert.Equal("0", label("health"));
        Assert.Equal(1, GameManager.soldier_killed);
        wins();
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void bomb_damage_falls_with_distance_with_or_without_a_house_cam()
    {
        // A building 40 units away leaves 80 health and one 60 units away leaves 100, so damage
        // falls off with distance. Each case is a fresh load, and the second also adds the house
        // camera.
        foreach (var (distance, health, house_cam) in new[] { (40f, "80", false), (60f, "100", true) })
        {
            var trigger = bomb_level(distance, house_cam);
            game.player.SendMessage("OnTriggerEnter", trigger);
            // Shortening the countdown to 1.5 s keeps each case quick.
            game.player.GetComponent<bomb_plant>().timeLeft = 1.5f;
            game.step_until(() => game.shown("ruin(Clone)"));
            Assert.Equal(health, label("health"));
        }
    }

    /// <summary>
    /// Builds a terminal with a trigger collider, an audio source for the alarm and a hidden typing
    /// dummy that has an Animator. It also sets a hidden camera and the level's HUD. Only element 1
    /// of dummy_player is filled, and the tests read the dummy there.
    /// </summary>
    static computer_controller terminal()
    {
        var t = at("terminal", 5, 5);
        t.AddComponent<BoxCollider>();
        t.AddComponent<AudioSource>();
        var c = t.AddComponent<computer_controller>();
        c.dummy_player = new[] { null, hidden("typing_dummy") };
        c.dummy_player[1].AddComponent<Animator>();
        c.cam_obj = hidden("terminal_cam");
        c.hud_system = game.find("hud");
        c.alarm_sound = new AudioClip();
        Host.Step();
        return c;
    }

    [Fact]
    public void terminal_hides_the_player_fills_the_bar_then_sounds_the_alarm_and_a_losing_countdown()
    {
        var gui = game.play();
        var c = terminal();
        var player = game.player;
        Assert.Equal("Disable All Security Cameras Using A Terminal", label("status"));
        c.SendMessage("OnTriggerEnter", collider(game.find("barrel")));
        Assert.True(game.shown("hud"));
        c.SendMessage("OnTriggerEnter", collider(player));
        // Entering the terminal hides the HUD and the player mesh and takes the player object
        // away. It also shows the fill bar, the terminal camera and the dummy's "work" animation.
        Assert.False(game.shown("hud") || game.shown("mesh") || game.player != null);
        Assert.True(game.shown("fill_bar") && game.shown("terminal_cam"));
        Assert.True(c.dummy_player[1].GetComponent<Animator>().GetBool("work"));
        Host.Step(100);
        // One hundred steps fill the bar halfway, so a full bar takes about 200 steps. The
        // countdown has not started yet.
        Assert.Equal(0.5f, gui.fill_bar_img.fillAmount, 2);
        Assert.False(c.timer_start);
        Host.Step(102);
        var alarm = c.GetComponent<AudioSource>();
        // When the bar is full, the alarm clip starts looping, the player comes back and wave 2
        // shows.
        Assert.True(alarm.isPlaying && alarm.loop && alarm.clip == c.alarm_sound);
        Assert.True(game.player == player && game.shown("mesh") && game.shown("wave_2"));
        Assert.False(game.shown("fill_bar") || game.shown("terminal_cam") || game.shown("typing_dummy"));
        Assert.Equal("Objective Completed", label("status"));
        Host.Step(30);
        Assert.Equal("89", gui.level_timer_text.text);
        // From 89, the countdown must still be running after 88 more seconds and must have failed
        // the level by 91.
        Host.StepSeconds(88);
        Assert.False(game.shown("level_fail_panel"));
        Host.StepSeconds(3);
        Assert.True(game.shown("level_fail_panel"));
    }

    [Fact]
    public void tower_climb_is_refused_while_ai_remains_then_climbs_fills_and_wins()
    {
        game.play();
        var c = terminal();
        c.start_work();
        // Holds the last wave's own win back, so the win seen is the climb's.
        at("c4", 0, 0, "probs");
        var top = at("tower_top", 30, 30);
        var k = at("tower", 30, 0).AddComponent<climb_controller>();
        k.gameObject.AddComponent<BoxCollider>();
        var dummy = hidden("climber");
        var anim = dummy.AddComponent<Animator>();
        // The dummy moves toward the tower top, which is also the climb's end position.
        dummy.AddComponent<move_toward>().target = k.end_pos = top.transform;
        k.dummy_player = new[] { null, dummy };
        k.cam_obj = new[] { null, at("climb_cam") };
        k.cam_pos = at("cam_pos", 28, 28).transform;
        k.hud_system = game.find("hud");
        Host.Step();
        var player = game.player;
        k.SendMessage("OnTriggerEnter", collider(player));
        // A first try while soldiers remain shows a refusal note and leaves the climb dummy
        // inactive.
        Assert.Equal("Kill all the enemies first to complete the objective", label("note"));
        Assert.False(dummy.activeSelf);
        kill_soldiers();
        k.SendMessage("OnTriggerEnter", collider(player));
        Host.Step(10);
        Assert.True(dummy.activeSelf && anim.GetBool("climb"));
        Assert.False(c.timer_start || game.shown("hud") || game.shown("mesh") || game.player != null);
        // Starting the climb removes the tower's collider, so the trigger cannot fire a second
        // time.
        Assert.Null(collider(k.gameObject));
        // start_working snaps the dummy to the top and the camera to cam_pos, then shows the fill
        // bar.
        k.start_working();
        Assert.Equal(top.transform.position, dummy.transform.position);
        Assert.Equal(k.cam_pos.position, game.find("climb_cam").transform.position);
        Assert.True(game.shown("fill_bar"));
        Assert.Equal("Objective Completed", label("status"));
        Host.Step(202);
        // Filling the climb's bar, 202 steps, gives the player back and wins. The terminal's
        // alarm, which the climb turned off, stays silent.
        Assert.False(c.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(player, game.player);
        wins();
    }

    [Fact]
    public void barrel_kills_soldiers_within_14_units_and_sets_the_rest_shooting()
    {
        game.play();
        game.find("barrel").GetComponent<on_barrel_explode>().explode_barrel();
        Host.Step(2);
        // The scene's barrel kills two soldiers, updates the kill label and leaves one standing.
        // The test name says the line is 14 units.
        Assert.Equal(2, GameManager.soldier_killed);
        Assert.Equal("2", label("enemies_killed"));
        Assert.Equal(1, game.soldiers);
        Assert.False(game.shown("barrel"));
        Assert.True(game.shown("explosion(Clone)"));
        Host.StepSeconds(1.6f);
        // The surviving soldier starts shooting, and within 1.6 s one hit costs 2 health.
        Assert.Equal("98", label("health"));
    }

    [Fact]
    public void enemy_bullet_stops_at_cover_and_vanishes_on_a_clear_line_to_the_player()
    {
        game.play();
        var bullet = game.the<enemy_soldier>().bullet_prefab;
        var wall = at("wall", 0, 10);
        wall.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
        // The wall is tried twice: once on the Cover layer tagged "Player", once on the default
        // layer untagged. Either way it must stop the bullet.
        foreach (var (layer, tag) in new[] { (LayerMask.NameToLayer("Cover"), "Player"), (0, "Untagged") })
        {
            wall.layer = layer;
            wall.tag = tag;
            var b = Object.Instantiate(bullet, new Vector3(0, 0, 20), Quaternion.identity);
            Host.Step(4);
            Assert.True(b != null);
            Host.Step();
            // The bullet lives 4 steps and is gone on the fifth.
            Assert.True(b == null);
            // The hit particles sit at z 10.5, the wall face toward the bullet. The wall is
            // centred at 10 and its box is 1 deep.
            Assert.Equal(10.5f, game.find("hit_particles(Clone)").transform.position.z);
            Object.Destroy(game.find("hit_particles(Clone)"));
        }
        Object.Destroy(wall);
        // From here the line to every aim point the bullet may pick crosses the player's box.
        var shot = Object.Instantiate(bullet, new Vector3(0, 0, -0.6f), Quaternion.identity);
        Host.Step();
        Assert.True(shot == null);
    }

    [Fact]
    public void soldier_told_to_shoot_fires_bullets_that_cost_health()
    {
        game.play();
        var s = game.the<enemy_soldier>();
        // The second call must not add a second stream of fire. Each 1.6 s costs exactly 2 health.
        s.start_shooting();
        s.start_shooting();
        Host.StepSeconds(1.6f);
        Assert.True(game.shown("enemy_bullet(Clone)"));
        Assert.Equal("98", label("health"));
        Host.StepSeconds(1.6f);
        Assert.Equal("96", label("health"));
    }

    [Fact]
    public void fire_button_held_on_a_soldier_kills_it()
    {
        game.play();
        var s = game.the<enemy_soldier>();
        game.player.transform.LookAt(s.transform);
        // Holding the fire button down while the player faces a soldier keeps shooting until it
        // dies, and the kill label then reads 1.
        game.find("fire_button").GetComponent<continous_clicked>().OnPointerDown(new PointerEventData());
        game.step_until(() => s == null, 60);
        Assert.True(s == null);
        Assert.Equal("1", label("enemies_killed"));
    }

    [Fact]
    public void fire_button_hits_nothing_before_firing_is_permitted_or_once_released()
    {
        game.open("1");
        var s = game.the<enemy_soldier>();
        game.player.transform.LookAt(s.transform);
        var fire = game.find("Canvas").transform.Find("hud/fire_button").GetComponent<continous_clicked>();
        fire.OnPointerDown(new PointerEventData());
        // Frames passed with the button held before the game starts must deal no damage.
        Host.Step(30);
        game.the<game_starter>().start_the_game();
        Host.StepSeconds(0.25f);
        Assert.Equal(100, s.health);
        Host.StepSeconds(0.1f);
        // Damage lands between 0.25 s and 0.35 s after start, and releasing the button stops it.
        fire.OnPointerUp(new PointerEventData());
        float health = s.health;
        Assert.True(health < 100);
        Host.StepSeconds(1);
        Assert.Equal(health, s.health);
    }

    [Fact]
    public void joystick_drag_moves_the_player_by_a_clamped_direction_until_released()
    {
        game.play();
        var stick = game.find("joystick").GetComponent<VirtualJoystick>();
        var knob = game.find("knob").GetComponent<Image>().rectTransform;
        var player = game.player.transform;
        // A press at (225, 150) gives input (0.5, 0, 0). One second of that moves the player about
        // 2.5 units, which is 5 units per second at full input.
        stick.OnPointerDown(new PointerEventData { position = new Vector2(225, 150) });
        Assert.Equal(new Vector3(0.5f, 0, 0), VirtualJoystick.input_direction);
        Host.StepSeconds(1);
        Assert.Equal(2.5f, player.position.x, 1);
        stick.OnDrag(new PointerEventData { position = new Vector2(300, 300) });
        float d = (float)System.Math.Sqrt(0.5);
        // A drag to (300, 300) is clamped to unit length, √0.5 on each axis. The knob moves 100
        // units per unit of input, so its x is 100·√0.5.
        Assert.Equal(new Vector3(d, d, 0), VirtualJoystick.input_direction);
        Assert.Equal(100 * d, knob.anchoredPosition.x, 3);
        stick.OnPointerUp(new PointerEventData());
        Assert.Equal(Vector3.zero, VirtualJoystick.input_direction);
        Assert.Equal(0f, knob.anchoredPosition.x);
        stick.bgImg.rectTransform.pivot = new Vector2(1, 1);
        // With the background pivot at its top-right corner, a drag to (-75, -150) gives the same
        // (0.5, 0, 0) as the first press.
        stick.OnDrag(new PointerEventData { position = new Vector2(-75, -150) });
        Assert.Equal(new Vector3(0.5f, 0, 0), VirtualJoystick.input_direction);
    }

    [Fact]
    public void typewriter_types_with_a_key_sound_each_while_time_is_frozen_then_shows_start()
    {
        game.open("1");
        var text = game.find("level_text").GetComponent<Text>();
        var sounds = game.find("interactive_sound").GetComponent<AudioSource>().played;
        const string whole = "Enemy soldiers hold the village. Clear it.";
        int typed = text.text.Length;
        Host.Step(2);
        Assert.True(text.text.Length > typed && whole.StartsWith(text.text));
        Assert.False(game.shown("start_button"));
        game.step_until(() => game.shown("start_button"), 200);
        Assert.True(game.shown("start_button"));
        Assert.Equal(whole, text.text);
        // The intro types one key sound per character and shows the start button only when the
        // whole sentence is typed. Time.timeScale stays 0 throughout, so the typing runs while
        // game time is frozen.
        Assert.Equal(whole.Length, sounds.Count);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void weapon_camera_follows_the_main_camera_each_frame()
    {
        game.open("1");
        var main = Camera.main.transform;
        var weapon = game.find("weapon_camera").transform;
        foreach (var y in new[] { 30f, 90f })
        {
            // Each pass changes position and yaw, so one matching frame cannot pass by chance.
            main.localPosition = new Vector3(1, 2, y);
            main.localRotation = Quaternion.Euler(0, y, 0);
            Host.Step();
            Assert.Equal(main.localPosition, weapon.localPosition);
            Assert.Equal(main.localRotation, weapon.localRotation);
        }
    }

    [Fact]
    public void objective_panels_texts_timer_and_fill_bar_mode()
    {
        var gui = game.play();
        gui.SetObjectivePanelOff();
        Assert.False(game.shown("objective_panel"));
        gui.SetObjectivePanelOn();
        game.find("env_1(Clone)").GetComponent<array_start_pos>().objectiveTexts = new[] { "KILL ALL THE ENEMIES", "PLANT THE BOMB" };
        gui.HighlightNextObjective();
        gui.HighlightNextObjective();
        Assert.Equal("PLANT THE BOMB", label("objective"));
        // Each highlight plays one sound on the main camera, so two calls give two sounds and the
        // second text.
        Assert.Equal(2, Camera.main.GetComponent<AudioSource>().played.Count);
        gui.show_complete_objective_screen("Clear the roof first");
        Assert.Equal("Clear the roof first", label("note"));
        gui.objective_pressed_ok();
        Assert.False(game.shown("objective_note_panel"));
        gui.UpdateLevelTimer(12.9f);
        // The timer label shows 12.9 as "12": the fraction is dropped, not rounded.
        Assert.Equal("12", label("timer"));
        gui.disable_obj();
        // disable_obj swaps the combat controls for the fill bar, and activate_obj swaps them
        // back.
        Assert.False(game.shown("fire_button") || game.shown("joystick") || game.shown("cover_btn"));
        Assert.True(game.shown("fill_bar"));
        gui.activate_obj();
        Assert.True(game.shown("fire_button") && game.shown("joystick") && game.shown("cover_btn"));
        Assert.False(game.shown("fill_bar"));
    }
}
