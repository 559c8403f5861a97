// Stand-in for Unity Atoms (v1 API): events, variables, references, actions, functions, lists, extensions.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityAtoms
{
    // What a VoidEvent carries: nothing
    public struct Void
    {
    }

    public interface IGameEventListener<T>
    {
        void OnEventRaised(T item);
    }

    // An event asset: listeners (components or plain delegates) are called on Raise, last registered first.
    public abstract class GameEvent<T> : ScriptableObject
    {
        private readonly List<IGameEventListener<T>> eventListeners = new List<IGameEventListener<T>>();
        private readonly List<Action<T>> actions = new List<Action<T>>();

        public void Raise(T item)
        {
            for (int i = eventListeners.Count - 1; i >= 0; i--)
            {
                if (i < eventListeners.Count)
                    eventListeners[i].OnEventRaised(item);
            }
            foreach (var action in actions.ToArray())
                action(item);
        }

        public void RegisterListener(IGameEventListener<T> listener)
        {
            if (!eventListeners.Contains(listener))
                eventListeners.Add(listener);
        }

        public void UnregisterListener(IGameEventListener<T> listener)
        {
            eventListeners.Remove(listener);
        }

        // For the host: connects a handler such as PlayerController.PlayDieAnimation.
        public void RegisterListener(Action<T> action)
        {
            actions.Add(action);
        }
    }

    public class VoidEvent : GameEvent<Void>
    {
        public void Raise()
        {
            Raise(new Void());
        }
    }

    public class BoolEvent : GameEvent<bool> { }
    public class IntEvent : GameEvent<int> { }
    public class FloatEvent : GameEvent<float> { }
    public class GameObjectEvent : GameEvent<GameObject> { }
    public class Vector3Event : GameEvent<Vector3> { }

    // A variable asset; Changed (assigned like a serialized reference) is raised only when the value changes.
    public abstract class ScriptableObjectVariable<T, E> : ScriptableObject where E : GameEvent<T>
    {
        [SerializeField] private T value;
        public E Changed;

        public T Value
        {
            get => value;
            set => SetValue(value);
        }

        public void SetValue(T newValue)
        {
            if (EqualityComparer<T>.Default.Equals(value, newValue))
                return;
            value = newValue;
            if (Changed != null)
                Changed.Raise(value);
        }
    }

    public class BoolVariable : ScriptableObjectVariable<bool, BoolEvent> { }
    public class IntVariable : ScriptableObjectVariable<int, IntEvent> { }
    public class FloatVariable : ScriptableObjectVariable<float, FloatEvent> { }
    public class GameObjectVariable : ScriptableObjectVariable<GameObject, GameObjectEvent> { }
    public class Vector3Variable : ScriptableObjectVariable<Vector3, Vector3Event> { }

    // An int set in the inspector (the scripts use only the constant form).
    [Serializable]
    public class IntReference
    {
        public IntReference(int value)
        {
            Value = value;
        }

        public int Value { get; }

        public static implicit operator int(IntReference reference) => reference.Value;
    }

    // Action assets: the game's subclasses say what Do does.
    public abstract class VoidAction : ScriptableObject { public abstract void Do(); }
    public abstract class BoolAction : ScriptableObject { public abstract void Do(bool value); }
    public abstract class FloatAction : ScriptableObject { public abstract void Do(float value); }

    // A function asset from float to bool (a predicate).
    public abstract class BoolFloatFunction : ScriptableObject { public abstract bool Call(float t1); }

    // A list asset; Add raises Added with the new item.
    public abstract class ScriptableObjectList<T, E> : ScriptableObject where E : GameEvent<T>
    {
        [SerializeField] private List<T> list = new List<T>();
        public E Added;

        public int Count => list.Count;

        public T Get(int index) => list[index];

        public void Add(T item)
        {
            list.Add(item);
            if (Added != null)
                Added.Raise(item);
        }

        public void Clear()
        {
            list.Clear();
        }
    }
}

namespace UnityAtoms.Extensions
{
    public static class GameObjectExtensions
    {
        public static bool HasComponent<T>(this GameObject gameObject) where T : Component
        {
            return gameObject.GetComponent<T>() != null;
        }
    }
}
