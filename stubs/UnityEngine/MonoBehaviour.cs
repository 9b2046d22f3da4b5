// Stand-in for Unity's engine: MonoBehaviour, the base of the scripts (messages, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Lifecycle state kept by the Engine: Awake sent, OnEnable sent (and not yet OnDisable), Start sent.
        internal bool awoken;
        internal bool live;
        internal bool started;
        internal bool deferred;
        internal Action updateCall;
        internal Action fixedUpdateCall;
        internal Action lateUpdateCall;
        internal readonly List<Coroutine> running = new List<Coroutine>();

        internal override void OnEnabledChanged()
        {
            Engine.Refresh(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (destroyed || (object)owner == null || !owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            running.Add(co);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
                routine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in running.ToArray())
                co.Stop();
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invocations.Add(new Invocation(this, methodName, Time.time + time));
        }

        public void CancelInvoke(string methodName)
        {
            foreach (Invocation call in Engine.invocations)
                if (call.target == this && call.methodName == methodName)
                    call.cancelled = true;
        }
    }

    // A pending Invoke call.
    internal sealed class Invocation
    {
        internal readonly MonoBehaviour target;
        internal readonly string methodName;
        internal readonly float due;
        internal bool cancelled;

        internal Invocation(MonoBehaviour target, string methodName, float due)
        {
            this.target = target;
            this.methodName = methodName;
            this.due = due;
        }
    }

    // Finds script methods by name, public or private, and calls them (cached per type and name).
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();
        static readonly Dictionary<MethodInfo, Type> parameterTypes = new Dictionary<MethodInfo, Type>();

        internal static MethodInfo Find(Type type, string name, bool withArgument)
        {
            var key = (type, name, withArgument);
            MethodInfo found;
            if (cache.TryGetValue(key, out found))
                return found;
            MethodInfo none = null, one = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                        continue;
                    int count = m.GetParameters().Length;
                    if (count == 0 && none == null)
                        none = m;
                    else if (count == 1 && one == null)
                        one = m;
                }
                if (none != null || one != null)
                    break;
            }
            found = withArgument ? (one ?? none) : (none ?? one);
            cache[key] = found;
            return found;
        }

        // Calls the method on one script; a thrown exception is logged, as the engine does.
        internal static bool Call(MonoBehaviour target, string name, object value, bool withArgument)
        {
            MethodInfo method = Find(target.GetType(), name, withArgument);
            if (method == null)
                return false;
            object[] args = null;
            Type parameterType;
            if (!parameterTypes.TryGetValue(method, out parameterType))
                parameterTypes[method] = parameterType = ParameterOf(method);
            if (parameterType != null)
            {
                if (value == null && parameterType.IsValueType)
                    value = Activator.CreateInstance(parameterType);
                args = new object[] { value };
            }
            try
            {
                object result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                IEnumerator routine = result as IEnumerator;
                if (routine != null)
                    target.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Engine.LogException(e);
            }
            return true;
        }

        static Type ParameterOf(MethodInfo method)
        {
            ParameterInfo[] parameters = method.GetParameters();
            return parameters.Length == 0 ? null : parameters[0].ParameterType;
        }

        internal static bool Call(MonoBehaviour target, string name)
        {
            return Call(target, name, null, false);
        }

        // Sends to every enabled script of an active object.
        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            Component[] components = go.components.ToArray();
            foreach (Component c in components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                // Only enabled scripts receive messages here, so the trigger and collision
                // messages skip disabled scripts; Unity delivers those physics messages to
                // disabled scripts too.
                if ((object)mb != null && mb.live && !mb.destroyed)
                    received |= Call(mb, name, value, value != null);
            }
            return received;
        }

        internal static Action Delegate(MonoBehaviour target, string name)
        {
            MethodInfo method = Find(target.GetType(), name, false);
            if (method == null || method.GetParameters().Length != 0)
                return null;
            if (method.ReturnType != typeof(void))
                return () => Call(target, name);
            return (Action)method.CreateDelegate(typeof(Action), target);
        }
    }
}
