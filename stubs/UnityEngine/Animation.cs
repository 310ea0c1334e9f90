// Stand-in for the engine's animation: the legacy Animation component with named clips, and the Animator's parameters.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
        public AnimationClip(string name, float length = 1f)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
        public float length;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationState current;
        double startedAt;

        public void AddClip(AnimationClip clip, string newName) =>
            states[newName] = new AnimationState { name = newName, length = clip.length };

        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;

        /// <summary>
        /// Playing ends once a single pass of the clip at its speed has run; Unity's looping wrap
        /// modes, which keep isPlaying true, do not exist here.
        /// </summary>
        public bool isPlaying => current != null && Loop.time < startedAt + current.length / System.Math.Abs(current.speed);

        /// <summary>Plays the first clip added.</summary>
        public bool Play()
        {
            foreach (AnimationState s in states.Values) return Play(s.name);
            return false;
        }

        public bool Play(string animation)
        {
            if (!states.TryGetValue(animation, out AnimationState s))
            {
                Debug.LogError($"The animation state {animation} could not be played because it couldn't be found!");
                return false;
            }
            current = s;
            startedAt = Loop.time;
            return true;
        }

        public void Stop() => current = null;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>
        /// Any name is stored here, and GetBool gives false for a name never set; Unity's Animator
        /// only has the parameters its controller defines and warns about other names.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }
}
