// Stand-in for Unity's Animator, AnimatorStateInfo and AnimationClip: no animation is played; the
// parameters are kept (readable), the host sets the current state of a layer and whether it is in transition.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public struct AnimatorStateInfo
    {
        public AnimatorStateInfo(int fullPathHash, float length)
        {
            this.fullPathHash = fullPathHash;
            this.length = length;
        }

        public int fullPathHash { get; }
        public float length { get; }
    }

    public class Animator : Behaviour
    {
        sealed class Parameters
        {
            public readonly Dictionary<int, float> floats = new Dictionary<int, float>();
            public readonly Dictionary<int, int> ints = new Dictionary<int, int>();
            public readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
            public readonly Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();
            public readonly HashSet<int> inTransition = new HashSet<int>();
            public readonly List<int> triggers = new List<int>();
        }

        RuntimeState<Parameters> state;
        Parameters P => RuntimeState<Parameters>.For(ref state, this);

        // Every SetTrigger call, in order (the hashes); a set trigger reads as true through GetBool until reset.
        public List<int> triggers => P.triggers;

        // Unity hashes names with CRC-32.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (var k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            return (int)~crc;
        }

        public void SetFloat(int id, float value) => P.floats[id] = value;
        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public float GetFloat(int id) => P.floats.TryGetValue(id, out var v) ? v : 0f;
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public void SetInteger(int id, int value) => P.ints[id] = value;
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public int GetInteger(int id) => P.ints.TryGetValue(id, out var v) ? v : 0;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public void SetBool(int id, bool value) => P.bools[id] = value;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public bool GetBool(int id) => P.bools.TryGetValue(id, out var v) && v;
        public bool GetBool(string name) => GetBool(StringToHash(name));

        public void SetTrigger(int id)
        {
            P.bools[id] = true;
            triggers.Add(id);
        }

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void ResetTrigger(int id) => P.bools[id] = false;
        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            P.states.TryGetValue(layerIndex, out var s) ? s : default;

        public bool IsInTransition(int layerIndex) => P.inTransition.Contains(layerIndex);

        // For the host: the state the layer is in (its full path, e.g. "Base Layer.Dodge") and its length.
        public void SetCurrentState(int layerIndex, string fullPath, float length) =>
            P.states[layerIndex] = new AnimatorStateInfo(StringToHash(fullPath), length);

        public void SetInTransition(int layerIndex, bool value)
        {
            if (value) P.inTransition.Add(layerIndex);
            else P.inTransition.Remove(layerIndex);
        }
    }
}
