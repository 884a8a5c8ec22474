/*
 * Wraps a SimpleSQL database manager with row-mapped queries and a two-level cache. GetTable hands
 * out one SqliteTable per table name. Each SqliteTable keeps the rows it has already fetched by
 * id, so repeated lookups skip the database. Query, QueryFirst and Execute pass SQL straight to
 * the manager, and Dispose drops the cached tables and closes the database.
 */
using System.Collections.Generic;
using LuaInterface;

using Debug = LuaInterface.Debugger;

public class SqliteMgr
{
    public static SqliteMgr Instance { get; private set; }

    [NoToLua]
    public SimpleSQL.SimpleSQLManager sqlite;

    Dictionary<string, object> tables;
    public SqliteMgr(SimpleSQL.SimpleSQLManager sql)
    {
        Instance = this;
        sqlite = sql;

        tables = new Dictionary<string, object>();
        Debug.Log("Database start");
    }

    public void Dispose()
    {
        Instance = null;
        tables.Clear();

        // Closing runs only while the manager is still present, so a second Dispose skips it.
        if (sqlite)
        {
            sqlite.Close();
            sqlite = null;
            Debug.Log("Database destroy");
        }
    }

    public SqliteTable<T> GetTable<T>(string tableName) where T: new()
    {
        SqliteTable<T> st = null;

        object table;
        // A table cached under the same name with a different row type makes the cast yield null;
        // for example, GetTable<A>("x") followed by GetTable<B>("x") returns null.
        if (tables.TryGetValue(tableName, out table))
        {
            st = table as SqliteTable<T>;
        }
        else
        {
            st = new SqliteTable<T>(tableName, sqlite);
            tables.Add(tableName, st);
        }

        return st;
    }

    public List<T> Query<T>(string sql) where T : new()
    {
        return sqlite.Query<T>(sql);
    }

    public T QueryFirst<T>(string sql) where T : new()
    {
        bool result = false;
        T item = sqlite.QueryFirstRecord<T>(out result, sql);
        // A failed lookup is logged with its SQL and returns default(T).
        if (!result)
        {
            Debug.LogError("Execute sql failed: " + sql);
            return default(T);
        }
        return item;
    }

    public int Execute(string sql, params object[] args)
    {
        return sqlite.Execute(sql, args);
    }
}

public class SqliteTable<T> where T : new()
{
    public string name = string.Empty;
    /// <summary>
    /// Rows already read, keyed by id and boxed as T.
    /// </summary>
    public Dictionary<int, object> table;

    SimpleSQL.SimpleSQLManager sqlite;

    public SqliteTable(string name, SimpleSQL.SimpleSQLManager db)
    {
        this.name = name;
        this.sqlite = db;
        this.table = new Dictionary<int, object>();
    }

    public T Query(int id)
    {
        T t = default(T);
        object item = null;
        // On a cache hit the stored row is returned without touching the database.
        if (table.TryGetValue(id, out item))
        {
            return (T)item;
        }

        bool result = false;
        // For example, name "items" and id 5 give "select * from items where id = 5".
        string sql = string.Format("select * from {0} where id = {1}", name, id);
        t = sqlite.QueryFirstRecord<T>(out result, sql);
        // Only found rows are cached; a miss returns default(T) and queries the database again
        // next time.
        if (result)
        {
            table.Add(id, t);
        }

        return t;
    }
}
