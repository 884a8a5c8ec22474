/*
 * Holds fixed default input bindings and picks one table by matching a device name. Each table is
 * an array of 17 JoyInput entries built from Unity KeyCodes with no joystick axis. EmptyDefaults
 * labels the slot order and leaves every slot unbound. supportedGpads pairs a name fragment with a
 * table, and HasConfig and GetConfig both scan it in order, falling back to false or
 * EmptyDefaults.
 */
using UnityEngine;

public class GamepadDefaultMappings
{
  static JoyInput[] EmptyDefaults = new JoyInput[]
  {
        new JoyInput(KeyCode.None, JoystickAxis.NONE), // A - Interact
        new JoyInput(KeyCode.None, JoystickAxis.NONE), // B - Cancel
        new JoyInput(KeyCode.None, JoystickAxis.NONE), // X - Inventory bag
        new JoyInput(KeyCode.None, JoystickAxis.NONE), // Y - Inventory quest
        new JoyInput(KeyCode.None, JoystickAxis.NONE),  // L1

        new JoyInput(KeyCode.None, JoystickAxis.NONE),  // R1
        new JoyInput(KeyCode.None, JoystickAxis.NONE),  // L2
        new JoyInput(KeyCode.None, JoystickAxis.NONE),  // R2
        new JoyInput(KeyCode.None, JoystickAxis.NONE), // Health potion
        new JoyInput(KeyCode.None, JoystickAxis.NONE), // Mana potion
        new JoyInput(KeyCode.None, JoystickAxis.NONE), // Stamina potion
        new JoyInput(KeyCode.None, JoystickAxis.NONE), // Special ability

        new JoyInput(KeyCode.None, JoystickAxis.NONE), // Menu pause

        new JoyInput(KeyCode.None, JoystickAxis.NONE), // Dpad Horizontal
        new JoyInput(KeyCode.None, JoystickAxis.NONE), // Dpad Vertical

        new JoyInput(KeyCode.None, JoystickAxis.NONE), // Player control horizontal
        new JoyInput(KeyCode.None, JoystickAxis.NONE)  // Player control vertical
  };

  /// <summary>
  /// Slots 11 to 14 hold D, W, A and S, and slots 15 and 16 hold Mouse6 and Mouse5, in the same
  /// positions as the labelled entries of EmptyDefaults.
  /// </summary>
  static JoyInput[] KeyboardDefaultGenaral = new JoyInput[]
  {
        new JoyInput(KeyCode.Mouse0,      JoystickAxis.NONE), // A - Interact
        new JoyInput(KeyCode.R,           JoystickAxis.NONE), // B - Cancel
        new JoyInput(KeyCode.LeftShift,   JoystickAxis.NONE), // X - Inventory bag
        new JoyInput(KeyCode.Space,       JoystickAxis.NONE), // Y - Inventory quest
        new JoyInput(KeyCode.Q,           JoystickAxis.NONE),  // L1

        new JoyInput(KeyCode.None,   JoystickAxis.NONE),  // R1
        new JoyInput(KeyCode.None,   JoystickAxis.NONE),  // L2
        new JoyInput(KeyCode.None,   JoystickAxis.NONE),  // R2
        new JoyInput(KeyCode.Alpha1, JoystickAxis.NONE), // Health potion
        new JoyInput(KeyCode.Alpha2, JoystickAxis.NONE), // Mana potion
        new JoyInput(KeyCode.Alpha3, JoystickAxis.NONE), // Stamina potion

        new JoyInput(KeyCode.D, JoystickAxis.NONE),
        new JoyInput(KeyCode.W, JoystickAxis.NONE),

        new JoyInput(KeyCode.A, JoystickAxis.NONE),
        new JoyInput(KeyCode.S, JoystickAxis.NONE),

        new JoyInput(KeyCode.Mouse6, JoystickAxis.NONE),
        new JoyInput(KeyCode.Mouse5, JoystickAxis.NONE)
  };

