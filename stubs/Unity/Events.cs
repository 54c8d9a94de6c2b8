// Stand-in for UnityEngine.Events (engine, not rebuilt): UnityAction delegates and UnityEvent lists of listeners invoked in order.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>The inspector's persistent calls (target object, method name), called before the run-time listeners;
    /// a view sets them, Instantiate copies them with the targets remapped into the copy.</summary>
    public abstract class UnityEventBase
    {
        internal readonly List<(Object target, string method)> persistent = new List<(Object, string)>();
        protected void InvokePersistent(params object[] args)
        {
            foreach (var (target, method) in persistent.ToArray())
            {
                if (!target) continue;
                var m = target.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)
                    .Where(x => x.Name == method).OrderByDescending(x => x.GetParameters().Length)
                    .First(x => x.GetParameters().Length <= args.Length);
                m.Invoke(target, args.Take(m.GetParameters().Length).ToArray());
            }
        }
    }

    /// <summary>Listeners added at run time, called in the order added; a listener added or removed during Invoke takes effect next time.</summary>
    public abstract class UnityEventBase<TAction> : UnityEventBase where TAction : System.Delegate
    {
        readonly List<TAction> listeners = new List<TAction>();
        public void AddListener(TAction call) { if (call != null) listeners.Add(call); }
        public void RemoveListener(TAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        protected TAction[] Snapshot() => listeners.ToArray();
    }

    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { InvokePersistent(); foreach (var a in Snapshot()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { InvokePersistent(arg0); foreach (var a in Snapshot()) a(arg0); }
    }
}
