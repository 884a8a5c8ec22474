/*
 * Fetches AppearLensInfo rows with a given id by formatting a select over its table and running it
 * through ConfigDataHelper.Query.
 */
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using SimpleSQL;
public class AppearLensModel  {


    List<AppearLensInfo> list;

  public  List<AppearLensInfo> QueryAppearLensInfo(int id)
    {
        string sql = string.Format("select * from {0} where id = {1} ", AppearLensInfo.tableName, id);
        
        List<AppearLensInfo> list = ConfigDataHelper.Query<AppearLensInfo>(sql);
        return list;
    }

}
