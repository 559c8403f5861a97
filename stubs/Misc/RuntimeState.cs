// Runtime state of a stand-in component that Object.Instantiate (which copies fields) must not share
// between a clone and its original: a clone gets fresh state on first use.
namespace UnityEngine
{
    internal sealed class RuntimeState<T> where T : new()
    {
        object owner;
        T value;

        internal static T For(ref RuntimeState<T> slot, object owner)
        {
            if (slot == null || slot.owner != owner) slot = new RuntimeState<T> { owner = owner, value = new T() };
            return slot.value;
        }
    }
}
