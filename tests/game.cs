using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the player anew and loads the example's scenes, as each test needs.</summary>
static class game
{
    public static void fresh()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Random.InitState(7);
        scenes.register();
        GameManager.level_no = 0;
        GameManager1.make_weapon_selection = false;
        game_data.is_game_end = false;
        read_date.dev_release = read_date_starter.dev_release = false;
        main_menu_1.ignore_country = false;
        main_menu_1.mission_no = 0;
        InGameGUI.ads_counter = 0;
        VirtualJoystick.input_direction = Vector3.zero;
    }

    /// <summary>Boots (the stored defaults), then opens the scene as loading it would.</summary>
    public static void open(string scene, int level = 0)
    {
        fresh();
        GameManager.level_no = level;
        Host.LoadScene("empty_scene");
        Host.LoadScene(scene);
        Host.Step(2);
    }

    /// <summary>Level 1 built behind its start panel, then started; firing is allowed 0.3 s later.</summary>
    public static InGameGUI play()
    {
        open("1");
        the<game_starter>().start_the_game();
        Host.StepSeconds(0.5f);
        return the<InGameGUI>();
    }

    public static T the<T>() where T : Object { return Object.FindObjectOfType<T>(); }
    public static GameObject find(string name) { return GameObject.Find(name); }
    public static bool shown(string name) { return GameObject.Find(name) != null; }
    public static GameObject player { get { return GameObject.FindGameObjectWithTag("Player"); } }
    public static int soldiers { get { return GameObject.FindGameObjectsWithTag("enemy_soldier").Length; } }

    public static void step_until(System.Func<bool> done, int max_frames = 1200)
    {
        for (int i = 0; i < max_frames && !done(); i++) Host.Step();
    }
}
