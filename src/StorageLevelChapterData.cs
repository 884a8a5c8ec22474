/*
 * Progress for one chapter at one difficulty, stored under Key plus UniqueID as a packed string of
 * chapter, difficulty and completion state. Load reads the three values in the order Save writes
 * them, so both must change together.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class StorageLevelChapterData
    {
    public ObscuredString Key { get; private set; }

    public ObscuredInt UniqueID { get; private set; }

         
    public ObscuredInt Chapter;
    public ObscuredInt Diffcult;
    public ObscuredInt CompoleteState;
    public void SetKeyAndUniqueID(ObscuredString key, ObscuredInt uniqueID)
    {
        UniqueID = uniqueID;
        Key = key;
    }

    public void Load(ObscuredString key, ObscuredInt uniqueID)
    {
        SetKeyAndUniqueID(key, uniqueID);
        // A missing or malformed entry makes int.Parse or the array index throw instead of loading
        // defaults.
        string[] tmp = LocalStorageHelper.StringToArray(ObscuredPrefs.GetString(Key + UniqueID.ToString()));
        Chapter = int.Parse(tmp[0]);
        Diffcult = int.Parse(tmp[1]);
        CompoleteState = int.Parse(tmp[2]);
    }
    public void Save()
    {
        ObscuredPrefs.SetString(Key + UniqueID.ToString(), LocalStorageHelper.ArrayToString(Chapter, Diffcult, CompoleteState));
    }
}
