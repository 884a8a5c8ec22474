/*
 * Builds the level's three-star mission checks from the current LevelAttr, keeping only slots
 * whose mission id is above zero. It then calls Init on each, forwards every Update to them and
 * calls UnInit on teardown. GetMissionComplete lets other components ask whether a given mission's
 * progress has reached its target.
 */
using System.Collections.Generic;

//v3.3
//文件名(File Name)：	LevelMissionComp.cs
//功能描述(Description)：	 关卡三星任务

public class LevelMissionComp : ModeCompBase
{
    List<LevelMissionCondition> missionList;

    public override void Initialize()
    {
        base.Initialize();
        m_type = ModeComponentType.COMP_THREESTAR;

        LevelAttr levelAttr = LevelSys.Instance.GetCurLevelAttr();
        missionList = new List<LevelMissionCondition>();
        if (levelAttr.mission1 > 0)
        {
            LevelMissionCondition mission1 = new LevelMissionCondition((int)levelAttr.mission1, levelAttr.mission1Parm);
            missionList.Add(mission1);
        }
        if (levelAttr.mission2 > 0)
        {
            LevelMissionCondition mission2 = new LevelMissionCondition((int)levelAttr.mission2, levelAttr.mission2Parm);
            missionList.Add(mission2);
        }
        if (levelAttr.mission3 > 0)
        {
            LevelMissionCondition mission3 = new LevelMissionCondition((int)levelAttr.mission3, levelAttr.mission3Parm);
            missionList.Add(mission3);
        }

        for (int i = 0; i < missionList.Count; i++)
        {
            missionList[i].Init();
        }
    }

    public override void Uninitialize()
    {
        base.Uninitialize();
        for (int i = 0; i < missionList.Count; i++)
        {
            missionList[i].UnInit();
        }
    }

    public override void Update()
    {
        base.Update();
        for (int i = 0; i < missionList.Count; i++)
        {
            missionList[i].Update();
        }
    }

    public bool GetMissionComplete(int missionID)
    {
        for (int i = 0; i < missionList.Count; i++)
        {
            // The first condition with this id decides; an id with no matching condition, such as
            // an unused slot's 0, reports false.
            if ((int)missionList[i].conditionID == missionID)
            {
                return missionList[i].number >= missionList[i].finishNumber;
            }
        }

        return false;
    }

}
