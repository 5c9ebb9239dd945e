// Stand-in for the UnrealFPS asset's HealthController: only what the game calls.
using UnityEngine;

namespace UnrealFPS
{
    public class HealthController : MonoBehaviour
    {
        public int health = 100;

        public void BulletDamage(int amount, Vector3 direction)
        {
            health = Mathf.Max(0, health - amount);
        }
    }
}
