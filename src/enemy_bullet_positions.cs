/*
 * Unity component that only holds a public, serialized array of GameObjects.
 */
using UnityEngine;

public class enemy_bullet_positions : MonoBehaviour
{
    public GameObject [] positions;
	
}
