// Stand-in for Unity's Animator, AnimatorStateInfo and AnimationClip: no animation is played, so no
// layer is ever between states; the parameters are kept (readable), the host sets a layer's current state.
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
            public readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
            public readonly Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();
            public readonly List<int> triggers = new List<int>();
        }

        RuntimeState<Parameters> state;
        Parameters P => RuntimeState<Parameters>.For(ref state, this);

        // Every SetTrigger call, in order (the hashes); a set trigger reads as true through GetBool.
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
        public float GetFloat(int id) => P.floats.TryGetValue(id, out var v) ? v : 0f;
        public void SetBool(int id, bool value) => P.bools[id] = value;
        public bool GetBool(int id) => P.bools.TryGetValue(id, out var v) && v;
        public bool GetBool(string name) => GetBool(StringToHash(name));

        public void SetTrigger(int id)
        {
            P.bools[id] = true;
            triggers.Add(id);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            P.states.TryGetValue(layerIndex, out var s) ? s : default;

        public bool IsInTransition(int layerIndex) => false;

        // For the host: the state the layer is in (its full path, e.g. "Base Layer.Dodge") and its length.
        public void SetCurrentState(int layerIndex, string fullPath, float length) =>
            P.states[layerIndex] = new AnimatorStateInfo(StringToHash(fullPath), length);
    }
}
