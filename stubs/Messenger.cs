// Replacement for the community C# messenger (Messenger, Messenger<T>, Messenger<T, U> and the Callback delegates):
// listeners are added by event name and a broadcast calls every one of them. A broadcast with no listener does
// nothing. Listeners whose Unity object has been destroyed are passed over.
using System;
using System.Collections.Generic;
using System.Linq;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);

internal static class MessengerTable
{
	internal static readonly Dictionary<string, Delegate> events = new Dictionary<string, Delegate>();
	internal static void Add(string name, Delegate d) => events[name] = Delegate.Combine(events.TryGetValue(name, out Delegate old) ? old : null, d);
	internal static IEnumerable<T> Listeners<T>(string name) where T : Delegate =>
		events.TryGetValue(name, out Delegate d) && d != null
			? d.GetInvocationList().OfType<T>().Where(l => !(l.Target is UnityEngine.Object o) || o).ToList()
			: Enumerable.Empty<T>();
}

public static class Messenger
{
	public static void AddListener(string eventType, Callback handler) => MessengerTable.Add(eventType, handler);
	public static void Broadcast(string eventType) { foreach (Callback c in MessengerTable.Listeners<Callback>(eventType)) c(); }
	internal static void Reset() => MessengerTable.events.Clear();
}

public static class Messenger<T>
{
	public static void AddListener(string eventType, Callback<T> handler) => MessengerTable.Add(eventType, handler);
	public static void Broadcast(string eventType, T arg1) { foreach (Callback<T> c in MessengerTable.Listeners<Callback<T>>(eventType)) c(arg1); }
}

public static class Messenger<T, U>
{
	public static void AddListener(string eventType, Callback<T, U> handler) => MessengerTable.Add(eventType, handler);
	public static void Broadcast(string eventType, T arg1, U arg2) { foreach (Callback<T, U> c in MessengerTable.Listeners<Callback<T, U>>(eventType)) c(arg1, arg2); }
}
