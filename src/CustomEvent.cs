/*
 * Three generic wrappers, for one, two and three arguments, each around an Action event that also
 * keep a list of every handler added with +, so RemoveAllEvents can unsubscribe all of them at
 * once.
 */
using System;
using System.Collections.Generic;

public class CustomEvent<T> {
    event Action<T> realEvents;
	/// <summary>
	/// Mirrors the handlers held by realEvents so they can be enumerated; + and - update both, so a
	/// handler added twice appears twice in each and one - removes a single copy.
	/// </summary>
	List<Action<T>> delegates = new List<Action<T>>();
	public void call(T t) {
		realEvents(t);
	}
	public void RemoveAllEvents() {
		foreach(Action<T> e in delegates) {
			this.realEvents -= e;
		}
		delegates.Clear();
	}

    /// <summary>
    /// Changes and returns the same instance, so ev += handler keeps ev pointing at the existing
    /// object and any other holder of it sees the new handler.
    /// </summary>
    public static CustomEvent<T> operator +(CustomEvent<T> me, Action<T> e) {
		me.realEvents += e;
		me.delegates.Add(e);
		return me;
	}

    public static CustomEvent<T> operator -(CustomEvent<T> me, Action<T> e) {
		me.realEvents -= e;
		me.delegates.Remove(e);
		return me;
	}
}

public class CustomEvent<T1, T2> {
    event Action<T1, T2> realEvents;
	List<Action<T1, T2>> delegates = new List<Action<T1, T2>>();
	public void call(T1 t1, T2 t2) {
		realEvents(t1, t2);
	}
	public void RemoveAllEvents() {
		foreach(Action<T1, T2> e in delegates) {
			this.realEvents -= e;
		}
		delegates.Clear();
	}

    public static CustomEvent<T1, T2> operator +(CustomEvent<T1, T2> me, Action<T1, T2> e) {
		me.realEvents += e;
		me.delegates.Add(e);
		return me;
	}

    public static CustomEvent<T1, T2> operator -(CustomEvent<T1, T2> me, Action<T1, T2> e) {
		me.realEvents -= e;
		me.delegates.Remove(e);
		return me;
	}
}

public class CustomEvent<T1, T2, T3> {
    event Action<T1, T2, T3> realEvents;
	List<Action<T1, T2, T3>> delegates = new List<Action<T1, T2, T3>>();
	public void call(T1 t1, T2 t2, T3 t3) {
		realEvents(t1, t2, t3);
	}
	public void RemoveAllEvents() {
		foreach(Action<T1, T2, T3> e in delegates) {
			this.realEvents -= e;
		}
		delegates.Clear();
	}

    public static CustomEvent<T1, T2, T3> operator +(CustomEvent<T1, T2, T3> me, Action<T1, T2, T3> e) {
		me.realEvents += e;
		me.delegates.Add(e);
		return me;
	}

    public static CustomEvent<T1, T2, T3> operator -(CustomEvent<T1, T2, T3> me, Action<T1, T2, T3> e) {
		me.realEvents -= e;
		me.delegates.Remove(e);
		return me;
	}
}
