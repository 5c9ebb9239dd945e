/*
 * Base type for shot targets: MoveController.fire calls TakeDamage on the one it hits.
 */
using UnityEngine;

public abstract class HealthManager : MonoBehaviour
{
    public abstract void TakeDamage(Vector3 location, Vector3 direction, float damage);
}
