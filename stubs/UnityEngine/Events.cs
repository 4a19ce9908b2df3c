// Stand-in for the engine (UnityEngine): UnityEvent and UnityAction. Listeners added in code are not serialized,
// so a clone made by Instantiate starts without them, as in the engine. Persistent calls (what the editor wires:
// a target object, a public method name and, if the editor set one, a constant argument, added through
// EngineHost.AddPersistentListener) are serialized data, so Instantiate copies them and points them at the cloned
// target.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        internal class PersistentCall { public Object target; public string methodName; public bool hasArgument; public object argument; }

        internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        public int GetPersistentEventCount() => m_PersistentCalls.Count;

        // The named public method with no parameter, or with one taking the event's argument or the call's constant.
        protected void InvokePersistent(object[] args)
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (call.target == null) continue;
                var values = call.hasArgument ? new[] { call.argument } : args;
                var m = call.target.GetType().GetMethod(call.methodName, Array.ConvertAll(values, a => a?.GetType() ?? typeof(object)))
                    ?? call.target.GetType().GetMethod(call.methodName, Type.EmptyTypes);
                if (m == null) throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                m.Invoke(call.target, m.GetParameters().Length == 0 ? null : values);
            }
        }
    }

    [Serializable]
    public abstract class UnityEventBase<TAction> : UnityEventBase where TAction : Delegate
    {
        [NonSerialized] List<TAction> calls;
        List<TAction> Calls => calls ??= new List<TAction>();
        public void AddListener(TAction call) => Calls.Add(call);
        public void RemoveListener(TAction call) => Calls.Remove(call);
        public void RemoveAllListeners() => Calls.Clear();
        // A copy, so listeners may add or remove listeners while the event runs.
        protected TAction[] Snapshot() => calls == null ? Array.Empty<TAction>() : calls.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { InvokePersistent(Array.Empty<object>()); foreach (var c in Snapshot()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { InvokePersistent(new object[] { arg0 }); foreach (var c in Snapshot()) c(arg0); }
    }
}
