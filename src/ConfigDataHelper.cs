/*
 * Looks up configuration rows through SqliteMgr, either one row by id from a named table or a list
 * from a raw query. The constructor publishes the instance and Dispose clears it.
 */
using System.Collections.Generic;

public class ConfigDataHelper
{
    public static ConfigDataHelper Instance { get; private set; } = null;

    public ConfigDataHelper()
    {
        Instance = this;
    }


    public static T GetConfigDataById<T>(string tableName, int id) where T : new()
    {
        // An id of -1 means "no row": the method returns default(T), which is null for class
        // types, without touching the database.
        if (id == -1) { return default(T); }
        return SqliteMgr.Instance.GetTable<T>(tableName).Query(id);
    }

    public static List<T> Query<T>(string cmd) where T : new()
    {
        return SqliteMgr.Instance.Query<T>(cmd);
    }
    public void Dispose()
    {
        Instance = null;
    }

}
