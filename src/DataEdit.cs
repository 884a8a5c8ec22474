using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using LuaInterface;

/// <summary>
/// Reads a level data file: the XML form of a LevelDataInfo (LevelData.cs), a text asset under
/// Resources. The key says how the level editor saved the file; the game's files are plain XML
/// and read the same with either key.
/// </summary>
public class DataEdit
{
    public DataEdit(EncryptKeys key)
    {
    }

    /// <summary>
    /// Null when the file is missing or does not parse.
    /// </summary>
    public T Load<T>(string path) where T : class
    {
        TextAsset asset = Resources.Load(path) as TextAsset;
        if (asset == null)
        {
            Debugger.LogWarning("DataEdit: no data file " + path);
            return null;
        }
        try
        {
            XmlSerializer xs = new XmlSerializer(typeof(T));
            XmlTextReader xtr = new XmlTextReader(new StringReader(asset.text));
            xtr.XmlResolver = null;
            return xs.Deserialize(xtr) as T;
        }
        catch (Exception e)
        {
            Debugger.LogError("DataEdit: " + path + ": " + e.Message);
            return null;
        }
    }
}
