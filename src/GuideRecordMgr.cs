/*
 * Stores guide progress and one-time counters in a locally saved model under integer keys, loaded
 * once when the singleton is first used. Key 1 holds the last finished step. Keys 2 to 8 hold
 * counters that the Add methods increase by reading, adding and writing back. Getters return 0 for
 * a missing key. CheckParam turns an activation string into a check against one of these stored
 * values through the GuideRecordSaveTypes enum.
 */
using UnityEngine;
using System;

public class GuideRecordMgr
{
    private StorageGuideDataModel guideDataModel;
    private static GuideRecordMgr m_Instance;
    public static GuideRecordMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GuideRecordMgr();
                // Init runs right after construction, so the model is loaded before any caller
                // uses the instance; a plain new GuideRecordMgr() has no model.
                m_Instance.Init();
            }
            return m_Instance;
        }
    }
    public GuideRecordMgr()
    {
    }
    public void Init()
    {
        guideDataModel = LocalStorageMgr.Instance.GetLocalData<StorageGuideDataModel>(GoodsFactory.Types.TFire_GuideData);
    }
    /// <summary>
    /// 记录进度
    /// </summary>
    /// <param name="setp"></param>
    public void SetGuideStep(int setp)
    {
        // Writes the step outright rather than adding to it.
        guideDataModel.AddLocalData(1, setp);
    }
    /// <summary>
    /// 玩家购买枪械
    /// </summary>
    /// <param name="times"></param>
    public void AddBuyGunTimes( int times)
    {
        // The first call stores times as given; later calls add to it, for example stored 2 plus 1
        // writes 3. The other Add methods repeat this pattern on keys 3 to 8.
        StorageGuideData tempData = guideDataModel.GetLocalData(2);
        if (tempData == null)
        {
            guideDataModel.AddLocalData(2, times);
        }
        else
        {
            int tempValue = (int)tempData.Value;
            tempValue = tempValue + times;
            guideDataModel.AddLocalData(2, tempValue);
        }
    }
    /// <summary>
    /// 玩家强化枪械
    /// </summary>
    /// <param name="times"></param>
    public void AddStrenghtTimes( int times)
    {
        StorageGuideData tempData = guideDataModel.GetLocalData(5);
        if (tempData == null)
        {
            guideDataModel.AddLocalData(5, times);
        }
        else
        {
            int tempValue = (int)tempData.Value;
            tempValue = tempValue + times;
            guideDataModel.AddLocalData(5, tempValue);
        }
    }
    /// <summary>
    /// 玩家试玩枪械
    /// </summary>
    /// <param name="times"></param>
    public void AddChangeGunTimes( int times)
    {
        StorageGuideData tempData = guideDataModel.GetLocalData(3);
        if (tempData == null)
        {
            guideDataModel.AddLocalData(3, times);
        }
        else
        {
            int tempValue = (int)tempData.Value;
            tempValue = tempValue + times;
            guideDataModel.AddLocalData(3, tempValue);
        }
    }
    /// <summary>
    /// 玩家精圈枪械
    /// </summary>
    /// <param name="times"></param>
    public void AddRisingGunTimes( int times)
    {
        StorageGuideData tempData = guideDataModel.GetLocalData(4);
        if (tempData == null)
        {
            guideDataModel.AddLocalData(4, times);
        }
        else
        {
            int tempValue = (int)tempData.Value;
            tempValue = tempValue + times;
            guideDataModel.AddLocalData(4, tempValue);
        }
    }
    /// <summary>
    /// 玩家试试配件
    /// </summary>
    /// <param name="times"></param>
    public void AddChangeClicpTimes(int times)
    {
        StorageGuideData tempData = guideDataModel.GetLocalData(6);
        if (tempData == null)
        {
            guideDataModel.AddLocalData(6, times);
        }
        else
        {
            int tempValue = (int)tempData.Value;
            tempValue = tempValue + times;
            guideDataModel.AddLocalData(6, tempValue);
        }
    }
    public void AddUserMedicalKitTimes(int times)
    {
        // Shares key 7 with getTrrigeMedicalKitTimes, which GuideMgr reads so the health guide
        // fires once.
        StorageGuideData tempData = guideDataModel.GetLocalData(7);
        if (tempData == null)
        {
            guideDataModel.AddLocalData(7, times);
        }
        else
        {
            int tempValue = (int)tempData.Value;
            tempValue = tempValue + times;
            guideDataModel.AddLocalData(7, tempValue);
        }
    }
    public void AddTriggerVehiclerTimes(int times)
    {
        // Key 8 pairs with getTriggerVehiclerTimes in the same way.
        StorageGuideData tempData = guideDataModel.GetLocalData(8);
        if (tempData == null)
        {
            guideDataModel.AddLocalData(8, times);
        }
        else
        {
            int tempValue = (int)tempData.Value;
            tempValue = tempValue + times;
            guideDataModel.AddLocalData(8, tempValue);
        }
    }

    public int getGuideStep()
    {
        // A missing record reads as 0, so a fresh player starts at step 1.
        StorageGuideData tempData = guideDataModel.GetLocalData(1);
        if (tempData != null)
        {
            return (int)tempData.Value;
        }
        else
        {
            return 0;
        }
    }
    public int getTriggerVehiclerTimes()
    {
        StorageGuideData tempData = guideDataModel.GetLocalData(8);
        if (tempData != null)
        {
            return (int)tempData.Value;
        }
        else
        {
            return 0;
        }
    }
    public int getTrrigeMedicalKitTimes()
    {
        StorageGuideData tempData = guideDataModel.GetLocalData(7);
        if (tempData != null)
        {
            return (int)tempData.Value;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Returns false once the stored value exceeds min, for example min 1 and stored 2; a missing
    /// record or a value up to min returns true.
    /// </summary>
    public bool CheckCondition(string name, int min)
    {
        // An unknown name makes Enum.Parse throw; the enum value itself is used as the storage
        // key.
        GuideRecordSaveTypes type = (GuideRecordSaveTypes)Enum.Parse(typeof(GuideRecordSaveTypes), name);
        StorageGuideData tempData = guideDataModel.GetLocalData((int)type);
        if (tempData != null)
        {
            if ((int)tempData.Value > min)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 检车激活条件 满足条件 返回 true 
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool CheckParam(string name)
    {
        // A null or empty condition always activates.
        if (name == null || name.Equals(string.Empty))
        {
            return true;
        }
        // Expects name_number, for example X_2 checks member X against 2; without an underscore
        // arr[1] throws, and only the first two parts are read.
        string[] arr = name.Split('_');
        return CheckCondition(arr[0], int.Parse(arr[1]));
    }



}
