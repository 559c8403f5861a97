/*
 * Message interface that lets ExecuteEvents deliver PlaySound to any component that implements it.
 */
using UnityEngine.Events;
using UnityEngine.EventSystems;
public interface IAudioMessage : IEventSystemHandler
{
    void PlaySound();
}
