/*
 * Builds a temporary root whose Assets/Database/config.sql creates a ModelRes table with one row,
 * resets the engine on that root, and opens a SqliteMgr over a SimpleSQLManager component. The
 * tests then read the table through the manager and through ConfigDataHelper's static calls,
 * checking what is cached and what is read again. Each test gets its own folder and manager from
 * the constructor, and Dispose releases the manager before the folder is deleted.
 */
using System;
using System.IO;
using SimpleSQL;
using UnityEngine;
using Xunit;

/// <summary>
/// The configuration tables as the game reads them: SqliteMgr and ConfigDataHelper over the
/// SimpleSQL manager, on a working database made from a small SQL text.
/// </summary>
public class SqliteMgrTests : IDisposable
{
    readonly string root = TestGame.TempFolder("sqlitemgr");
    readonly SqliteMgr mgr;

    public SqliteMgrTests()
    {
        string assets = Path.Combine(root, "Assets");
        Directory.CreateDirectory(Path.Combine(assets, "Database"));
        // The SQL text is in place before TestGame.Init points the engine's Assets folder at this
        // root.
        File.WriteAllText(Path.Combine(assets, "Database", "config.sql"),
            "CREATE TABLE ModelRes (id INTEGER PRIMARY KEY, name TEXT, resPath TEXT);\n" +
            "INSERT INTO ModelRes VALUES (1, 'hero', 'Prefabs/Actor/Player/Hero_1');\n");
        TestGame.Init(root);
        mgr = new SqliteMgr(new GameObject("Client").AddComponent<SimpleSQLManager>());
        // The instance is not kept; the tests call only ConfigDataHelper's static members.
        new ConfigDataHelper();
    }

    public void Dispose()
    {
        mgr.Dispose();
        TestGame.Remove(root);
    }

    [Fact]
    public void AFoundRowStaysCachedWhileAMissingOneIsLookedUpAgain()
    {
        SqliteTable<ModelRes> table = mgr.GetTable<ModelRes>(ModelRes.tableName);
        ModelRes hero = table.Query(1);
        Assert.Equal("Prefabs/Actor/Player/Hero_1", hero.resPath);
        Assert.Null(table.Query(2));

        // Both the update and the insert go past the table's cache straight to the database.
        mgr.Execute("update ModelRes set resPath = ? where id = ?", "Prefabs/Actor/Player/Hero_9", 1);
        mgr.Execute("insert into ModelRes (id, name, resPath) values (?, ?, ?)", 2, "gun", "Prefabs/Gun/Gun_2");

        // Row 1 was found before, so the same object comes back with its old resPath. Row 2 was
        // missing before, yet is now found, so a miss is not remembered.
        Assert.Same(hero, table.Query(1));
        Assert.Equal("Prefabs/Actor/Player/Hero_1", hero.resPath);
        Assert.Equal("Prefabs/Gun/Gun_2", table.Query(2).resPath);
    }

    [Fact]
    public void TablesAreCachedByNameOnlyAndTheHelperReadsThroughThem()
    {
        ModelRes hero = ConfigDataHelper.GetConfigDataById<ModelRes>(ModelRes.tableName, 1);
        Assert.Same(hero, mgr.GetTable<ModelRes>(ModelRes.tableName).Query(1));
        // The name is already cached with ModelRes rows, so asking for it as another row type
        // gives null.
        Assert.Null(mgr.GetTable<AccountInfo>(ModelRes.tableName));
        Assert.Null(ConfigDataHelper.GetConfigDataById<ModelRes>(ModelRes.tableName, -1));
    }

    [Fact]
    public void ListsComeThroughTheHelperAndAMissingFirstRowGivesNull()
    {
        var rows = ConfigDataHelper.Query<ModelRes>("select * from ModelRes");
        Assert.Equal("hero", Assert.Single(rows).name);
        Assert.Equal(1, mgr.QueryFirst<ModelRes>("select * from ModelRes where name = 'hero'").id);
        // No row matches id 5, and QueryFirst gives null.
        Assert.Null(mgr.QueryFirst<ModelRes>("select * from ModelRes where id = 5"));
    }
}