    /// <summary>
    /// Same layout as KeyboardDefaultGenaral with six letter keys replaced by World key codes; the
    /// mouse, LeftShift, Space and Alpha bindings are unchanged.
    /// </summary>
    static JoyInput[] KeyboardDefaultOSXRussian = new JoyInput[]
  {
        new JoyInput(KeyCode.Mouse0,      JoystickAxis.NONE), // A - Interact
        new JoyInput(KeyCode.World14,     JoystickAxis.NONE), // B - Cancel
        new JoyInput(KeyCode.LeftShift,   JoystickAxis.NONE), // X - Inventory bag
        new JoyInput(KeyCode.Space,       JoystickAxis.NONE), // Y - Inventory quest
        new JoyInput(KeyCode.World11,     JoystickAxis.NONE),  // L1

        new JoyInput(KeyCode.None,   JoystickAxis.NONE),  // R1
        new JoyInput(KeyCode.None,   JoystickAxis.NONE),  // L2
        new JoyInput(KeyCode.None,   JoystickAxis.NONE),  // R2
        new JoyInput(KeyCode.Alpha1, JoystickAxis.NONE), // Health potion
        new JoyInput(KeyCode.Alpha2, JoystickAxis.NONE), // Mana potion
        new JoyInput(KeyCode.Alpha3, JoystickAxis.NONE), // Stamina potion

        new JoyInput(KeyCode.World2, JoystickAxis.NONE),
        new JoyInput(KeyCode.World12, JoystickAxis.NONE),

        new JoyInput(KeyCode.World0, JoystickAxis.NONE),
        new JoyInput(KeyCode.World1, JoystickAxis.NONE),

        new JoyInput(KeyCode.Mouse6, JoystickAxis.NONE),
        new JoyInput(KeyCode.Mouse5, JoystickAxis.NONE)
  };

  /// <summary>
  /// Pairs a substring to look for in a device name with the binding table returned for it.
  /// </summary>
  struct GpadConfig
  {
    public string idName;
    public JoyInput[] defaults;

    public GpadConfig(string id, JoyInput[] inputs)
    {
      this.idName = id;
      this.defaults = inputs;
    }
  };

  /// <summary>
  /// An instance field, so the keyboard table is chosen from
  /// InputDriverKeyboard.IsOSXRussianWrongKeyCodesKeyboard when each GamepadDefaultMappings object
  /// is constructed; a later change to the flag does not affect an existing object.
  /// </summary>
  GpadConfig[] supportedGpads = new GpadConfig[]
  {
    new GpadConfig("Keyboard", (InputDriverKeyboard.IsOSXRussianWrongKeyCodesKeyboard ? KeyboardDefaultOSXRussian : KeyboardDefaultGenaral)),
  };

  public bool HasConfig(string gpadName)
  {
    if (gpadName == null) return false;
    for(int i=0; i<supportedGpads.Length; ++i)
    {
      // Matching is a case-sensitive substring test: "USB Keyboard" matches the "Keyboard" entry
      // while "keyboard" does not, and the first matching entry wins.
      if (gpadName.Contains(supportedGpads[i].idName))
      {
          return true;
      }
    }
    return false;
  }

  public JoyInput[] GetConfig(string gpadName)
  {
    // A null name returns the unbound table rather than throwing.
    if (gpadName == null) return EmptyDefaults;
    for(int i=0; i<supportedGpads.Length; ++i)
    {
      if (gpadName.Contains(supportedGpads[i].idName))
      {
        // The shared static array is returned, not a copy, so writing to its elements changes the
        // defaults for every caller.
        return supportedGpads[i].defaults;
      }
    }
    return EmptyDefaults;
  }

  /// <summary>
  /// Returns the same shared array that GetConfig falls back to.
  /// </summary>
  public JoyInput[] GetEmptyConfig()
  {
    return EmptyDefaults;
  }
}
