/*
 * Static registry of CVar instances keyed by name, persisted to CVar.xml under Unity's
 * persistentDataPath. Start reads the file if it exists and, for each record, either creates the
 * variable or overwrites the string value of one already registered. Because CVar's constructor
 * adds itself here, a variable created before Start keeps its object but takes the saved value.
 * Destroy writes every registered variable back to the file and only then empties the table.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using LuaInterface;



public static class CVarTable
{


    static public Dictionary<string, CVar> watchVarTable = new Dictionary<string, CVar>();

    static public bool IsCvarLoaded = false;

    static private string xmlFile = string.Empty;

    static CVarTable()
    {
        // The path is built once in the static constructor, before any member of the table is
        // first used.
        xmlFile = string.Format("{0}/{1}", Application.persistentDataPath, "CVar.xml");
    }

    public static void Start()
    {
        CVarConfig config = null;
        if (File.Exists(xmlFile))
        {
            using (TextReader reader = new StreamReader(xmlFile, Encoding.UTF8))
            {
                XmlSerializer xs = new XmlSerializer(typeof(CVarConfig));
                System.IO.StringReader sr = new System.IO.StringReader(reader.ReadToEnd());
                XmlTextReader xtr = new XmlTextReader(sr);
                // With no resolver, external entities or DTDs named in the file are not fetched.
                xtr.XmlResolver = null;
                config = (CVarConfig)xs.Deserialize(xtr);
                xtr.Close();
                sr.Close();
                reader.Close();
            }

            // Returning here skips setting IsCvarLoaded, so a file without a cvars list leaves it
            // false, as does a missing file.
            if (config == null || config.cvars == null)
                return;


            for (int i = 0,imax = config.cvars.Length; i < imax; ++i)
            {
                CVarInfo info = config.cvars[i];
                if (info != null)
                {
                    CVar var = CVarTable.GetWatchVar(info.name);

                    if (var == null)
                    {
                        // New variables take rom from the file; already registered ones keep their
                        // own rom flag and only take the value.
                        var = CVar.GetSafeCvar(info.name, info.value, info.rom);
                    }
                    else
                    {
                        var.StrValue = info.value;
                    }
                }
            }

            Debugger.Log("CVar Config is loaded");
            IsCvarLoaded = true;
        }
    }

    /// <summary>
    /// Builds one record per table entry, using the dictionary key as the name, serializes them to
    /// a string and writes that string to the file.
    /// </summary>
    private static void SaveCVars()
    {
        int count = watchVarTable.Count;
        var infos = new CVarInfo[count];
        int index = 0;
        foreach (KeyValuePair<string, CVar> entry in watchVarTable)
        {
            infos[index] = new CVarInfo();
            infos[index].name = entry.Key;
            infos[index].value = entry.Value.StrValue;
            infos[index].rom = entry.Value.rom;
            index++;
        }

        XmlSerializer xs = new XmlSerializer(typeof(CVarConfig));


        System.IO.StringWriter writer = new System.IO.StringWriter();
        CVarConfig config = new CVarConfig();
        config.cvars = infos;
        xs.Serialize(writer, config);

        
        // Append is false, so the whole file is replaced on every save.
        TextWriter stream = new StreamWriter(xmlFile, false, Encoding.UTF8);
        stream.Write(writer.ToString());
        stream.Flush();
        stream.Close();
    }

    //根据CVar实例加入到CVar列表中
    public static void AddWatchVar(CVar var)
    {
        // Indexer assignment replaces an entry of the same name rather than throwing, as Add
        // would.
        watchVarTable[var.name] = var;
    }

    //根据名字从列表中移除CVar
    public static void RemoveWatchVar(string name)
    {
        watchVarTable.Remove(name);
    }

    //获取CVar实例，可能为null
    public static CVar GetWatchVar(string name)
    {
        CVar var = null;
        // TryGetValue leaves var null when the name is absent, so callers must check for null.
        watchVarTable.TryGetValue(name, out var);
        return var;
    }

    public static bool HasCVar(string name)
    {
        return watchVarTable.ContainsKey(name);
    }

    public static int GetWatchVarCount()
    {
        return watchVarTable.Count;
    }

    public static void Destroy()
    {
        // Saving must happen before Clear, or the file would be written with no entries.
        IsCvarLoaded = false;

        SaveCVars();
        watchVarTable.Clear();
    }
}
