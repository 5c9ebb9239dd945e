/*
 * Moves toward target at speed units per second, never overshooting it.
 */
using UnityEngine;

public class move_toward : MonoBehaviour
{
    public Transform target;
    public float speed = 2;

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
    }
}
