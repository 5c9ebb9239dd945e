// The host's part: the game's three scenes built in code, as Unity would load them from its scene
// files. Art and sounds are blank placeholders.
using UnityEngine;
using UnityEngine.UI;

public static class scenes
{
    /// <summary>
    /// Each name maps to the builder that fills that scene, and scene "1" is the level. Program
    /// calls this before its first LoadScene.
    /// </summary>
    public static void register()
    {
        Host.AddScene("empty_scene", boot);
        Host.AddScene("main_menu", main_menu);
        Host.AddScene("1", level);
    }

    /// <summary>
    /// Sets the tag before parenting and the active flag last; SetParent with false keeps the local
    /// position. Components that a caller adds to an object made inactive get no Awake or OnEnable
    /// until it is activated.
    /// </summary>
    public static GameObject make(string name, GameObject parent = null, string tag = "Untagged", bool active = true)
    {
        var g = new GameObject(name) { tag = tag };
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        return g;
    }
    static Text text(string name, GameObject parent, string value = "") { var t = make(name, parent).AddComponent<Text>(); t.text = value; return t; }
    static Image image(string name, GameObject parent) { return make(name, parent).AddComponent<Image>(); }
    /// <summary>
    /// Blank clips carry only a name.
    /// </summary>
    static AudioClip clip(string name) { return new AudioClip { name = name }; }
    /// <summary>
    /// Sets the world position with y fixed at 0 and returns the same object for chaining.
    /// </summary>
    static GameObject at(GameObject g, float x, float z) { g.transform.position = new Vector3(x, 0, z); return g; }

    /// <summary>
    /// Tagged MainCamera so the level's WeaponCamera can find it by tag; it also carries the click
    /// sound player.
    /// </summary>
    static void main_camera()
    {
        var g = make("Main Camera", null, "MainCamera");
        g.AddComponent<Camera>();
        var s = g.AddComponent<interactive_sound_player>();
        s.audio_source = g.AddComponent<AudioSource>();
        s.click_clip = clip("click");
    }

    /// <summary>
    /// Built inactive, with an empty objs array so nothing is listed there.
    /// </summary>
    static GameObject loading_panel(GameObject parent)
    {
        var panel = make("loading_panel", parent, active: false);
        var l = panel.AddComponent<loading_text>();
        l.loading_string = text("loading_string", panel);
        l.percentage_loaded = text("percentage", panel);
        l.loading_bar = image("bar", panel);
        l.loading_bar_bg = image("bar_bg", panel);
        l.objs = new GameObject[0];
        return panel;
    }

    static void boot()
    {
        main_camera();
        // Program later finds this manager by type and calls first_time_after_consent on it.
        make("empty_scene_manager").AddComponent<empty_scene_manager>().loading_panel = loading_panel(make("Canvas"));
    }

    static void main_menu()
    {
        main_camera();
        make("ads_obj", null, "ads_obj").AddComponent<Fb_custom_banner>();
        var root = make("main_menu");
        var main_panel = make("main_panel", root);
        main_panel.AddComponent<main_menu_1>();
        // A single inactive not_enough_coins panel, tagged nec, shared by the weapon selection and
        // all four upgrade rows.
        var nec = make("not_enough_coins", root, "nec", false);
        nec.AddComponent<store>();

        // Starts inactive; Program or GameManager1 switches it on in place of main_panel.
        var ws_obj = make("Weapon_Selection", root, active: false);
        var ws = ws_obj.AddComponent<weapon_selection>();
        ws.main_menu = main_panel;
        ws.not_enough_coinobj = nec;
        ws.loading_panel = loading_panel(root);
        ws.guns = new GameObject[4];
        for (int i = 0; i < ws.guns.Length; i++)
        {
            ws.guns[i] = make("gun_" + i, ws_obj, active: false);
            // Price labels read i * 100 - 100: gun 0 shows -100, gun 1 shows 0, gun 2 shows 100
            // and gun 3 shows 200.
            text("price", ws.guns[i], (i * 100 - 100).ToString());
        }
        var coins = make("total_coins", ws_obj).AddComponent<show_values>();
        // One Text serves both as the output of show_values, keyed to total_coins by default, and
        // as the weapon selection's coin text.
        coins.value_text = ws.total_coins_text = coins.gameObject.AddComponent<Text>();

        ws.upgrade_panel = make("weapon_upgrade", root, active: false);
        // Four rows; Program reaches the damage row's price by name under weapon_upgrade.
        foreach (string stat in new[] { "damage", "clipsize", "stability", "zoom" })
        {
            var row = make(stat, ws.upgrade_panel).AddComponent<inventory>();
            row.inventory_name = stat;
            row.upgrade_price_text = text("price", row.gameObject);
            row.upgrade_btn = make("upgrade_btn", row.gameObject);
            row.bar_image = image("bar", row.gameObject);
            row.not_enough_coinobj = nec;
            // Each row gets its own array holding the same four prices.
            row.upgrade_prices = new[] { 0, 0, 40, 80 };
        }

        // On Start, GameManager1 on the root swaps to weapon selection when make_weapon_selection
        // is set.
        var gm1 = root.AddComponent<GameManager1>();
        gm1.main_panel = main_panel;
        gm1.weapon_selection_panel = ws_obj;

        var levels = make("level_selection", root, active: false).AddComponent<level_selection_locking>();
        // Both arrays have levels_in_mission + 1 slots, which is 11, so levels index from 1 and
        // slot 0 stays null.
        levels.unlocked_levels = new GameObject[mission_sel_locking.levels_in_mission + 1];
        levels.locked_levels = new GameObject[mission_sel_locking.levels_in_mission + 1];
        for (int i = 1; i <= mission_sel_locking.levels_in_mission; i++)
        {
            levels.unlocked_levels[i] = make("level_" + i, levels.gameObject);
            levels.unlocked_levels[i].AddComponent<Animator>();
            levels.locked_levels[i] = make("locked_" + i, levels.gameObject);
        }
    }

