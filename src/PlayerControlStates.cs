using UnityEngine;

/// <summary>
/// One agent's control input between the input sources and the component that applies it: a
/// move (world direction and force), a view turn (pitch and yaw to add), fire and use. The
/// applying component zeroes the move and view after reading them each frame. While input is
/// disabled nothing is kept. With the mouse enabled, the left button works the fire delegates.
/// </summary>
public class PlayerControlStates
{
    public delegate void ControlDelegate();

    public class MoveState
    {
        public bool Enabled;
        public Vector3 Direction;
        public float Force;

        public void ZeroInput()
        {
            Direction = Vector3.zero;
            Force = 0f;
        }
    }

    public class ViewState
    {
        public bool Enabled;
        public float PitchAdd;
        public float YawAdd;

        public void ZeroInput()
        {
            PitchAdd = 0f;
            YawAdd = 0f;
        }
    }

    public Agent Owner { get; private set; }

    public MoveState Move = new MoveState();
    public ViewState View = new ViewState();
    public bool Fire;
    public bool Use;

    public ControlDelegate FireDownDelegate;
    public ControlDelegate FireUpDelegate;

    private bool inputEnabled;
    private bool mouseEnabled;
    private bool mouseFiring;

    public PlayerControlStates(Agent owner)
    {
        Owner = owner;
    }

    public void Start()
    {
        Move.ZeroInput();
        View.ZeroInput();
        Fire = false;
        Use = false;
        EnableInput();
    }

    public void EnableInput()
    {
        inputEnabled = true;
        Move.Enabled = true;
        View.Enabled = true;
    }

    public void DisableInput()
    {
        inputEnabled = false;
        Move.Enabled = false;
        View.Enabled = false;
        if (Fire && FireUpDelegate != null)
        {
            FireUpDelegate();
        }
        Fire = false;
    }

    public void EnableMouse(bool enable)
    {
        mouseEnabled = enable;
    }

    public void Update()
    {
        if (!inputEnabled)
        {
            Move.ZeroInput();
            View.ZeroInput();
            Use = false;
            return;
        }

        if (mouseEnabled)
        {
            bool down = Input.GetMouseButton(0);
            if (down && !mouseFiring)
            {
                mouseFiring = true;
                if (FireDownDelegate != null) FireDownDelegate();
            }
            else if (!down && mouseFiring)
            {
                mouseFiring = false;
                if (FireUpDelegate != null) FireUpDelegate();
            }
        }
    }
}
