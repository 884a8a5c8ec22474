/*
 * Writes a record's fields as one '&'-separated string and splits such strings back. It also keeps
 * a single, lazily built registry of storage models keyed by GoodsFactory.Types.
 * LocalStorageMgr.Instance builds the registry on first access. Each model is loaded under its
 * enum member's name, either all at once by LoadAll or on demand by GetLocalData, and SaveAll
 * writes every registered model back. Record classes pair ArrayToString in Save with StringToArray
 * in Load, so fields must be written and parsed in the same order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;

public class LocalStorageHelper
{
    public const char RowSplit = '#';
    public const char ColSplit = '&';

    public static string ArrayToString(params object[] arg)
    {
        // Joins with '&', so any value whose text contains '&' would come back from StringToArray
        // as extra fields.
        return JointObject(ColSplit, arg);
    }

    public static string JointObject(char c, params object[] arg)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < arg.Length; i++)
        {
            // There is no separator before the first value: (3, 7) gives "3&7", and an empty
            // argument list gives an empty string. A null element throws on ToString.
            if (i == 0)
            {
                builder.Append(arg[i].ToString());
            }
            else
            {
                builder.Append(c);
                builder.Append(arg[i].ToString());
            }
        }
        return builder.ToString();
    }

    public static string[] StringToArray(string data)
    {
        return ParseObject(ColSplit, data);
    }

    public static string[] ParseObject(char c, string data)
    {
        // string.Split keeps empty pieces, so an empty string returns one empty element and "3&&7"
        // returns three elements; null data throws.
        string[] arrStr = data.Split(c);
        return arrStr;
    }
}

public class LocalStorageMgr
{
    private static LocalStorageMgr m_Instance;
    public static LocalStorageMgr Instance
    {
        get
        {
            // The instance is created and initialised on first access, so Storages is filled
            // before any caller sees it.
            if (m_Instance == null)
            {
                m_Instance = new LocalStorageMgr();
                m_Instance.Initialize();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Keyed by the int value of GoodsFactory.Types. Types members with no entry here
    /// (TFire_TempGun, TFire_RMB, TFire_Honor, TFire_TASK) are never loaded or saved.
    /// </summary>
    public Dictionary<int, StorageModel> Storages = null;
    public void Initialize()
    {
        // Adding the same key twice throws ArgumentException, so each Types value may appear only
        // once. The model class chosen for a key decides which T GetLocalData<T> can return for
        // it.
        Storages = new Dictionary<int, StorageModel>();
        Storages.Add((int)GoodsFactory.Types.TFire_UID, new StorageModel());
        Storages.Add((int)GoodsFactory.Types.TFire_Diamond, new StorageModel());
        Storages.Add((int)GoodsFactory.Types.TFire_Gold, new StorageModel());
        Storages.Add((int)GoodsFactory.Types.TFire_Gun, new StorageGunModel());
        Storages.Add((int)GoodsFactory.Types.TFire_Item, new StorageItemModel());
        Storages.Add((int)GoodsFactory.Types.TFire_Role, new StorageRoleModel());
        Storages.Add((int)GoodsFactory.Types.TFire_VIP, new StorageModel());
        Storages.Add((int)GoodsFactory.Types.TFire_LEVEL, new StorageLevelModel());
        Storages.Add((int)GoodsFactory.Types.TFire_SignDay, new StorageModel());
        Storages.Add((int)GoodsFactory.Types.TFire_SignTime, new StorageModel());
        Storages.Add((int)GoodsFactory.Types.TFire_NickName, new StorageModel());
        Storages.Add((int)GoodsFactory.Types.TFire_Last_Score, new StorageModel());
        Storages.Add((int)GoodsFactory.Types.TFire_Max_Score, new StorageModel());
        Storages.Add((int)GoodsFactory.Types.TFire_Enter_Wave, new StorageModel());
        Storages.Add((int)GoodsFactory.Types.TFire_Max_Wave, new StorageModel());
        Storages.Add((int)GoodsFactory.Types.TFire_EXP, new StorageModel());
        Storages.Add((int)GoodsFactory.Types.TFire_EXPLevel, new StorageModel());
        Storages.Add((int)GoodsFactory.Types.TFire_TaskState, new StorageTaskStateModel());
        Storages.Add((int)GoodsFactory.Types.TFire_Active, new StorageModel());
        Storages.Add((int)GoodsFactory.Types.TFire_BuyGoods, new StorageBuyGoodsModel());
        Storages.Add((int)GoodsFactory.Types.TFire_LevelChapter, new StorageLevelChapterModel());
        Storages.Add((int)GoodsFactory.Types.TFire_FirstDeath, new StorageModel());
        Storages.Add((int)GoodsFactory.Types.TFire_TaskTime, new StorageModel());
        Storages.Add((int)GoodsFactory.Types.TFire_VipGetRewardTime, new StorageModel());
        Storages.Add((int)GoodsFactory.Types.TFire_PushGunStep, new StorageModel());

        Storages.Add((int)GoodsFactory.Types.TFire_GuideData, new StorageGuideDataModel());
        Storages.Add((int)GoodsFactory.Types.TFire_LastBattleUseGun, new StorageModel());
        Storages.Add((int)GoodsFactory.Types.TFire_Athletics, new StorageAthleticsModel());
    }

    public void UnInitialize()
    {
        // After this the dictionary is empty, so GetLocalData returns null until Initialize runs
        // again.
        Storages.Clear();
    }
    public void LoadAll()
    {
        // Loads each registered model under its enum name; for example, key 31 loads under
        // "TFire_Athletics". This reloads models even if they are already loaded.
        for (int i = 0; i < (int)GoodsFactory.Types.Count; i++)
        {
            StorageModel storage = null;
            if (Storages.TryGetValue(i, out storage))
            {
                GoodsFactory.Types typeString = (GoodsFactory.Types)i;
                storage.Load(typeString.ToString());
            }
        }
    }
    public void SaveAll()
    {
        for (int i = 0; i < (int)GoodsFactory.Types.Count; i++)
        {
            StorageModel storage = null;
            if (Storages.TryGetValue(i, out storage) && storage != null)
            {
                storage.Save();
            }
        }
    }

    #region 对外接口
    public T GetLocalData<T>(GoodsFactory.Types type) where T : StorageModel
    {
        StorageModel storage = null;
        if (Storages.TryGetValue((int)type, out storage))
        {
            // A model is loaded on first request only, using the same enum-name key as LoadAll.
            if (!storage.IsLoad)
            {
                storage.Load(type.ToString());
            }
            // Returns null when the registered model is not a T, as well as when the type has no
            // entry.
            return storage as T;
        }
        return null;
    }
    #endregion
}
