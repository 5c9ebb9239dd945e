using System.Collections;
using UnityEngine;

public class enemy_soldier : HealthManager
{
    public float health = 100;
    public GameObject bullet_prefab;
    public Transform muzzle;
    public float fire_interval = 1.5f;
    private bool is_dead;
    private bool is_shooting;

    public override void TakeDamage(Vector3 location, Vector3 direction, float damage)
    {
        damage_is(damage);
    }

    public void damage_is(float damage)
    {
        health -= damage;
        if (health <= 0)
        {
            die();
        }
    }

    public void die_with_barrel_explosion()
    {
        die();
    }

    // Destroy waits for the end of the frame, so a second hit in the same frame must not count twice.
    void die()
    {
        if (is_dead)
        {
            return;
        }
        is_dead = true;
        GameManager.soldier_killed++;
        GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>().update_soldier_killed();
        Destroy(gameObject);
    }

    public void start_shooting()
    {
        if (!is_shooting)
        {
            is_shooting = true;
            StartCoroutine(shoot());
        }
    }

    IEnumerator shoot()
    {
        while (true)
        {
            yield return new WaitForSeconds(fire_interval);
            // The player is untagged while at a terminal or climbing, and is tagged again after.
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player != null)
            {
                Instantiate(bullet_prefab, muzzle.position, muzzle.rotation);
                player.GetComponent<player_damage_controller>().make_damage(bullet_prefab.GetComponent<enemy_bullet_mover>().damage);
            }
        }
    }
}
