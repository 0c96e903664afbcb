// Stand-in for UnityEngine.Animator and RuntimeAnimatorController (the Unity engine is not to be had here): an
// animator keeps the parameters set on it and the state last played; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An animator controller asset, known by its name.</summary>
    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        string m_state = "";

        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public void SetFloat(string name, float value) { floats[name] = value; }

        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }

        /// <summary>Goes to the named state (the layer and start time are taken as given; nothing is animated).</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { m_state = stateName; }

        /// <summary>The state the animator is in: the one last played.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(m_state); }
    }

    public struct AnimatorStateInfo
    {
        readonly string m_name;

        internal AnimatorStateInfo(string name) { m_name = name; }

        public bool IsName(string name) { return m_name == name; }
    }
}
