/*
 * Loads a level data file of flock entries and turns chosen entries into guide trigger volumes in
 * the scene. Initialize must run first: it creates a root object, keeps the LevelObjectMgr and
 * copies the loaded flocks into a list. A condition string of the form boxcollider_N picks flock
 * N, counted from 1. That flock's trigger position, rotation and scale become a new trigger
 * object, tagged with a guide step and substep and parented under the root. ClearDataCenter drops
 * the data and destroys the root, which also destroys every trigger parented to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideFlockDataCenter
{
    /// <summary>
    /// Stays null when the loader returns nothing, and is set back to null by ClearDataCenter.
    /// </summary>
    private LevelDataInfo guideFlockDataInfor;
    private List<LevelFlock> guideFlockList = new List<LevelFlock>();
    private LevelObjectMgr levelObjectMgr;
    public GuideFlockDataCenter()
    {
    }

    public GameObject guideRoot
    {
        get;
        set;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="file_name"></param>
    /// <param name="levelObjectMgr"></param>
    public void Initialize(string file_name , LevelObjectMgr levelObjectMgr)
    {
        // The root is created before the file is read, so it exists even when loading yields no
        // data.
        guideRoot = levelObjectMgr.CreateRoot("guideTriggerRoot", null);
        this.levelObjectMgr = levelObjectMgr;
        guideFlockDataInfor = CreateLevelObjectWithFile(file_name);
        if (guideFlockDataInfor != null)
        {
            // Copies the first LevelFlockCount entries of Flock; calling Initialize again without
            // ClearDataCenter appends to the existing list.
            for (int i = 0; i < guideFlockDataInfor.LevelFlockCount; i++)
            {
                guideFlockList.Add(guideFlockDataInfor.Flock[i]);
            }
        }
    }
    /// <summary>
    /// 通过读文件生成数据
    /// </summary>
    /// <param name="FilePath"></param>
    /// <returns></returns>
    public static LevelDataInfo CreateLevelObjectWithFile(string FilePath)
    {
        // The name is appended to a fixed config folder, so guide1 becomes
        // LocalConfig/SubLevelData/guide1.
        string path = "LocalConfig/SubLevelData/" + FilePath;
        DataEdit loader = new DataEdit(0);
        return loader.Load<LevelDataInfo>(path);
    }

    /// <summary>
    /// 创建一个指导触发器
    /// </summary>
    /// <param name="flockIndex"></param>
    /// <param name="guideStep"></param>
    /// <returns></returns>
    public GameObject CreateFlockTrigger(int flockIndex , int guideStep , int guideSubStep = 1)
    {
        // Flock IDs count from 1: ID 3 reads guideFlockList[2], and ID 0 or an ID past the list
        // size throws.
        LevelFlock tempFlock = guideFlockList[flockIndex - 1];
        return CreateGuideTriggerObject(tempFlock.Trigger, guideStep, guideSubStep);
    }
    /// <summary>
    /// 创建一个指导trigger 的实现方式
    /// </summary>
    /// <param name="triggerInfo"></param>
    public GameObject CreateGuideTriggerObject(LevelTrigger triggerInfo, int guideStep, int guideSubStep)
    {
        GameObject tempGuide = levelObjectMgr.CreateGuideTriggerObject(triggerInfo.normalAttr.Position, triggerInfo.normalAttr.Rotate, triggerInfo.normalAttr.Scale, guideStep , guideSubStep);
        // Without a live root, for example after ClearDataCenter, the trigger stays at the scene
        // top level.
        if (guideRoot != null)
        {
            tempGuide.transform.parent = guideRoot.transform;
        }
        return tempGuide;
    }
    /// <summary>
    /// 解析触发条件 或者触发结束的方式生成相应的trigger
    /// </summary>
    /// <param name="attr"></param>
    public void DectGuideFlockTrigge(GuideAttr attr)
    {
        string tempCondition = attr.condition;
        if (tempCondition != null && !tempCondition.Equals(string.Empty))
        {
            string flockStr = "boxcollider_";
            if (tempCondition.Contains(flockStr))
            {
                int beginIndex = tempCondition.IndexOf(flockStr);
                // Everything after the prefix is taken as the number: for boxcollider_3,
                // beginIndex is 0, the start is 12 and the length is 13-0-12=1, giving 3. Any text
                // after the digits makes int.Parse throw.
                int flockID = int.Parse(tempCondition.Substring(beginIndex + flockStr.Length, tempCondition.Length - beginIndex - flockStr.Length));
                CreateFlockTrigger(flockID, attr.guideStep, attr.guideSubStep);
            }
            // A boxcollider_ in triggerFinish also creates a trigger, so one row can yield two
            // volumes for the same step and substep; triggerFinish must be non-null whenever
            // condition is set.
            string tempEvent = attr.triggerFinish;
            if (tempEvent.Contains(flockStr))
            {
                if (tempEvent.Contains("14")) //先14 遇到
                {
                    int beginIndex = tempEvent.IndexOf(flockStr);
                    int flockID = int.Parse(tempEvent.Substring(beginIndex + flockStr.Length, tempEvent.Length - beginIndex - flockStr.Length));
                    CreateFlockTrigger(flockID, attr.guideStep, attr.guideSubStep);
                } 
                else
                {
                    int beginIndex = tempEvent.IndexOf(flockStr);
                    int flockID = int.Parse(tempEvent.Substring(beginIndex + flockStr.Length, tempEvent.Length - beginIndex - flockStr.Length));
                    CreateFlockTrigger(flockID, attr.guideStep, attr.guideSubStep);
                }
            }
        }
    }
    /// <summary>
    /// 获取guide 在对应配置文件中的信息
    /// </summary>
    /// <param name="guideStep"></param>
    /// <returns></returns>
    public LevelFlock GetLevelGuideFlock( int guideStep)
    {
        // Indexes the list directly, without the minus one that CreateFlockTrigger applies.
        return guideFlockList[guideStep];
    }
    public GameObject GetGuideRootGameObject()
    {
        return guideRoot;
    }
    public void ClearDataCenter()
    {
        guideFlockDataInfor = null;
        guideFlockList.Clear();
        if (guideRoot != null)
        {
            Object.Destroy(guideRoot);
        }
    }
}
