// Stand-in for the UnrealFPS asset's health callback interface: only what the game calls.
namespace UnrealFPS
{
    public interface IHealthCallbacks
    {
        int Health { get; set; }
        bool IsAlive { get; }
        int MaxHealth { get; set; }
        void TakeDamage(int amount);
    }
}
