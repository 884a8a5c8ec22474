using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls back after a delay, a number of times, from the client's Update. Add returns the handle
/// that Remove and Reset take. A count of -1 repeats until removed; 0 and 1 fire once. Timers on
/// scaled time stop while the game is paused; the others run on real time.
/// </summary>
public class Timer
{
    class Entry
    {
        public float interval;
        public float left;
        public int count;
        public Action callback;
        public bool scaled;
        public bool active;
    }

    public static Timer Instance { get; private set; }

    List<Entry> entries = new List<Entry>();
    List<Entry> ticking = new List<Entry>();

    public Timer()
    {
        Instance = this;
    }

    public object Add(float seconds, int count, Action callback, bool bScale = true)
    {
        Entry e = new Entry();
        e.callback = callback;
        e.scaled = bScale;
        Arm(e, seconds, count);
        return e;
    }

    public void Remove(object handle)
    {
        Entry e = handle as Entry;
        if (e != null && e.active)
        {
            e.active = false;
            entries.Remove(e);
        }
    }

    /// <summary>
    /// Starts the delay and the count again, also for a handle that has already fired its last
    /// time or was removed.
    /// </summary>
    public void Reset(object handle, float seconds, int count)
    {
        Entry e = handle as Entry;
        if (e != null)
        {
            Arm(e, seconds, count);
        }
    }

    void Arm(Entry e, float seconds, int count)
    {
        e.interval = seconds;
        e.left = seconds;
        e.count = count == 0 ? 1 : count;
        if (!e.active)
        {
            e.active = true;
            entries.Add(e);
        }
    }

    /// <summary>
    /// A callback may add, remove or reset timers, its own included.
    /// </summary>
    public void Update()
    {
        ticking.Clear();
        ticking.AddRange(entries);
        for (int i = 0; i < ticking.Count; i++)
        {
            Entry e = ticking[i];
            if (!e.active)
            {
                continue;
            }
            e.left -= e.scaled ? Time.deltaTime : Time.unscaledDeltaTime;
            if (e.left > 0f)
            {
                continue;
            }
            e.left += e.interval;
            if (e.count > 0 && --e.count == 0)
            {
                Remove(e);
            }
            e.callback();
        }
        ticking.Clear();
    }

    public void Dispose()
    {
        for (int i = 0; i < entries.Count; i++)
        {
            entries[i].active = false;
        }
        entries.Clear();
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
