/*
 * Base save model that keeps one string under SaveKey. Load must run before Save or Clear so that
 * SaveKey is set. List models override Load and Save to store a record count under that key
 * instead.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
public class StorageModel
{
    public ObscuredString SaveKey;
    public ObscuredString SaveValue;
	public bool IsLoad;
	public virtual void Load(string key)
    {
		IsLoad = true;
		SaveKey =key;
        SaveValue = ObscuredPrefs.GetString(SaveKey);
    }
    public virtual void Save()
    {
        ObscuredPrefs.SetString(SaveKey, SaveValue);
    }
    public virtual void Clear( )
    {
        SaveValue = string.Empty; 
        ObscuredPrefs.SetString(SaveKey, SaveValue);
    }
}
