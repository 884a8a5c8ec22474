/*
 * Declares attributes placed on fields, enums, classes and structs to steer how data is named,
 * shown and edited: captions, file pickers, sliders, text areas, fixed or sized arrays, read-only
 * fields and conditional display. Each class only holds the values given to its constructor or
 * setters, and acting on them is left to code that reads the attributes from annotated types. Most
 * allow several instances per target, while IndicateShow, IntEnum, ButtonFoldout, ReadOnly and
 * FieldAsName allow only one.
 */
using System;

/// <summary>
/// Carries no data, so its presence on a field or enum is the whole signal.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Enum, AllowMultiple = true)]
public class Omit : System.Attribute
{
    public Omit()
    {
    }
}

/// <summary>
/// set name/caption for the Cs/Csv file
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = true)]
public class StaticCaption : System.Attribute
{
    private string m_strCaption;
    /// <summary>
    /// The caption is set here, and the Value setter can replace it later.
    /// </summary>
    public StaticCaption(string strCaption)
    { m_strCaption = strCaption; }
    public string Value { get { return m_strCaption; } set { m_strCaption = value; } }
}

/// <summary>
/// file selecting dialog
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class SelectFile : System.Attribute
{
    private FileType m_Type;
    /// <summary>
    /// The file type goes through the Value setter, so it is stored the same way as a later
    /// assignment.
    /// </summary>
    public SelectFile(FileType type)
    {
        Value = type;
    }

    public FileType Value
    {
        get { return m_Type; }
        set { m_Type = value; }
    }
}
/// <summary>
/// Text
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class TextArea : System.Attribute
{
    public TextArea()
    {
    }
}
/// <summary>
/// fixedarray have no New/Delete Button
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class FixedArray : System.Attribute
{
    public FixedArray()
    {
    }
}
/// <summary>
/// inspector value can be NULL
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class NewField : System.Attribute
{
    public NewField()
    { }
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class Slider : System.Attribute
{
    private float m_fMin;
    private float m_fMax;
    /// <summary>
    /// The bounds are stored as given, with no check that fMin is below fMax.
    /// </summary>
    public Slider(float fMin, float fMax)
    {
        Max = fMax;
        Min = fMin;
    }
    public float Min
    {
        get { return m_fMin; }
        set { m_fMin = value; }
    }
    public float Max
    {
        get { return m_fMax; }
        set { m_fMax = value; }
    }
}

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Struct | AttributeTargets.Class, AllowMultiple = true)]
public class EditDetail : System.Attribute
{
    /// <summary>
    /// Stays null until SetEditor is called, and GetEditor returns whatever editor was set last.
    /// </summary>
    private DataEdit m_ed;
    public EditDetail()
    {
    }
    public void SetEditor(DataEdit ed)
    {
        m_ed = ed;
    }
    public DataEdit GetEditor()
    {
        return m_ed;
    }
}

/// <summary>
/// A pure marker allowed on fields, structs and classes.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Struct | AttributeTargets.Class, AllowMultiple = true)]
public class ShowEmptyArray : System.Attribute
{ 
}

/// <summary>
/// 要求 Value 一定不能 和序列相同，如各职业编号不能相同，id表示 枚举 类型值，此只能标记在 枚举的成员上，如修饰主角各职业的编号（DefaultValue表示默认值，未知则填 -1）
/// 然后运行时检查各个职业编号确保不一样
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class EnumMutex : System.Attribute
{
    private int m_id;
    private int m_iValue;
    private int m_iDefaultValue;
    /// <summary>
    /// The attribute only stores these three numbers, so any comparison of values across enum
    /// members happens in the code that reads them.
    /// </summary>
    public EnumMutex(int id, int iValue, int iDefaultValue)
    {
        m_id = id;
        m_iValue = iValue;
        m_iDefaultValue = iDefaultValue;
    }
    public int Id { get { return m_id; } }
    public int Value { get { return m_iValue; } }
    public int DefaultValue { get { return m_iDefaultValue; } }
}

