// Plain stand-in for Unity's MonoBehaviour (script component: coroutines, Invoke) and the yield
// instructions (WaitForSeconds, WaitForSecondsRealtime, WaitForEndOfFrame,
// CustomYieldInstruction), not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Script base whose StartCoroutine, StopAllCoroutines and Invoke only hand work to Engine,
    /// which runs it on simulated frames; the yield types are plain markers that Engine reads,
    /// except WaitForSecondsRealtime, which polls Engine.realtime itself.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledState;
        internal Engine.MessageTable messages;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new InvokeEntry(this, methodName, time));
    }

    internal sealed class InvokeEntry
    {
        public readonly MonoBehaviour owner; public readonly string method;
        public readonly double at; public readonly int frame; public bool cancelled;
        public InvokeEntry(MonoBehaviour owner, string method, float delay)
        {
            this.owner = owner; this.method = method;
            at = Engine.time + Math.Max(0f, delay); frame = Engine.frameCount;
        }
    }

    public class YieldInstruction { }

    /// <summary>Handle of a running coroutine; yielding it waits until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Scaled, Realtime, EndOfFrame, Routine }
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Wait wait;
        internal int waitFrame;
        internal double waitUntil;
        internal Coroutine waitFor;
        internal bool done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Engine.realtime + waitTime;
                if (Engine.realtime < until - Engine.Tolerance) return true;
                until = -1; return false;
            }
        }
    }
}