    /// <summary>
    /// Tagged Player, which enemy_soldier and store_item_controller look up by tag.
    /// </summary>
    static GameObject player_prefab(GameObject prefabs, int gun)
    {
        var p = make("player_" + gun, prefabs, "Player");
        p.AddComponent<BoxCollider>();
        p.AddComponent<player_damage_controller>();
        p.AddComponent<UnrealFPS.HealthController>();
        make("firing_target", p);
        var positions = p.AddComponent<enemy_bullet_positions>();
        positions.positions = new GameObject[4];
        // Four bullet positions at x -1.5, -0.5, 0.5 and 1.5, all at z 0.5.
        for (int i = 0; i < 4; i++) positions.positions[i] = at(make("bullet_pos_" + i, p), i - 1.5f, 0.5f);
        var move = p.AddComponent<MoveController>();
        move.player_camera = make("player_camera", p).AddComponent<Camera>();
        move.crosshair = make("crosshair", p);
        var hide = p.AddComponent<HideMesh>();
        hide.meshes = new[] { make("mesh", p) };
        // Disabled so that its OnEnable does not hide the mesh; enabling it later hides the mesh.
        hide.enabled = false;
        p.AddComponent<bomb_plant>();
        return p;
    }

    /// <summary>
    /// The bullet template is made first so the soldier can hold it; enemy_soldier reads its damage
    /// when shooting.
    /// </summary>
    static GameObject soldier_prefab(GameObject prefabs)
    {
        var bullet = make("enemy_bullet", prefabs).AddComponent<enemy_bullet_mover>();
        bullet.hit_particles = make("hit_particles", prefabs);
        var s = make("soldier", prefabs, "enemy_soldier");
        // The collider lets MoveController's raycast reach enemy_soldier, which is a
        // HealthManager.
        s.AddComponent<BoxCollider>();
        make("body", s, "AI");
        var soldier = s.AddComponent<enemy_soldier>();
        soldier.bullet_prefab = bullet.gameObject;
        soldier.muzzle = at(make("muzzle", s), 0, -0.6f).transform;
        return s;
    }

