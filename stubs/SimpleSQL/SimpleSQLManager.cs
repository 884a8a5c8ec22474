// Stand-in for SimpleSQL's SimpleSQLManager (a MonoBehaviour) on Microsoft.Data.Sqlite.
//
// The database file convention: the configuration database ships as SQL text (schema and rows)
// at Assets/<databaseFile> (default Assets/Database/config.sql). On the first open, when
// persistentDataPath/<workingName> (default config.db) does not exist yet, the SQL text is run
// into a new SQLite file there, as SimpleSQL copies its database on a device; later opens, also
// in later runs, use that working file, with what the game wrote into it.
// The connection opens lazily on the first query, so callers may use the manager from their own
// Awake before its own ran. SQL arguments bind to '?' placeholders in order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace SimpleSQL
{
    public class SimpleSQLManager : MonoBehaviour
    {
        /// <summary>The SQL text of the database, relative to Application.dataPath.</summary>
        public string databaseFile = "Database/config.sql";

        /// <summary>The working SQLite file's name under Application.persistentDataPath.</summary>
        public string workingName = "config.db";

        private SqliteConnection connection;

        private SqliteConnection Connection
        {
            get
            {
                if (connection == null)
                {
                    connection = Open();
                }
                return connection;
            }
        }

        private SqliteConnection Open()
        {
            string working = Path.Combine(Application.persistentDataPath, workingName);
            if (!File.Exists(working))
            {
                string sqlPath = Path.Combine(Application.dataPath, databaseFile);
                string building = working + ".new";
                Directory.CreateDirectory(Application.persistentDataPath);
                File.Delete(building);
                using (var create = Connect(building))
                using (var tx = create.BeginTransaction())
                using (var cmd = create.CreateCommand())
                {
                    cmd.CommandText = File.ReadAllText(sqlPath);
                    cmd.ExecuteNonQuery();
                    tx.Commit();
                }
                File.Move(building, working);
            }
            return Connect(working);
        }

        private static SqliteConnection Connect(string file)
        {
            var conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false }.ToString());
            conn.Open();
            return conn;
        }

        private SqliteCommand Command(string sql, object[] args)
        {
            var cmd = Connection.CreateCommand();
            var text = new StringBuilder();
            int n = 0;
            char quote = '\0';
            foreach (char c in sql)
            {
                if (quote != '\0')
                {
                    if (c == quote) quote = '\0';
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                }
                else if (c == '?')
                {
                    string name = "@p" + n;
                    object arg = args != null && n < args.Length ? args[n] : null;
                    cmd.Parameters.AddWithValue(name, arg ?? DBNull.Value);
                    text.Append(name);
                    n++;
                    continue;
                }
                text.Append(c);
            }
            cmd.CommandText = text.ToString();
            return cmd;
        }

        public List<T> Query<T>(string sql, params object[] args) where T : new()
        {
            var rows = new List<T>();
            using (var cmd = Command(sql, args))
            using (var reader = cmd.ExecuteReader())
            {
                var setters = Setters<T>(reader);
                while (reader.Read())
                {
                    rows.Add(Read<T>(reader, setters));
                }
            }
            return rows;
        }

        public T QueryFirstRecord<T>(out bool recordExists, string sql, params object[] args) where T : new()
        {
            using (var cmd = Command(sql, args))
            using (var reader = cmd.ExecuteReader())
            {
                recordExists = reader.Read();
                return recordExists ? Read<T>(reader, Setters<T>(reader)) : default(T);
            }
        }

        public int Execute(string sql, params object[] args)
        {
            using (var cmd = Command(sql, args))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public void Close()
        {
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
        }

        void OnDestroy()
        {
            Close();
        }

        private static T Read<T>(SqliteDataReader reader, Action<object, object>[] setters) where T : new()
        {
            object row = new T();
            for (int i = 0; i < setters.Length; i++)
            {
                if (setters[i] != null && !reader.IsDBNull(i))
                {
                    setters[i](row, reader.GetValue(i));
                }
            }
            return (T)row;
        }

        /// <summary>For each column, what writes it into the member of T of the same name (any case).</summary>
        private static Action<object, object>[] Setters<T>(SqliteDataReader reader)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase;
            var setters = new Action<object, object>[reader.FieldCount];
            for (int i = 0; i < setters.Length; i++)
            {
                string column = reader.GetName(i);
                PropertyInfo p = typeof(T).GetProperty(column, flags);
                if (p != null && p.CanWrite)
                {
                    setters[i] = (row, v) => p.SetValue(row, ToType(v, p.PropertyType));
                    continue;
                }
                FieldInfo f = typeof(T).GetField(column, flags);
                if (f != null)
                {
                    setters[i] = (row, v) => f.SetValue(row, ToType(v, f.FieldType));
                }
            }
            return setters;
        }

        private static object ToType(object value, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum)
            {
                return Enum.ToObject(type, Convert.ToInt64(value));
            }
            return type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
