/*
 * XML-serializable shapes: a config holds an array of records, each a name, a string value and a
 * read-only flag.
 */
using UnityEngine;

[System.Serializable]
public class CVarInfo
{
    public string name;
    public string value;
    public bool rom;
}

[System.Serializable]
public class CVarConfig
{
    public CVarInfo[] cvars;

}
