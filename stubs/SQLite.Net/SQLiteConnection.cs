// Stand-in for SQLite.Net-PCL's SQLite.Net.SQLiteConnection (the old API that Datos/DataAcces.cs is
// written against). It hands every call on to sqlite-net-pcl's SQLite.SQLiteConnection, which does
// the real work against a real SQLite file.
//
// One thing sqlite-net-pcl can't do by itself: it recognizes a primary key or an auto-increment only
// by its own attribute types, not by attributes derived from them (SQLite.Net.Attributes.*). So for a
// class whose key is marked with SQLite.Net's [PrimaryKey] (and [AutoIncrement]) this class creates
// the key column itself and writes the few key-based statements (insert with a new id, update and
// delete by key) through sqlite-net-pcl's Execute. Everything else is sqlite-net-pcl's own work.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using SQLite.Net.Interop;

namespace SQLite.Net
{
    public class SQLiteConnection : IDisposable
    {
        readonly SQLite.SQLiteConnection inner;

        public SQLiteConnection(ISQLitePlatform platform, string databasePath, bool storeDateTimeAsTicks = true)
        {
            if (platform == null) throw new ArgumentNullException(nameof(platform));
            Platform = platform;
            inner = new SQLite.SQLiteConnection(databasePath, storeDateTimeAsTicks);
        }

        public ISQLitePlatform Platform { get; }

        public string DatabasePath => inner.DatabasePath;

        /// <summary>Creates the table of T, or adds the columns it lacks. 1 when created, 0 when it was there.</summary>
        public int CreateTable<T>()
        {
            var map = inner.GetMapping(typeof(T));
            bool existed = inner.GetTableInfo(map.TableName).Count > 0;
            var key = KeyOf(typeof(T));
            if (key != null && !existed)
            {
                string type = IsInteger(key.Column.ColumnType) ? "integer" : "text";
                inner.Execute($"create table if not exists \"{map.TableName}\" (\"{key.Column.Name}\" {type} primary key"
                              + (key.AutoIncrement ? " autoincrement" : "") + " not null)");
            }
            inner.CreateTable<T>();
            return existed ? 0 : 1;
        }

        /// <summary>A query over the table of T (as in SQLite.Net, no new() constraint: rows are made at run time).</summary>
        public SQLite.TableQuery<T> Table<T>() => new SQLite.TableQuery<T>(inner);

        public int Insert(object obj)
        {
            if (obj == null) return 0;
            var key = KeyOf(obj.GetType());
            if (key == null || !key.AutoIncrement) return inner.Insert(obj);

            // The key is left out so SQLite gives the next id, which is then set on the object.
            var cols = key.Map.Columns.Where(c => c != key.Column).ToArray();
            string sql = cols.Length == 0
                ? $"insert into \"{key.Map.TableName}\" default values"
                : $"insert into \"{key.Map.TableName}\" ({string.Join(",", cols.Select(c => "\"" + c.Name + "\""))}) values ({string.Join(",", cols.Select(c => "?"))})";
            int count = inner.Execute(sql, cols.Select(c => c.GetValue(obj)).ToArray());
            long id = inner.ExecuteScalar<long>("select last_insert_rowid()");
            key.Property.SetValue(obj, Convert.ChangeType(id, key.Column.ColumnType));
            return count;
        }

        public int InsertAll(IEnumerable objects, bool runInTransaction = true)
        {
            int count = 0;
            Action insertEach = () => { foreach (var obj in objects) count += Insert(obj); };
            if (runInTransaction) inner.RunInTransaction(insertEach);
            else insertEach();
            return count;
        }

        public int Update(object obj)
        {
            if (obj == null) return 0;
            var key = KeyOf(obj.GetType());
            if (key == null) return inner.Update(obj);

            var cols = key.Map.Columns.Where(c => c != key.Column).ToArray();
            if (cols.Length == 0) return 0;
            string sql = $"update \"{key.Map.TableName}\" set {string.Join(",", cols.Select(c => "\"" + c.Name + "\" = ?"))} where \"{key.Column.Name}\" = ?";
            var args = cols.Select(c => c.GetValue(obj)).Concat(new[] { key.Column.GetValue(obj) }).ToArray();
            return inner.Execute(sql, args);
        }

        public int Delete(object objectToDelete)
        {
            if (objectToDelete == null) return 0;
            var key = KeyOf(objectToDelete.GetType());
            if (key == null) return inner.Delete(objectToDelete);
            return inner.Execute($"delete from \"{key.Map.TableName}\" where \"{key.Column.Name}\" = ?", key.Column.GetValue(objectToDelete));
        }

        public int DeleteAll<T>() => inner.DeleteAll<T>();

        public int Execute(string query, params object[] args) => inner.Execute(query, args);

        public void Dispose() => inner.Dispose();

        // The key of a class marked with SQLite.Net's attributes, or null when there is none or
        // sqlite-net-pcl sees a key of its own (its own attributes) and so handles it itself.
        Key KeyOf(Type type)
        {
            var map = inner.GetMapping(type);
            if (map.PK != null) return null;
            var property = Keys.GetOrAdd(type, t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(p => p.IsDefined(typeof(Attributes.PrimaryKeyAttribute), true)));
            if (property == null) return null;
            var column = map.FindColumnWithPropertyName(property.Name);
            if (column == null) return null;
            return new Key
            {
                Map = map,
                Column = column,
                Property = property,
                AutoIncrement = property.IsDefined(typeof(Attributes.AutoIncrementAttribute), true)
            };
        }

        static readonly ConcurrentDictionary<Type, PropertyInfo> Keys = new ConcurrentDictionary<Type, PropertyInfo>();

        static bool IsInteger(Type t) =>
            t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte)
            || t == typeof(uint) || t == typeof(ushort) || t == typeof(sbyte);

        sealed class Key
        {
            public SQLite.TableMapping Map;
            public SQLite.TableMapping.Column Column;
            public PropertyInfo Property;
            public bool AutoIncrement;
        }
    }
}
