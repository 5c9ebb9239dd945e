/*
 * Once flag is set, moves the flying player toward target each frame. The speed is the
 * speed_of_chasing of the scene's env-tagged object.
 */
using UnityEngine;

public class TowardsTarget : MonoBehaviour
{
    public bool flag;
    public Transform target;
    public GameObject air_particles;

    public void TurnAirParticlesOn()
    {
        air_particles.SetActive(true);
    }

    void Update()
    {
        if (flag && target != null)
        {
            float speed = GameObject.FindGameObjectWithTag("env").GetComponent<array_start_pos>().speed_of_chasing;
            transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
        }
    }
}