    /// <summary>
    /// Tagged env, which TowardsTarget and enemy_spawner look up by tag. The waves are inactive
    /// children, listed in order in Wave_manager.wave.
    /// </summary>
    static Wave_manager env_prefab(GameObject prefabs, string name, GameObject soldier, GameObject explosion, int[] wave_sizes)
    {
        var env = make(name, prefabs, "env");
        var level = env.AddComponent<array_start_pos>();
        level.objectiveTexts = new[] { "KILL ALL THE ENEMIES" };
        level.enemy_spawners = new GameObject[0];
        level.player_start_pos = make("player_start", env).transform;
        var waves = env.AddComponent<Wave_manager>();
        waves.wave = new GameObject[wave_sizes.Length];
        for (int w = 0; w < wave_sizes.Length; w++)
        {
            var spawner = make("spawner", waves.wave[w] = make("wave_" + (w + 1), env, active: false)).AddComponent<enemy_spawner>();
            spawner.enemy_prefab = soldier;
            spawner.spawn_points = new Transform[wave_sizes[w]];
            // Point i of wave w sits at x = i * 4 - 2 and z = 20 * (w + 1) + 18. The two points in
            // wave 1 land at x -2 and 2, z 38, and wave 2 lands at z 58.
            for (int i = 0; i < wave_sizes[w]; i++) spawner.spawn_points[i] = at(make("point", spawner.gameObject), i * 4 - 2, 20 * (w + 1) + 18).transform;
        }
        // The barrel at z 50 lies between waves 1 and 2.
        var barrel = at(make("barrel", env), 0, 50).AddComponent<on_barrel_explode>();
        barrel.gameObject.AddComponent<BoxCollider>();
        barrel.explosion_particles = explosion;
        return waves;
    }

    static GameObject fly_prefab(GameObject prefabs, int gun)
    {
        // air_particles start inactive until TurnAirParticlesOn is called, and the flight target
        // sits 30 units ahead on z.
        var fly = make("player_fly_" + gun, prefabs, "player_fly").AddComponent<TowardsTarget>();
        fly.air_particles = make("air_particles", fly.gameObject, active: false);
        fly.target = at(make("flight_target", fly.gameObject), 0, 30).transform;
        return fly.gameObject;
    }

