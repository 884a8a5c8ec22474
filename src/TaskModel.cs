/*
 * Reads mission configuration rows through ConfigDataHelper, either those whose id matches or the
 * whole table; TaskMgr loads the whole table once to build its task entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskModel
{
    public TaskModel()
	{
	}

    public List<MissionConfig> QueryMissionAttr(int id)
    {
        string strSql = string.Format("select * from {0} where id = {1} ", MissionConfig.tableName, id);
        List<MissionConfig> list = ConfigDataHelper.Query<MissionConfig>(strSql);
        return list;
    }

    public List<MissionConfig> QueryMissionAllData()
    {
        string strSql = string.Format("select * from {0}", MissionConfig.tableName);
        List<MissionConfig> list = ConfigDataHelper.Query<MissionConfig>(strSql);
        return list;
    }
}
