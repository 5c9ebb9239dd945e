/*
 * Holds three plain fields and has no behavior of its own.
 */
using UnityEngine;

public class speed_giver : MonoBehaviour
{
    public bool interjection_point;
    public float speed;
    public bool can_fail_level;
}
