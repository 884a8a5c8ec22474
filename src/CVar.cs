/*
 * A named variable that keeps one value in four cached forms (int, float, bool, string), so
 * readers never re-parse it, and registers itself in CVarTable when constructed. The constructors
 * are private, so new instances come from the GetSafeCvar overloads, which return the variable
 * already registered under a name or build a new one. Setting any typed property rewrites all four
 * caches, while setting the string goes through SetValue, which picks the type from the text.
 */
using UnityEngine;

public class CVar
{
    //CVar名字
    public string name = "UnSet"; 
    //CVar的值，以下几个属性是为了避免反复转换CVar的数值类型而做的优化处理
    private int integer;

    private float floating;

    private bool boolean;

    private string strValue;

    //是否只读
    public bool rom = false;

    public string StrValue
    {
        get { return this.strValue; }
        set { this.SetValue(value); }
    }

    public float Floating
    {
        get
        {
            return this.floating;
        }
        set
        {
            this.floating = value;
            // The cast truncates toward zero: 1.9 gives integer 1 and boolean true, 0.5 gives 0
            // and false; boolean is true only when the truncated integer is exactly 1, so 2 reads
            // as false.
            this.integer = (int)(this.floating);
            this.boolean = (this.integer == 1);
            this.strValue = value.ToString();
        }
    }

    public int Integer
    {
        get
        {
            return this.integer;
        }
        set
        {
            this.integer = value;
            this.floating = this.integer;
            this.boolean = (this.integer == 1);
            this.strValue = value.ToString();
        }
    }

    public bool Boolean
    {
        get
        {
            return this.boolean;
        }
        set
        {
            this.boolean = value;
            this.integer = this.boolean ? 1 : 0;
            this.floating = this.integer;
            // strValue becomes "True" or "False", which SetValue lower-cases and parses back to
            // the same bool.
            this.strValue = value.ToString();
        }
    }

    private CVar(string name, string value)
        : this(name, value, false)
    {
    }

    //构造函数，name为名字，value为值（字符串）
    private CVar(string name, string value, bool rom)
    {
        this.name = name;
        this.rom = rom;
        this.SetValue(value);
        // The table is keyed by name with indexer assignment, so this replaces any variable
        // already registered under the same name.
        CVarTable.AddWatchVar(this);
    }

    //设置CVar的值
    private void SetValue(string param)
    {
        try
        {
            // The raw text is stored first, but on success the typed setters below overwrite it
            // with their own ToString form, so "007" ends up as "7".
            this.strValue = param;
            param = param.ToLower();
            if (param == "true")
            {
                this.Boolean = true;
            }
            else if (param == "false")
            {
                this.Boolean = false;
            }
            else if (param.IndexOf('.') > 0)
            {
                this.Floating = float.Parse(param);
            }
            else
            {
                this.Integer = int.Parse(param);
            }
        }
        catch
        {
            this.integer = 0;
            this.floating = 0;
            this.boolean = false;
        }
    }

    public static CVar GetSafeCvar(string name, string value)
    {
        return GetSafeCvar(name, value, false);
    }

    //根据名字获取CVar实例，如果没有找到就创建
    public static CVar GetSafeCvar(string name, string value, bool rom)
    {
        // An existing variable is returned unchanged: its value is not replaced, and unlike the
        // typed overloads this one leaves its rom flag as it is.
        CVar cvar = CVarTable.GetWatchVar(name);
        if (cvar == null)
        {
            cvar = new CVar(name, value, rom);
        }
        return cvar;
    }

    public static CVar GetSafeCvar(string name, bool value)
    {
        return GetSafeCvar(name, value, false);
    }

    public static CVar GetSafeCvar(string name, bool value, bool rom)
    {
        CVar cvar = CVarTable.GetWatchVar(name);
        if (cvar == null)
        {
            cvar = new CVar(name, value.ToString(), rom);
            // The constructor already parsed value.ToString(); setting Boolean writes the typed
            // value directly into every cache.
            cvar.Boolean = value;
        }
        // rom can only be raised here, never cleared, so passing false keeps an existing read-only
        // flag.
        cvar.rom = rom ? true : cvar.rom;
        return cvar;
    }

    public static CVar GetSafeCvar(string name, int value)
    {
        return GetSafeCvar(name, value, false);
    }

    public static CVar GetSafeCvar(string name, int value, bool rom)
    {
        CVar cvar = CVarTable.GetWatchVar(name);
        if (cvar == null)
        {
            cvar = new CVar(name, value.ToString(), rom);
            cvar.Integer = value;
        }
        cvar.rom = rom ? true : cvar.rom;
        return cvar;
    }

    public static CVar GetSafeCvar(string name, float value)
    {
        return GetSafeCvar(name, value, false);
    }

    public static CVar GetSafeCvar(string name, float value, bool rom)
    {
        CVar cvar = CVarTable.GetWatchVar(name);
        if (cvar == null)
        {
            cvar = new CVar(name, value.ToString(), rom);
            // Only the float field is written here; the other caches come from the constructor
            // parsing value.ToString(), so 2f (text "2", no dot) is parsed as the integer 2.
            cvar.floating = value;
        }
        cvar.rom = rom ? true : cvar.rom;
        return cvar;
    }

    //根据名字获取CVar实例
    private static CVar GetCvar(string name)
    {
        return CVarTable.GetWatchVar(name);
    }
}
