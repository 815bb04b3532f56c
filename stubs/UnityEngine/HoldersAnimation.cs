// Stand-in for Unity's animation holders: Animator (keeps its parameters; its current state follows the
// states of its RuntimeAnimatorController asset), AnimatorStateInfo, RuntimeAnimatorController, and the
// legacy Animation and AnimationClip (a play call records what plays). Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }

    public class Animation : Behaviour
    {
        private readonly Queue<string> queued = new Queue<string>();
        private string playing;

        // A clip has no length here, so a clip once started keeps playing.
        public bool isPlaying { get { return playing != null; } }

        public void PlayQueued(string animation)
        {
            if (playing == null) playing = animation;
            else queued.Enqueue(animation);
        }
    }

    // One state of a controller. The state is entered from any other state when its condition holds
    // (parameter empty: only as the first state or as another state's next); after length seconds
    // (0: never) it moves on to the state named next (empty: the first state).
    [Serializable]
    public class AnimatorControllerState
    {
        public string name = "";
        public string tag = "";
        public string parameter = "";
        public AnimatorConditionMode mode = AnimatorConditionMode.If;
        public float threshold;
        public float length;
        public string next = "";
    }

    public enum AnimatorConditionMode
    {
        If,       // the bool is true or the trigger is set (and is used up)
        IfNot,    // the bool is false
        Greater,  // the number is above threshold
        Less,     // the number is below threshold
        Equals    // the number equals threshold
    }

    // The controller asset: its states, the first being where the Animator starts (loaded from an asset
    // file as the ScriptableObjects are).
    public class RuntimeAnimatorController : ScriptableObject
    {
        public AnimatorControllerState[] states = new AnimatorControllerState[0];
    }

    public struct AnimatorStateInfo
    {
        private readonly string tag;

        internal AnimatorStateInfo(string tag) { this.tag = tag ?? ""; }

        public bool IsTag(string tag) { return this.tag == tag; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> numbers = new Dictionary<string, float>();
        private readonly HashSet<string> triggers = new HashSet<string>();
        private AnimatorControllerState current;
        private float enteredAt;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) ? v : triggers.Contains(name); }
        public void SetInteger(string name, int value) { numbers[name] = value; }
        public void SetFloat(string name, float value) { numbers[name] = value; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Advance();
            return new AnimatorStateInfo(current?.tag);
        }

        // Brings the state up to now: the timed move to the next state, then the first other state
        // whose condition holds.
        private void Advance()
        {
            if (runtimeAnimatorController == null || runtimeAnimatorController.states.Length == 0) return;
            AnimatorControllerState[] states = runtimeAnimatorController.states;
            if (current == null) Enter(states[0]);
            if (current.length > 0f && Time.time - enteredAt >= current.length)
                Enter(Find(current.next) ?? states[0]);
            foreach (AnimatorControllerState s in states)
            {
                if (s != current && !string.IsNullOrEmpty(s.parameter) && Holds(s))
                {
                    if (s.mode == AnimatorConditionMode.If) triggers.Remove(s.parameter);
                    Enter(s);
                    break;
                }
            }
        }

        private bool Holds(AnimatorControllerState s)
        {
            numbers.TryGetValue(s.parameter, out float n);
            switch (s.mode)
            {
                case AnimatorConditionMode.If: return GetBool(s.parameter);
                case AnimatorConditionMode.IfNot: return !GetBool(s.parameter);
                case AnimatorConditionMode.Greater: return n > s.threshold;
                case AnimatorConditionMode.Less: return n < s.threshold;
                default: return n == s.threshold;
            }
        }

        private AnimatorControllerState Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            return Array.Find(runtimeAnimatorController.states, s => s.name == name);
        }

        private void Enter(AnimatorControllerState s)
        {
            current = s;
            enteredAt = Time.time;
        }
    }
}
