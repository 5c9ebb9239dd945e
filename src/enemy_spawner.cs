using UnityEngine;

public class enemy_spawner : MonoBehaviour
{
    public static int max_rockets;
    public GameObject enemy_prefab;
    public Transform[] spawn_points;

    // Start, not OnEnable: Wave_manager.Update clears can_gen_enemies right after it enables this
    // wave, so the flag has to be set on a later frame.
    void Start()
    {
        foreach (Transform point in spawn_points)
        {
            Instantiate(enemy_prefab, point.position, point.rotation);
        }
        GameObject.FindGameObjectWithTag("env").GetComponent<Wave_manager>().can_gen_enemies = true;
    }
}
