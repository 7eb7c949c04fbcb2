// Stand-in for UnityEngine.Events (UnityEvent, UnityEvent<T>, UnityAction): inspector-wired (persistent) calls, invoked by name, then runtime listeners.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.StandIn;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public enum PersistentListenerMode { EventDefined, Void, Object, Int, Float, String, Bool }

    /// One call wired in the inspector: a method of `target` found by name, with an optional fixed argument.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public PersistentListenerMode mode;
        public Object objectArgument;
        public int intArgument;
        public float floatArgument;
        public string stringArgument;
        public bool boolArgument;

        internal void Invoke(object[] eventArgs)
        {
            if (target == null) return;
            var m = Messages.Find(target.GetType(), methodName);
            if (m == null) { Engine.Fault("UnityEvent: " + target.GetType().Name + " has no method " + methodName); return; }
            var ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                object a = mode switch
                {
                    PersistentListenerMode.Object => objectArgument,
                    PersistentListenerMode.Int => intArgument,
                    PersistentListenerMode.Float => floatArgument,
                    PersistentListenerMode.String => stringArgument,
                    PersistentListenerMode.Bool => boolArgument,
                    _ => eventArgs.Length > 0 ? eventArgs[0] : null,
                };
                var pt = ps[0].ParameterType;
                if (a == null || !pt.IsInstanceOfType(a)) a = a is IConvertible && pt.IsPrimitive ? Convert.ChangeType(a, pt) : pt.IsValueType ? Activator.CreateInstance(pt) : null;
                args = new[] { a };
            }
            try { m.Invoke(target, args); }
            catch (TargetInvocationException ex) { ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); }
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// For scene builders: wires `target.methodName` as the inspector would. It gets the event's argument if it
        /// takes one, or `argument` (bool, int, float, string or Object) when given.
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            var call = new PersistentCall { target = target, methodName = methodName };
            switch (argument)
            {
                case null: call.mode = PersistentListenerMode.EventDefined; break;
                case bool b: call.mode = PersistentListenerMode.Bool; call.boolArgument = b; break;
                case int i: call.mode = PersistentListenerMode.Int; call.intArgument = i; break;
                case float f: call.mode = PersistentListenerMode.Float; call.floatArgument = f; break;
                case string s: call.mode = PersistentListenerMode.String; call.stringArgument = s; break;
                case Object o: call.mode = PersistentListenerMode.Object; call.objectArgument = o; break;
                default: throw new ArgumentException("A persistent call takes a bool, int, float, string or Object argument.");
            }
            m_PersistentCalls.Add(call);
        }

        public int GetPersistentEventCount() => m_PersistentCalls.Count;

        protected void InvokePersistent(object[] eventArgs)
        {
            foreach (var call in m_PersistentCalls.ToArray()) call.Invoke(eventArgs);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        /// <summary>
        /// List.Remove drops only the first registration of the delegate here. Unity's UnityEvent
        /// removes every registration of the same target and method.
        /// </summary>
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            InvokePersistent(Array.Empty<object>());
            foreach (var l in listeners.ToArray()) l();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        /// <summary>
        /// As in the parameterless event, only the first matching registration is removed, unlike
        /// Unity, which removes every match.
        /// </summary>
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var l in listeners.ToArray()) l(arg0);
        }
    }
}