    static void level()
    {
        main_camera();
        var weapon_cam = make("weapon_camera");
        weapon_cam.AddComponent<Camera>();
        // main_camera must run first, because the weapon camera finds the main camera by tag here.
        weapon_cam.AddComponent<WeaponCamera>().mainCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        make("ads_obj", null, "ads_obj").AddComponent<Fb_custom_banner>();
        make("share").AddComponent<Share>();
        var sounds = make("interactive_sound", null, "interactive_sound").AddComponent<interactive_sound_player>();
        sounds.audio_source = sounds.gameObject.AddComponent<AudioSource>();
        sounds.keyboard_clip = clip("keyboard");
        sounds.mission_accomplished_clip = clip("mission_accomplished");
        sounds.mission_fail_clip = clip("mission_fail");
        sounds.kill_them_all_clip = clip("kill_them_all");
        sounds.barrel_shot_clip = clip("barrel_shot");
        sounds.player_hit_clip = clip("player_hit");
        var fade = make("fade_manager", null, "fade_manager").AddComponent<FadeManager>();
        fade.fadeImage = image("fade_image", fade.gameObject);
        make("fly_manager", null, "fly_manager");

        // Templates sit under an inactive root so none of them runs in the scene. A copy made with
        // Instantiate and no parent is free of that root and runs when its own active flag is set.
        var prefabs = make("prefabs", active: false);
        var explosion = make("explosion", prefabs);
        var soldier = soldier_prefab(prefabs);
        // consume_grenade in store_item_controller copies this template in front of the player and
        // calls explode_barrel on it.
        var grenade = make("grenade", prefabs).AddComponent<on_barrel_explode>();
        grenade.explosion_particles = explosion;

        // env_1 has two waves of two soldiers each, and env_2 has one wave of one soldier.
        var env_1 = env_prefab(prefabs, "env_1", soldier, explosion, new[] { 2, 2 });
        env_1.GetComponent<array_start_pos>().isFlyLevel = false;
        env_1.GetComponent<array_start_pos>().level_text = "Enemy soldiers hold the village. Clear it.";
        // The AI spawn manager sits inside wave 1, so it stays inactive until that wave is
        // enabled.
        var spawner = make("ai_spawner", env_1.wave[0]).AddComponent<UnrealFPS.AI.AISpawnManager>();
        at(spawner.gameObject, 0, 30);
        env_1.GetComponent<array_start_pos>().enemy_spawners = new[] { spawner.gameObject };
        var env_2 = env_prefab(prefabs, "env_2", soldier, explosion, new[] { 1 });
        env_2.GetComponent<array_start_pos>().level_text = "Fly in and clear the valley.";
        env_2.GetComponent<array_start_pos>().player_fly_start_pos = make("fly_start", env_2.gameObject).transform;

        var canvas = make("Canvas");
        // Tagged ingamegui, which MoveController, enemy_soldier and store_item_controller look up
        // by tag.
        var gui_obj = make("ingamegui", canvas, "ingamegui");
        var gui = gui_obj.AddComponent<InGameGUI>();
        gui_obj.AddComponent<GameManager>();
        var hud = make("hud", canvas);
        var fire = make("fire_button", hud);
        fire.AddComponent<Image>();
        fire.AddComponent<continous_clicked>();
        var cover = make("cover_btn", hud);
        cover.AddComponent<Animation>();
        var joystick = make("joystick", hud);
        var joystick_bg = joystick.AddComponent<Image>().rectTransform;
        joystick_bg.sizeDelta = new Vector2(300, 300);
        // A 300 by 300 background with its pivot at the lower left corner.
        joystick_bg.pivot = Vector2.zero;
        image("knob", joystick);
        joystick.AddComponent<VirtualJoystick>();
        gui.objs_to_disable = new[] { joystick, fire, cover };
        gui.joystick = gui.joystick_bg = joystick;
        gui.zoom_btn = make("zoom_btn", hud);
        gui.health_value_count = text("health", hud);
        gui.armour_value_count = text("armour", hud);
        gui.armour_label = make("armour_label", hud, active: false);
        gui.enemies_killed_count = text("enemies_killed", hud);
        gui.air_strike_count = text("air_strikes", hud);
        gui.medi_kit_count = text("med_kits", hud);
        gui.grenade_count = text("grenades", hud);
        gui.health_img = image("health_bar", hud);
        gui.level_timer_text = text("timer", hud);
        gui.fill_bar_img = image("fill_bar", canvas);
        gui.fill_bar_img.gameObject.SetActive(false);
        gui.warning_text = make("warning_text", canvas, active: false);
        gui.objective_panel = make("objective_panel", canvas);
        gui.objective_text = text("objective", gui.objective_panel);
        gui.objective_status_text = text("status", gui.objective_panel);
        gui.objective_note_panel = make("objective_note_panel", canvas, active: false);
        gui.objective_note_text = text("note", gui.objective_note_panel);
        // Set by reflection, so each name must match a public InGameGUI field exactly. A wrong
        // name makes GetField return null and SetValue throw.
        foreach (string panel in new[] { "native_banner", "adv_obj", "swap_panel", "pause_panel", "level_success_panel", "level_fail_panel", "rate_us_panel", "rate_us_check", "share_us_panel", "share_added_coins", "doubled_panel", "relaod_text" })
            typeof(InGameGUI).GetField(panel).SetValue(gui, make(panel, canvas, active: false));
        // Must come after the loop, because the loop is what sets level_success_panel and
        // doubled_panel.
        gui.game_end_total_coins = text("coins", gui.level_success_panel);
        gui.game_end_enimies_killed_count = text("kills", gui.level_success_panel);
        gui.double_coins_text = text("doubled_coins", gui.doubled_panel);
        gui.store_panel = make("store_panel", canvas, active: false);
        gui.store_panel.AddComponent<store>();
        gui.loading_obj = loading_panel(canvas);

        make("store_item_controller", null, "store_item_controller").AddComponent<store_item_controller>().explosive_prefab = grenade.gameObject;

        var starter = make("game_starter").AddComponent<game_starter>();
        // These arrays index from 1 with slot 0 left null. There is one player and one flying
        // player per gun number 1 to 3, and there are environments 1 and 2.
        starter.players = new[] { null, player_prefab(prefabs, 1), player_prefab(prefabs, 2), player_prefab(prefabs, 3) };
        starter.players_fly = new[] { null, fly_prefab(prefabs, 1), fly_prefab(prefabs, 2), fly_prefab(prefabs, 3) };
        starter.prefabs_enemy_objs = new[] { null, soldier };
        starter.env_array = new[] { null, env_1.gameObject, env_2.gameObject };
        starter.env_array_pos = new[] { null, make("env_pos_1").transform, make("env_pos_2").transform };
        // The HUD as a whole goes to game_starter, while InGameGUI gets the joystick, fire and
        // cover objects inside it.
        starter.Objs_To_Disable = new[] { hud };
        starter.start_objs = new GameObject[0];
        starter.adv_panel = make("adv_panel", canvas);
        starter.start_panel = make("start_panel", canvas);
        starter.level_show_text = text("level_no", starter.start_panel);
        starter.level_text = text("level_text", starter.start_panel);
        // The typewriter sits on level_text and holds start_button; Program waits for that button
        // before reading the text.
        var typing = starter.level_text.gameObject.AddComponent<TypeWritter>();
        typing.startButton = make("start_button", starter.start_panel);
    }
}
