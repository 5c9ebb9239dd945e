/*
 * Drives a truck along the pos_to_move waypoints, with stop_for_seconds as the pause flag that
 * every method reads or sets. Start posts the objective and calls assign_pos, which picks the next
 * waypoint and unpauses. Update then steps toward that waypoint and, on arrival, reads the
 * waypoint's speed_giver to change speed or lose the level; otherwise it pauses and lets
 * wait_and_assign pick the next waypoint a frame later. stop_truck halts the truck, lights the
 * smoke and completes the objective, and explode, run three seconds later, spawns effects, reports
 * success and destroys the truck.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SmoothPlayerMovement_FN : MonoBehaviour
{
	public GameObject destroy_prefab;
	public GameObject explosion_prefab;
	public GameObject[] fire_smoke_particles;
    public Transform[] pos_to_move;
    private Transform target_transform;
	private int counter = 0;
	private int target_index = 0;
	public float speed = 3;
    /// <summary>
    /// Starts paused so that Update does nothing until assign_pos has set target_transform.
    /// </summary>
    bool stop_for_seconds = true;
	
	void Start()
    {
	    GameObject.FindGameObjectWithTag("ingamegui").SendMessage("ShowObjectiveStatus","Stop The Enemy Truck By Shooting At Barrels");
		assign_pos ();
    }
	
    void Update()
    {
		if(stop_for_seconds == false)
		{
			float step = speed * Time.deltaTime;
			transform.position = Vector3.MoveTowards(transform.position,target_transform.position,step); 
			 
			 counter += 1;
	          // Arrival is checked only every fifth frame. MoveTowards never overshoots, so a
	          // skipped check just leaves the truck sitting on the waypoint until the next one.
	          if(counter >= 5)
				  {
					  counter = 0;
				    float distance = Vector3.Distance(transform.position, target_transform.position);
					if(distance <= 1)
					{ 
                    if (target_transform.GetComponent<speed_giver>().interjection_point == true)
                    {
                        speed = target_transform.GetComponent<speed_giver>().speed;
                    }

						if(target_transform.GetComponent<speed_giver>().can_fail_level == true)
						{
						    GameObject.FindGameObjectWithTag("ingamegui").SendMessage("game_lost_called");
						    // The truck stays paused and no coroutine is started, so it stops at
						    // this waypoint for good.
						    stop_for_seconds = true;
						    return;
						}

						 StartCoroutine("wait_and_assign");
                         // Pausing here keeps later frames from detecting the same arrival again
                         // and starting a second coroutine while this one waits.
                         stop_for_seconds = true;
					}
				}
            }
			
	}
	
	IEnumerator wait_and_assign(){
		
		// Waits one frame before choosing the next waypoint.
		yield return null;

		assign_pos ();
	}
	
	public void assign_pos()
	{
		// target_index starts at 0 and is raised before use, so the first target is pos_to_move[1].
		target_index += 1;
		
			 // Past the end, the array is reversed and target_index restarts at 0. For [A,B,C] ending
			 // at C it becomes [C,B,A], so the truck reaches C immediately and then heads back to B.
			 if(target_index >= pos_to_move.Length)
		        {
				    target_index = 0; 
					
		            int half_length = pos_to_move.Length / 2;
			
			        for (int j = 0; j < half_length; j++)
                    {
                          Transform temp = pos_to_move[j];
                          pos_to_move[j] = pos_to_move[pos_to_move.Length - j - 1];
                          pos_to_move[pos_to_move.Length - j - 1] = temp;
                    }
				}
			 
		target_transform = pos_to_move[target_index];
        stop_for_seconds = false;
	}
	
	void OnDestroy()
		{
		  // Stopping by name works because the coroutine was started with its string name.
		  StopCoroutine("wait_and_assign");
		}

    public void give_next_pos()
    {
        assign_pos();
    }

    public void stop_truck()
    {
        stop_for_seconds = true;
        StopCoroutine("wait_and_assign");

        foreach(GameObject g in fire_smoke_particles)
		{
			g.SetActive(true);
		}
		GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>().HighlightNextObjective ();
				GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>().Objective_Completed ();
        // The delay lets the smoke play for three seconds before explode removes the truck.
        Invoke("explode",3.0f);
    }

	void OnCollisionEnter(Collision other)
	{
		if(other.collider.gameObject.tag == "Player")
		{
			other.gameObject.GetComponent<player_damage_controller>().make_damage(100);
		}
	}

    void explode()
    {
		GameManager.soldier_killed++;
        //play sound
        if (GameObject.FindGameObjectWithTag("interactive_sound") != null)
        {
            GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("barrel_shot_sound");
        }

        Instantiate(explosion_prefab, transform.position, Quaternion.identity);
        Instantiate(destroy_prefab, transform.position, Quaternion.identity);

        GameObject.FindGameObjectWithTag("ingamegui").SendMessage("Mission_Success");
        Destroy(this.gameObject);
    }

}
