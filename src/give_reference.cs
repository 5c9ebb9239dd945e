/*
 * Holds two object references, building and destroy_building, with no behavior.
 */
using UnityEngine;

public class give_reference : MonoBehaviour
{
    public GameObject building;
    public GameObject destroy_building;
}
