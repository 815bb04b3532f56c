// Stand-in for Unity's coroutines: a Coroutine steps its IEnumerator as the frame loop (Host) reaches
// what it waits for: null (next frame), WaitForSeconds (scaled time), WaitForFixedUpdate,
// WaitForEndOfFrame, another Coroutine, or a nested IEnumerator (run as a coroutine of its own).
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, Fixed, EndOfFrame }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool finished;
        internal Phase phase;
        internal int yieldedFrame, yieldedPass;
        internal double resumeAt;
        internal Coroutine waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal void Stop()
        {
            finished = true;
            owner.coroutines.Remove(this);
        }

        // may it go on at this point of the frame loop?
        internal bool Ready(Phase now)
        {
            if (finished) return false;
            if (waitingFor != null) return waitingFor.finished;
            if (phase != now || yieldedPass == Host.Pass) return false;
            if (phase == Phase.Update && Time.frameCount <= yieldedFrame) return false;
            return Time.exactTime + 1e-6 >= resumeAt;
        }

        internal void Step()
        {
            waitingFor = null;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || finished) { Stop(); return; }
            object y = routine.Current;
            phase = Phase.Update;
            yieldedFrame = Time.frameCount;
            yieldedPass = Host.Pass;
            resumeAt = 0f;
            if (y is WaitForSeconds w) resumeAt = Time.exactTime + w.seconds;
            else if (y is WaitForFixedUpdate) phase = Phase.Fixed;
            else if (y is WaitForEndOfFrame) phase = Phase.EndOfFrame;
            else if (y is Coroutine c) waitingFor = c;
            else if (y is IEnumerator e) waitingFor = owner.StartCoroutine(e);
        }
    }
}
