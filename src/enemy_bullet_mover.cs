/*
 * Flies an enemy projectile toward a randomly chosen point among the player's bullet positions and
 * removes it on arrival. Awake and Start each pick a point and face it. Start then linecasts
 * toward that point: a hit on anything not tagged Player, or on the Cover layer, shortens the
 * flight to the hit point and marks the shot as no-damage, while any other hit destroys the
 * projectile at once. Update moves the projectile each frame and spawns hit particles on arrival
 * only for no-damage shots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enemy_bullet_mover : MonoBehaviour
{
    public GameObject hit_particles;
    [HideInInspector]
    public Vector3 target;

    public bool is_rocket;

    GameObject player;
    public bool on_boat;

    bool is_no_damage_bullet;

    public float damage = 2f;

    private int random_value;

    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform.Find("firing_target").gameObject;
        // Int Random.Range excludes its upper bound, so with 4 positions the index is 0 to 3; with
        // one it is 0.
        random_value = Random.Range(0, GameObject.FindGameObjectWithTag("Player").GetComponent<enemy_bullet_positions>().positions.Length);
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<enemy_bullet_positions>().positions[random_value].transform.position;

        transform.LookAt(target);
    }

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform.Find("firing_target").gameObject;
        // Picks again, replacing Awake's choice; Start runs after Awake and before the first
        // frame.
        random_value = Random.Range(0, GameObject.FindGameObjectWithTag("Player").GetComponent<enemy_bullet_positions>().positions.Length);
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<enemy_bullet_positions>().positions[random_value].transform.position;

        transform.LookAt(target);
        Find_Target();
    }

    void Find_Target()
    {

        // With no collider between here and the target, the target and the no-damage flag stay
        // unchanged.
        if (Physics.Linecast(transform.position, target, out RaycastHit hit))
        {

            if (hit.collider.tag != "Player")
            {

                target = hit.point;
                is_no_damage_bullet = true;

            }
            else if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Cover"))
            {

                target = hit.point;
                is_no_damage_bullet = true;

            }
            else
            {

                Destroy(gameObject);

            }

        }

    }

    // Update is called once per frame
    void Update()
    {
        // A target of exactly Vector3.zero counts as no target, and the projectile is destroyed.
        if (target != Vector3.zero)
        {

            // Exact equality is reached because MoveTowards returns the target itself once the
            // remaining distance is within one step, for example 2.5 units at 60 frames per
            // second.
            if (transform.position == target)
            {

                if (is_no_damage_bullet)
                {
                    Instantiate(hit_particles, target, Quaternion.identity);
                }

                Destroy(gameObject);
                return;

            }
            else
            {

                transform.position = Vector3.MoveTowards(transform.position, target, 150 * Time.deltaTime);

                transform.LookAt(target);
            }


        }
        else
        {

            Destroy(gameObject);

        }

        // A coroutine is started on every frame the projectile survives; the first one to finish,
        // five seconds after its start, destroys the projectile.
        StartCoroutine(destroy_after());
    }

    private void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.layer == LayerMask.NameToLayer("Cover"))
        {

            // Particles spawn at target, not where the trigger was entered.
            Instantiate(hit_particles, target, Quaternion.identity);

        }

    }

    IEnumerator destroy_after()
    {
        yield return new WaitForSeconds(5);
        Destroy(gameObject);
    }

}
