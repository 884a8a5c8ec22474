/*
 * Keeps one multicast delegate per message name in a shared table. The AddListener and
 * RemoveListener overloads combine or strip a handler through Add and Remove. Each Broadcast
 * overload fetches the name's delegate through Get, typed as the Callback shape that matches its
 * arguments, and invokes it. Add and Get throw when the stored delegate's type differs from the
 * one offered, so a name stays bound to one argument shape until all its listeners are removed.
 * Removing the last listener leaves the name mapped to null, which Update sweeps out.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The four shapes take zero to three arguments; each message name keeps to one of them.
/// </summary>
public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

/// <summary>
/// Named messages between the game's parts. Broadcast calls the listeners at once, in the order
/// they were added; a listener added or removed during a broadcast (itself included) takes effect
/// from the next one. A message nobody listens to is dropped. A message's listeners all take the
/// same argument types.
/// </summary>
public static class Messenger
{
    /// <summary>
    /// Maps a name to the combined delegate of its listeners; the value is null once its last
    /// listener is removed, until Update drops the name.
    /// </summary>
    static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    static void Add(string eventType, Delegate listener)
    {
        Delegate d;
        // TryGetValue leaves d null for an unknown name, and Delegate.Combine(null, listener)
        // returns the listener itself, so the first listener starts the entry.
        eventTable.TryGetValue(eventType, out d);
        // A null entry, left after the last removal, accepts any type: a name once heard by
        // Callback<int> can take a Callback<string> once every int listener is gone.
        if (d != null && d.GetType() != listener.GetType())
        {
            throw new Exception(string.Format("Messenger: {0} has listeners of type {1}, not {2}", eventType, d.GetType().Name, listener.GetType().Name));
        }
        eventTable[eventType] = Delegate.Combine(d, listener);
    }

    static void Remove(string eventType, Delegate listener)
    {
        Delegate d;
        // An unknown name is left alone; Delegate.Remove returns the list unchanged when the
        // handler is not in it, and null when it was the only one.
        if (eventTable.TryGetValue(eventType, out d))
        {
            eventTable[eventType] = Delegate.Remove(d, listener);
        }
    }

    static T Get<T>(string eventType) where T : class
    {
        Delegate d;
        eventTable.TryGetValue(eventType, out d);
        // Checks the broadcast's shape against the listeners': Broadcast<int> on a name with
        // Callback<float> listeners throws instead of quietly calling nothing.
        if (d != null && !(d is T))
        {
            throw new Exception(string.Format("Messenger: {0} is broadcast with {1}, its listeners are {2}", eventType, typeof(T).Name, d.GetType().Name));
        }
        // Null for an unknown or emptied name, which the Broadcast overloads treat as nobody
        // listening.
        return d as T;
    }

    public static void AddListener(string eventType, Callback handler) { Add(eventType, handler); }
    public static void AddListener<T>(string eventType, Callback<T> handler) { Add(eventType, handler); }
    public static void AddListener<T, U>(string eventType, Callback<T, U> handler) { Add(eventType, handler); }
    public static void AddListener<T, U, V>(string eventType, Callback<T, U, V> handler) { Add(eventType, handler); }

    public static void RemoveListener(string eventType, Callback handler) { Remove(eventType, handler); }
    public static void RemoveListener<T>(string eventType, Callback<T> handler) { Remove(eventType, handler); }
    public static void RemoveListener<T, U>(string eventType, Callback<T, U> handler) { Remove(eventType, handler); }
    public static void RemoveListener<T, U, V>(string eventType, Callback<T, U, V> handler) { Remove(eventType, handler); }

    public static void Broadcast(string eventType)
    {
        Callback c = Get<Callback>(eventType);
        if (c != null) c();
    }

    public static void Broadcast<T>(string eventType, T arg1)
    {
        Callback<T> c = Get<Callback<T>>(eventType);
        if (c != null) c(arg1);
    }

    public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
    {
        Callback<T, U> c = Get<Callback<T, U>>(eventType);
        if (c != null) c(arg1, arg2);
    }

    public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
    {
        Callback<T, U, V> c = Get<Callback<T, U, V>>(eventType);
        if (c != null) c(arg1, arg2, arg3);
    }

    /// <summary>
    /// Drops the names whose listeners have all gone.
    /// </summary>
    public static void Update()
    {
        // The list is created only when a name needs dropping, so a sweep with nothing to drop
        // allocates nothing.
        List<string> empty = null;
        foreach (KeyValuePair<string, Delegate> kv in eventTable)
        {
            if (kv.Value == null)
            {
                if (empty == null) empty = new List<string>();
                empty.Add(kv.Key);
            }
        }
        if (empty != null)
        {
            // Removal waits until the enumeration ends, since changing a Dictionary while
            // iterating it throws InvalidOperationException.
            for (int i = 0; i < empty.Count; i++) eventTable.Remove(empty[i]);
        }
    }
}
