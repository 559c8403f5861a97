using UnityEngine.EventSystems;

// Anything that can take damage; reached through ExecuteEvents.Execute<IHealth>
public interface IHealth : IEventSystemHandler
{
    void Damage(int amount);
}
