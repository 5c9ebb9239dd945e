/*
 * Makes an object explode on its first hit, whatever the damage: it spawns particles and plays a
 * sound, then a coroutine acts on nearby objects a frame later and destroys this one. Enemy
 * soldiers within 14 units are told to die, and a truck also sets off its linked barrel, stops
 * trucks in range and asks env for the next wave.
 */
using UnityEngine;
using System.Collections;

public class on_barrel_explode : HealthManager
{

	public GameObject near_barrel;
	public GameObject explosion_particles;
	public bool is_truck=false;
	/// <summary>
	/// Set once by explode_barrel, so later hits and chained calls do nothing.
	/// </summary>
	bool exploded=false;

	// Use this for initialization
	void Start ()
	{

	}

	float max_explode_distance = 14f;
	float min_explode_distance = 14f;

	/// <summary>
	/// The amount of damage is ignored, so any hit explodes the object.
	/// </summary>
	public override void TakeDamage(Vector3 location, Vector3 direction, float damage)
	{
		explode_barrel();
	}

	public void explode_barrel()
	{
		// Destroy waits a frame, so more hits in this frame must not explode it again.
		if (exploded) return;
		exploded=true;
		Instantiate (explosion_particles, transform.position, Quaternion.Euler(-90,0,0));

		if (GameObject.FindGameObjectWithTag("interactive_sound")!=null){
			GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("barrel_shot_sound");
		}
		StartCoroutine (check_and_strike());
	}

	IEnumerator check_and_strike(){
		yield return null;
		GameObject[] objs= GameObject.FindGameObjectsWithTag("enemy_soldier");
		foreach (GameObject obj in objs) {
			if (obj!= null	) {
				float distance = Vector3.Distance(obj.transform.position,transform.position);

				if (distance< min_explode_distance&& obj!= null) {
					obj.SendMessage("die_with_barrel_explosion");
				}	else if (distance< max_explode_distance && obj!= null) {
					obj.SendMessage("damage_is",50f);
				} 
				// Sent to every enemy found, even those out of range, and enemies with no handler
				// are skipped silently.
				obj.SendMessage("start_shooting", SendMessageOptions.DontRequireReceiver);
			}
		}

		if (GameObject.FindGameObjectWithTag("interactive_sound")!=null){
			GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("barrel_shot_sound");
		}

	
		if (is_truck){
			if (near_barrel!=null){
				// The neighbour's own exploded flag stops this chain from calling back into this
				// barrel.
				near_barrel.SendMessage("explode_barrel");
			}

			GameObject[] trucks= GameObject.FindGameObjectsWithTag("truck");
			foreach (GameObject truck in trucks) {
				if (truck!= null) {
					float distance = Vector3.Distance(truck.transform.position,transform.position);

					if (distance< min_explode_distance&& truck!= null) {
						truck.SendMessage("stop_truck");
					}	else if (distance< max_explode_distance && truck!= null) {
						truck.SendMessage("stop_truck",50f);
					} 
				}
			}

			GameObject.FindGameObjectWithTag("env").SendMessage("enable_next_wave_and_call_enemy",SendMessageOptions.DontRequireReceiver);

		}

		// Destroyed only after every message above has been sent.
		Destroy(gameObject);
	}

}
