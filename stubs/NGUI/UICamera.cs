// Stand-in for NGUI's UICamera: the component on a UI camera that turns touches into messages sent
// to the touched GameObject. There is no screen to touch, so the touch is given directly:
//
//   UICamera.Click(GameObject go)              a tap: press, release, click
//   UICamera.Drag(GameObject go, Vector2 d)    press, drag by d (screen pixels), release
//   UICamera.Hold(go), MoveHeld(go, d), Lift(go)   a touch held on go across frames: press,
//                                              drags by d, release (one held touch an object)
//
// (the player program's `click`, `drag`, `hold`, `move` and `lift` lines and the tests call these). As in NGUI, the object
// is reached only if it is active in the hierarchy, has an enabled Collider, and its layer is in the
// eventReceiverMask of an enabled UICamera; otherwise nothing is sent and the call returns false.
// Each step is a SendMessage to the object (OnSelect, OnPress, OnDrag, OnClick), which every script
// on it receives in component order: UIEventListener calls its delegates, UIButton runs onClick,
// UIToggle flips its value, UISlider moves, and the game's own OnClick/OnPress/OnDrag run.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>The touch being processed: where it is, what it pressed, what it is over.</summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public bool dragStarted;
        public GameObject pressed;
        public GameObject current;
    }

    static readonly List<UICamera> list = new List<UICamera>();
    static readonly Dictionary<GameObject, MouseOrTouch> held = new Dictionary<GameObject, MouseOrTouch>();
    static Camera mCurrentCamera;

    /// <summary>The layers whose objects receive events; 0 blocks all.</summary>
    public LayerMask eventReceiverMask = -1;

    /// <summary>The touch being processed; null outside an event.</summary>
    public static MouseOrTouch currentTouch;

    /// <summary>The object last pressed; it was sent OnSelect(true).</summary>
    public static GameObject selectedObject { get; private set; }

    /// <summary>The first enabled UICamera: the one that handles events.</summary>
    public static UICamera eventHandler
    {
        get
        {
            foreach (UICamera cam in list)
                if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy) return cam;
            return null;
        }
    }

    /// <summary>The camera of the event handler.</summary>
    public static Camera mainCamera
    {
        get
        {
            UICamera handler = eventHandler;
            return handler != null ? handler.cachedCamera : null;
        }
    }

    /// <summary>The camera that saw the last event (the main UI camera until one happens).</summary>
    public static Camera currentCamera
    {
        get { return mCurrentCamera != null ? mCurrentCamera : mainCamera; }
        set { mCurrentCamera = value; }
    }

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    void OnEnable()
    {
        list.RemoveAll(c => c == null);
        list.Add(this);
    }

    void OnDisable() { list.Remove(this); }

    /// <summary>Taps go: OnPress(true), OnPress(false), then OnClick. False if go cannot receive events.</summary>
    public static bool Click(GameObject go)
    {
        if (!Press(go)) return false;
        Release(go, true);
        return true;
    }

    /// <summary>Drags go by delta: OnPress(true), OnDrag(delta), OnPress(false), no click. False if go cannot receive events.</summary>
    public static bool Drag(GameObject go, Vector2 delta)
    {
        if (!Press(go)) return false;
        DragBy(go, delta);
        Release(go, false);
        return true;
    }

    /// <summary>Presses go and keeps the touch down across frames. False if go cannot receive events or is held.</summary>
    public static bool Hold(GameObject go)
    {
        if (go == null || held.ContainsKey(go) || !Press(go)) return false;
        held[go] = currentTouch;
        currentTouch = null;
        return true;
    }

    /// <summary>Drags the touch held on go by delta. False if go is not held.</summary>
    public static bool MoveHeld(GameObject go, Vector2 delta)
    {
        MouseOrTouch touch;
        if (go == null || !held.TryGetValue(go, out touch)) return false;
        currentTouch = touch;
        DragBy(go, delta);
        currentTouch = null;
        return true;
    }

    /// <summary>Lifts the touch held on go: OnPress(false), and OnClick when it was never dragged. False if go is not held.</summary>
    public static bool Lift(GameObject go)
    {
        MouseOrTouch touch;
        if (go == null || !held.Remove(go, out touch)) return false;
        currentTouch = touch;
        Release(go, true);
        return true;
    }

    static void DragBy(GameObject go, Vector2 delta)
    {
        currentTouch.dragStarted = true;
        currentTouch.delta = delta;
        currentTouch.pos += delta;
        Notify(go, "OnDrag", delta);
    }

    static bool Press(GameObject go)
    {
        UICamera handler = HandlerFor(go);
        if (handler == null) return false;

        Camera cam = handler.cachedCamera;
        currentCamera = cam;
        currentTouch = new MouseOrTouch();
        currentTouch.pressed = go;
        currentTouch.current = go;
        if (cam != null) currentTouch.pos = cam.WorldToScreenPoint(go.transform.position);

        if (selectedObject != go)
        {
            GameObject previous = selectedObject;
            selectedObject = go;
            Notify(previous, "OnSelect", false);
            Notify(go, "OnSelect", true);
        }
        Notify(go, "OnPress", true);
        return true;
    }

    static void Release(GameObject go, bool click)
    {
        Notify(go, "OnPress", false);
        if (click && !currentTouch.dragStarted) Notify(go, "OnClick", null);
        currentTouch = null;
    }

    /// <summary>The UICamera that would hit go, or null when go is inactive, has no enabled collider, or its layer is masked out.</summary>
    static UICamera HandlerFor(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return null;
        Collider collider = go.GetComponent<Collider>();
        if (collider == null || !collider.enabled) return null;
        foreach (UICamera cam in list)
        {
            if (cam == null || !cam.enabled || !cam.gameObject.activeInHierarchy) continue;
            if ((cam.eventReceiverMask.value & (1 << go.layer)) != 0) return cam;
        }
        return null;
    }

    static void Notify(GameObject go, string message, object arg)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
    }
}
