// Stand-in for the UnrealFPS asset's AI spawn manager: only what the game calls.
using UnityEngine;

namespace UnrealFPS.AI
{
    public class AISpawnManager : MonoBehaviour
    {
        public GameObject _AI;

        void Start()
        {
            Instantiate(_AI, transform.position, transform.rotation);
        }
    }
}
