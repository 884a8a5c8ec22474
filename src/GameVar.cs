/*
 * Holds a named setting backed by obscured player prefs, keeping string, int, float and bool views
 * of one value. GetSafeGvar returns the cached instance for a name, or builds one from the stored
 * string and falls back to the default; Start must run first because it creates the table. Writing
 * any typed property rewrites the other views and persists the string.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
/// <summary>
/// 游戏变量
/// </summary>
public class GameVar
{
    public ObscuredString VarKey;

    ObscuredInt integer;
    ObscuredFloat floating;
    ObscuredBool boolean;
    ObscuredString strValue;

    public GameVar(ObscuredString name, ObscuredString value)
    {
        VarKey = name;
        
        // Stored text wins; the passed default applies only when the key has no saved value.
        ObscuredString tempvalue = ObscuredPrefs.GetString(VarKey, value);

        SetValue(tempvalue);
    }

    static Dictionary<string, GameVar> gvarTable;
    public static void Start()
    {
        gvarTable = new Dictionary<string, GameVar>();
    }

    public static void Destroy()
    {
        gvarTable.Clear();
    }

    public ObscuredString StrValue
    {
        get
        {
            return strValue;
        }
        set
        {
            SetValue(value);
            ObscuredPrefs.SetString(VarKey, value);
        }
    }

    public ObscuredFloat Floating
    {
        get { return floating; }
        set { floating = value;
        // Example: setting 1.7 truncates integer to 1, which also makes boolean true, then stores
        // "1.7", which SetValue parses back into floating.
        integer = (ObscuredInt)(int)floating;
        boolean = (ObscuredBool)(integer == 1);
        StrValue = value.ToString() ;
        }
    }

    public ObscuredInt Integer
    {
        get { return integer; }
        set { integer = value ;
        floating = (ObscuredFloat)(float)integer ;
        boolean = (ObscuredBool)(integer == 1);
        StrValue = value.ToString() ;
        }
    }

    public ObscuredBool Boolean
    {
        get { return boolean; }
        set { boolean = value ;
        // Setting true stores "True", which SetValue lowercases before matching.
        integer = (ObscuredInt)(boolean ? 1 : 0);
        floating = (ObscuredFloat)(float)integer ;
        StrValue = value.ToString() ;
        }
    }

    /// <summary>
    /// Fills only the field that matches the text's form and leaves the others as they were: "true"
    /// or "false" set boolean, text with a dot after the first character sets floating, and
    /// anything else goes to int.Parse. A parse failure, such as ".5", zeroes all three typed
    /// fields but keeps strValue.
    /// </summary>
    void SetValue(string param)
    {
        try
        {
            strValue = param;
            param = param.ToLower();
            if (param == "true")
                boolean = (ObscuredBool)true;
            else if (param == "false")
                boolean = (ObscuredBool)false;
            else if (param.IndexOf('.') > 0)
                floating = (ObscuredFloat)float.Parse(param);
            else
                integer = (ObscuredInt)int.Parse(param);
        }
        catch
        {
            integer = (ObscuredInt)0;
            floating = (ObscuredFloat)0f;
            boolean = (ObscuredBool)false;
        }
    }

    public static GameVar GetSafeGvar(string name, string defaultValue = null)
    {
        GameVar gvar = null;
        if (!gvarTable.TryGetValue(name, out gvar))
        {
            gvar = new GameVar(name, defaultValue);
            gvarTable.Add(name, gvar);
        }
        return gvar;
    }

    public static GameVar GetSafeGvar(string name, int defaultValue = 0)
    {
        return GetSafeGvar(name, defaultValue.ToString());
    }

    public static GameVar GetSafeGvar(string name, float defaultValue = 0f)
    {
        return GetSafeGvar(name, defaultValue.ToString());
    }

    public static GameVar GetSafeGvar(string name, bool defaultValue = false)
    {
        return GetSafeGvar(name, defaultValue.ToString());
    }
}
