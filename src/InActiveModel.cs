/*
 * Reads rows of the Inactive configuration table through ConfigDataHelper, either those whose id
 * matches or the whole table, and returns them as a list of Inactive records.
 */
using UnityEngine;
using System.Collections.Generic;

public class InActiveModel
{
    public InActiveModel()
	{
	}

    public List<Inactive> QueryInAvtiveAttr(int id)
    {
        string strSql = string.Format("select * from {0} where id = {1} ", Inactive.tableName, id);
        List<Inactive> list = ConfigDataHelper.Query<Inactive>(strSql);
        return list;
    }

    public List<Inactive> QueryInAvtiveAllData()
    {
        string strSql = string.Format("select * from {0}", Inactive.tableName);
        List<Inactive> list = ConfigDataHelper.Query<Inactive>(strSql);
        return list;
    }
}
