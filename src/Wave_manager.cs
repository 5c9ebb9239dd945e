/*
 * Spawns towers at tower_pos and activates the wave objects one by one, declaring mission success
 * after the last. Start places the towers and enables the first wave. Once can_gen_enemies is set,
 * Update waits until no objects tagged "AI" or "probs" remain, then enables the next wave and
 * clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Wave_manager : MonoBehaviour
{
	public int total_length = 0;
	public GameObject[] wave = new GameObject[0];
	private GameObject player;
	public GameObject[] level_fail_gizmo = new GameObject[0];
	public GameObject[] tower = new GameObject[0];
	public Transform[] tower_pos = new Transform[3];
	private int gizmo_counter = 0;
	private int wave_count = 0;
    [HideInInspector]public bool can_gen_enemies = false;
	
	bool have_wave = true;
	
	void Start () 
	{
		can_gen_enemies = false;
		
		//spawn towers
	    int x = Random.Range(0,tower_pos.Length);
		
		// Towers go to consecutive positions from a random start, wrapping to 0. With three
		// positions and x = 2, the first tower uses position 2 and the next one position 0.
		foreach(GameObject g in tower)
		{
			// Null entries are skipped without advancing x. With no positions the range test
			// fails, so nothing spawns.
			if(g && (x >= 0) && (x < tower_pos.Length))
			{
				Instantiate(g, tower_pos[x].position,tower_pos[x].rotation);
				x += 1;
			}
			
			if(x >= tower_pos.Length)
			{
				x = 0;
			}
		}
		//get player
		player = GameObject.FindGameObjectWithTag("Player");
		enable_next_wave();
    }
	
	void Update()
	{
		if(can_gen_enemies == true)
		{
          GameObject[] enemies = GameObject.FindGameObjectsWithTag("AI");
          GameObject[] props = GameObject.FindGameObjectsWithTag("probs");
		
		  if( (enemies.Length <= 0) && (props.Length <= 0))
		  {
			enable_next_wave();
			can_gen_enemies = false;
		  }
		}
	}
	
	public void enable_next_wave()
	{
		total_length = wave.Length;
		if( (wave.Length == 0) || (total_length <= wave_count))
		{
			// The objective GUI is updated only when the first objective text matches this string;
			// success is sent either way.
			if(gameObject.GetComponent<array_start_pos>().objectiveTexts[0] == "KILL ALL THE ENEMIES")
			{
				GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>().HighlightNextObjective ();
				GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>().Objective_Completed ();
			}
			GameObject.FindGameObjectWithTag("ingamegui").SendMessage("Mission_Success");
			GameManager.waves_completed = true;
            return;
		}
		// A null entry activates nothing and does not advance wave_count.
		if(wave[wave_count] != null)
		{
			if(have_wave)
			{
	                 wave[wave_count].SetActive(true);
			  wave_count += 1;
			      have_wave = false;
		
		gizmo_counter+=1;
		have_wave = true;
		
         }
		}
	}

	public void show_enemy()
	{
		
			  wave[wave_count].SetActive(true);
			  wave_count += 1;
			  have_wave = true;
	}
}
