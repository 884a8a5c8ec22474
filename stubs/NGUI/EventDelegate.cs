// Stand-in for NGUI's EventDelegate: a callback kept in a list (UIButton.onClick, UIToggle.onChange,
// UITweener.onFinished, ...) and run in order when the event happens.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }

    public bool isValid { get { return mCallback != null; } }

    public void Execute()
    {
        if (mCallback != null) mCallback();
    }

    /// <summary>Runs every delegate of the list. Handlers may change the list meanwhile, so a copy is run.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null || list.Count == 0) return;
        foreach (EventDelegate del in list.ToArray())
            if (del != null) del.Execute();
    }

    /// <summary>Replaces the list's contents with the one callback.</summary>
    public static void Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return;
        list.Clear();
        if (callback != null) list.Add(new EventDelegate(callback));
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null) return null;
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }
}