/// <summary>
/// ID表示某枚举类型编号，不是enum自动为0开始编号，Value 表示枚举值，当枚举的成员为 Value， 显示此成员对应的变量（模拟条件 id==value 才显示 此成员）
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class IndicateShow : System.Attribute
{
    private int m_id;
    private int m_iValue;
    private Indicate m_eIndicate;
    private bool m_bIndicate;
    /// <summary>
    /// Only this constructor sets m_bIndicate, so IsIndicate reports which constructor was used:
    /// IndicateShow(3, 2) gives IsIndicate true and Value 2, while IndicateShow(3,
    /// Indicate.HIDE_EQUAL) gives IsIndicate false and Value 0.
    /// </summary>
    public IndicateShow(int id, int iValue)
    {
        m_id = id;
        m_iValue = iValue;
        m_bIndicate = true;
    }
    /// <summary>
    /// Leaves m_iValue at 0 and m_bIndicate false, so readers should use IndicateFlag rather than
    /// Value for attributes built this way.
    /// </summary>
    public IndicateShow(int id, Indicate indicate)
    {
        m_id = id;
        m_eIndicate = indicate;
    }
    public bool IsIndicate()
    {
        return m_bIndicate;
    }
    public enum Indicate
    {
        SHOW_EQUAL,
        HIDE_EQUAL
    }
    public int Id { get { return m_id; } }
    public int Value { get { return m_iValue; } }
    public Indicate IndicateFlag { get { return m_eIndicate; } }
}

/// <summary>
/// 指定数组的大小，此大小可以来自某枚举类型编号的元素数或者某个int成员值，(省略Size， Size=元素的个数; 参数为0,则Size=元素的个数;参数为负数,则Size = 映射的值())
/// id >=0，表示枚举编号获得枚举的成员数， 或是配合 IndicateShow 的 id 使用求此数组大小， id <0 表示求此数组大小
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class CacheSize : System.Attribute
{
    private int m_id;
    private int m_iSize;
    /// <summary>
    /// Size is not set by the constructor, so it starts at 0 until its setter is called.
    /// </summary>
    public CacheSize(int id)
    {
        m_id = id;
    }
    public int Id { get { return m_id; } }
    public int Size { get { return m_iSize; } set { m_iSize = value; } }
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
class CacheArray : System.Attribute
{
    private int m_id;
    private int m_iSize;
    public CacheArray(int id)
    {
        m_id = id;
    }
    public int Id { get { return m_id; } }
    public int Size { get { return m_iSize; } set { m_iSize = value; } }
}
/// <summary>
/// With no AttributeUsage, it can go on any target, once per target, and it only keeps the given
/// Type.
/// </summary>
class IntEnum : System.Attribute
{
    private System.Type m_emType;
    public IntEnum(System.Type emType)
    {
        m_emType = emType;
    }
    public System.Type EmType { get { return m_emType; } }
}

/// <summary>
/// An empty marker that, lacking AttributeUsage, can be placed on any target.
/// </summary>
public class ButtonFoldout : System.Attribute
{ }

[AttributeUsage(AttributeTargets.Field)]
public class ReadOnly : System.Attribute
{
    private bool m_bShowTip;
    /// <summary>
    /// ShowTip is fixed at construction because it has no setter.
    /// </summary>
    public ReadOnly(bool bShowTipe)
    { m_bShowTip = bShowTipe; }
    public bool ShowTip { get { return m_bShowTip; } }
}

/// <summary>
/// set field inspector'name as field's value
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
public class FieldAsName : System.Attribute
{
    private int m_index;
    /// <summary>
    /// The index is fixed at construction and read back through Index.
    /// </summary>
    public FieldAsName(int fieldIndex)
    { m_index = fieldIndex; }
    public int Index { get { return m_index; } }
}
