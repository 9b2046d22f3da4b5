// Stand-in for NGUI's EventDelegate: a callback, or a target and a method name looked up when it runs.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate {
	public delegate void Callback();

	// Kept as plain fields so that a copied object points at the copied target.
	public MonoBehaviour target;
	public string methodName;

	[System.NonSerialized] private Callback callback;

	public EventDelegate(Callback call) {
		callback = call;
		// A named method of a behaviour is also kept by name, so that it can be compared and copied.
		if (call != null && call.Target is MonoBehaviour && !call.Method.Name.StartsWith("<")) {
			target = (MonoBehaviour)call.Target;
			methodName = call.Method.Name;
		}
	}

	public EventDelegate(MonoBehaviour target, string methodName) {
		this.target = target;
		this.methodName = methodName;
	}

	/// <summary>Runs the callback, or the target's method of that name (public or private).</summary>
	public void Execute() {
		if (callback != null) {
			callback();
			return;
		}
		if (target == null || string.IsNullOrEmpty(methodName)) return;
		for (System.Type type = target.GetType(); type != null; type = type.BaseType) {
			MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (method != null) {
				method.Invoke(target, null);
				return;
			}
		}
		Debug.LogError("EventDelegate: no method " + methodName + " on " + target.GetType().Name);
	}

	/// <summary>Runs each delegate in order. The list may be changed by the delegates while it runs.</summary>
	public static void Execute(List<EventDelegate> list) {
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray()) {
			if (del != null) del.Execute();
		}
	}

	// Two delegates are equal when they call the same method on the same object.
	public override bool Equals(object obj) {
		if (ReferenceEquals(this, obj)) return true;
		EventDelegate other = obj as EventDelegate;
		if (other == null) return false;
		if (callback != null && other.callback != null) return callback.Equals(other.callback);
		return methodName != null && methodName == other.methodName && target == other.target;
	}

	public override int GetHashCode() {
		if (methodName != null) return methodName.GetHashCode();
		return callback != null ? callback.Method.GetHashCode() : 0;
	}
}
