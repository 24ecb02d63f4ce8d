// Plain stand-in for Unity's MonoBehaviour (script component: coroutines, Invoke) and the yield
// instructions (WaitForSeconds, WaitForSecondsRealtime, WaitForEndOfFrame, WaitForFixedUpdate,
// CustomYieldInstruction, WaitUntil, WaitWhile), not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledState;
        internal Engine.MessageTable messages;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var mi = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (mi == null || !typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)mi.Invoke(this, mi.GetParameters().Length == 1 ? new[] { value } : null);
            return Engine.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines.ToArray()) if (ReferenceEquals(c.routine, routine)) Engine.Stop(c); }
        public void StopCoroutine(Coroutine routine) { if (routine != null && ReferenceEquals(routine.owner, this)) Engine.Stop(routine); }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines.ToArray()) if (c.methodName == methodName) Engine.Stop(c); }
        public void StopAllCoroutines() => Engine.StopCoroutines(this);

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new InvokeEntry(this, methodName, time, 0f));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new InvokeEntry(this, methodName, time, Math.Max(repeatRate, 0.0001f)));
        public void CancelInvoke() => Engine.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);
        public bool IsInvoking() => Engine.invokes.Any(e => !e.cancelled && ReferenceEquals(e.owner, this));
        public bool IsInvoking(string methodName) => Engine.invokes.Any(e => !e.cancelled && ReferenceEquals(e.owner, this) && e.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    internal sealed class InvokeEntry
    {
        public readonly MonoBehaviour owner; public readonly string method; public readonly float repeat;
        public double at; public int frame; public bool cancelled;
        public InvokeEntry(MonoBehaviour owner, string method, float delay, float repeat)
        {
            this.owner = owner; this.method = method; this.repeat = repeat;
            at = Engine.time + Math.Max(0f, delay); frame = Engine.frameCount;
        }
    }

    public class YieldInstruction { }

    /// <summary>Handle of a running coroutine; yielding it waits until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Scaled, Realtime, EndOfFrame, Fixed, Routine }
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Wait wait;
        internal int waitFrame, waitFixed;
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
    public sealed class WaitForFixedUpdate : YieldInstruction { }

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
        public override void Reset() { until = -1; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }
}
