using System.Collections.Generic;
using System.Globalization;

public static class Utility
{
    public static string Format(string format, params object[] args)
    {
        return string.Format(format, args);
    }

    /// <summary>
    /// A comma-separated list from a config table: "1,2,3". An empty text gives an empty list.
    /// </summary>
    public static List<int> Str2IntList(string str)
    {
        List<int> list = new List<int>();
        if (string.IsNullOrEmpty(str))
        {
            return list;
        }
        string[] parts = str.Split(',');
        for (int i = 0; i < parts.Length; i++)
        {
            list.Add(int.Parse(parts[i].Trim(), CultureInfo.InvariantCulture));
        }
        return list;
    }

    /// <summary>
    /// A comma-separated list from a config table: "0.5,2". An empty text gives an empty list.
    /// </summary>
    public static List<float> Str2FloatList(string str)
    {
        List<float> list = new List<float>();
        if (string.IsNullOrEmpty(str))
        {
            return list;
        }
        string[] parts = str.Split(',');
        for (int i = 0; i < parts.Length; i++)
        {
            list.Add(float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture));
        }
        return list;
    }
}
