// Stand-in for SQLite.Net-PCL with its Async and XamarinAndroid parts: runs the app's SQL as given on
// SQLitePCLRaw, binding '?' by position, and maps columns to properties by [Column] name (else the
// property's name). Insert, update and delete return the rows changed; an SQLite error throws.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using SQLite.Net.Attributes;
using SQLite.Net.Interop;
using SQLitePCL;

namespace SQLite.Net.Interop
{
    public interface ISQLitePlatform
    {
    }
}

namespace SQLite.Net.Platform.XamarinAndroid
{
    public class SQLitePlatformAndroid : ISQLitePlatform
    {
    }
}

namespace SQLite.Net.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string name) => Name = name;
        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        public ColumnAttribute(string name) => Name = name;
        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AutoIncrementAttribute : Attribute
    {
    }

    /// <summary>
    /// Unique and MaxLength are never read in this stub; SQLite.Net uses them only when creating
    /// tables, which this stub cannot do.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UniqueAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class MaxLengthAttribute : Attribute
    {
        public MaxLengthAttribute(int length) => Length = length;
        public int Length { get; }
    }
}

namespace SQLite.Net
{
    public class SQLiteException : Exception
    {
        public SQLiteException(string message) : base(message)
        {
        }
    }

    public class SQLiteConnectionString
    {
        public SQLiteConnectionString(string databasePath, bool storeDateTimeAsTicks)
        {
            DatabasePath = databasePath;
            StoreDateTimeAsTicks = storeDateTimeAsTicks;
        }

        public string DatabasePath { get; }
        public bool StoreDateTimeAsTicks { get; }
    }

    public class SQLiteConnectionWithLock : IDisposable
    {
        readonly sqlite3 _db;
        readonly bool _ticks;

        static SQLiteConnectionWithLock() => Batteries_V2.Init();

        public SQLiteConnectionWithLock(ISQLitePlatform platform, SQLiteConnectionString connectionString)
        {
            _ticks = connectionString.StoreDateTimeAsTicks;
            // The platform argument is ignored and every call goes straight to SQLitePCLRaw, where
            // SQLite.Net works through the platform's interop.
            Check(raw.sqlite3_open(connectionString.DatabasePath, out _db));
            raw.sqlite3_busy_timeout(_db, 5000);
        }

        public List<T> Query<T>(string sql, params object[] args) where T : new()
        {
            var columns = Columns(typeof(T)).ToList();
            return Run(sql, args, statement =>
            {
                var row = new T();
                for (int i = 0; i < raw.sqlite3_column_count(statement); i++)
                {
                    var name = raw.sqlite3_column_name(statement, i).utf8_to_string();
                    var property = columns.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)).Property;
                    if (property != null && raw.sqlite3_column_type(statement, i) != raw.SQLITE_NULL)
                        property.SetValue(row, Read(statement, i, property.PropertyType));
                }
                return row;
            });
        }

        public int Execute(string sql, params object[] args)
        {
            Run<object>(sql, args, null);
            return raw.sqlite3_changes(_db);
        }

        /// <summary>Leaves an AutoIncrement key out and sets it from the new row.</summary>
        public int Insert(object item)
        {
            var columns = Columns(item.GetType()).Where(c => !c.Property.IsDefined(typeof(AutoIncrementAttribute))).ToList();
            var changed = Execute($"insert into \"{Table(item)}\" ({string.Join(",", columns.Select(c => $"\"{c.Name}\""))}) values ({string.Join(",", columns.Select(c => "?"))})",
                columns.Select(c => c.Property.GetValue(item)).ToArray());
            // A type with no [PrimaryKey] makes Key throw after the row is already inserted, where
            // SQLite.Net inserts such types without error.
            var key = Key(item);
            if (key.Property.IsDefined(typeof(AutoIncrementAttribute)))
                key.Property.SetValue(item, Convert.ChangeType(raw.sqlite3_last_insert_rowid(_db), key.Property.PropertyType));
            return changed;
        }

        public int Update(object item)
        {
            var key = Key(item);
            var columns = Columns(item.GetType()).Where(c => c.Property != key.Property).ToList();
            return Execute($"update \"{Table(item)}\" set {string.Join(",", columns.Select(c => $"\"{c.Name}\" = ?"))} where \"{key.Name}\" = ?",
                columns.Select(c => c.Property.GetValue(item)).Append(key.Property.GetValue(item)).ToArray());
        }

        public int Delete(object item)
        {
            var key = Key(item);
            return Execute($"delete from \"{Table(item)}\" where \"{key.Name}\" = ?", key.Property.GetValue(item));
        }

        public void Dispose() => raw.sqlite3_close_v2(_db);

        static string Table(object item) => item.GetType().GetCustomAttribute<TableAttribute>()?.Name ?? item.GetType().Name;

        static (string Name, PropertyInfo Property) Key(object item) => Columns(item.GetType()).First(c => c.Property.IsDefined(typeof(PrimaryKeyAttribute)));

        static IEnumerable<(string Name, PropertyInfo Property)> Columns(Type type)
        {
            return type.GetProperties().Where(p => p.CanRead && p.CanWrite)
                .Select(p => (p.GetCustomAttribute<ColumnAttribute>()?.Name ?? p.Name, p));
        }

        List<T> Run<T>(string sql, object[] args, Func<sqlite3_stmt, T> read)
        {
            Check(raw.sqlite3_prepare_v2(_db, sql, out var statement));
            try
            {
                for (int i = 0; i < args.Length; i++) Check(Bind(statement, i + 1, args[i]));
                var rows = new List<T>();
                int result;
                while ((result = raw.sqlite3_step(statement)) == raw.SQLITE_ROW) rows.Add(read(statement));
                if (result != raw.SQLITE_DONE) Check(result);
                return rows;
            }
            finally
            {
                raw.sqlite3_finalize(statement);
            }
        }

        int Bind(sqlite3_stmt statement, int index, object value)
        {
            switch (value)
            {
                case null: return raw.sqlite3_bind_null(statement, index);
                case string text: return raw.sqlite3_bind_text(statement, index, text);
                case bool flag: return raw.sqlite3_bind_int(statement, index, flag ? 1 : 0);
                case DateTime date when _ticks: return raw.sqlite3_bind_int64(statement, index, date.Ticks);
                case DateTime date: return raw.sqlite3_bind_text(statement, index, date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                case double number: return raw.sqlite3_bind_double(statement, index, number);
                // Any other type goes through Convert.ToInt64, so a float or decimal is rounded
                // (2.6f binds 3) and a Guid or byte[] throws, where SQLite.Net binds them as a
                // double, text and a blob.
                default: return raw.sqlite3_bind_int64(statement, index, Convert.ToInt64(value));
            }
        }

        static object Read(sqlite3_stmt statement, int index, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string)) return raw.sqlite3_column_text(statement, index).utf8_to_string();
            if (type == typeof(DateTime))
                return raw.sqlite3_column_type(statement, index) == raw.SQLITE_INTEGER
                    ? new DateTime(raw.sqlite3_column_int64(statement, index))
                    : DateTime.Parse(raw.sqlite3_column_text(statement, index).utf8_to_string(), CultureInfo.InvariantCulture);
            if (type == typeof(bool)) return raw.sqlite3_column_int64(statement, index) != 0;
            if (type == typeof(double)) return raw.sqlite3_column_double(statement, index);
            // An enum makes ChangeType throw InvalidCastException, where SQLite.Net reads the
            // integer back as the enum; a float or decimal is read through the integer and loses
            // its fraction.
            return Convert.ChangeType(raw.sqlite3_column_int64(statement, index), type);
        }

        void Check(int result)
        {
            if (result != raw.SQLITE_OK) throw new SQLiteException(raw.sqlite3_errmsg(_db).utf8_to_string());
        }
    }
}

namespace SQLite.Net.Async
{
    /// <summary>Opens a connection from the factory for each call and closes it after.</summary>
    public class SQLiteAsyncConnection
    {
        readonly Func<SQLiteConnectionWithLock> _connectionFactory;

        public SQLiteAsyncConnection(Func<SQLiteConnectionWithLock> connectionFactory) => _connectionFactory = connectionFactory;

        public Task<List<T>> QueryAsync<T>(string sql, params object[] args) where T : new() => Run(c => c.Query<T>(sql, args));

        public Task<int> InsertAsync(object item) => Run(c => c.Insert(item));

        public Task<int> UpdateAsync(object item) => Run(c => c.Update(item));

        public Task<int> DeleteAsync(object item) => Run(c => c.Delete(item));

        Task<T> Run<T>(Func<SQLiteConnectionWithLock, T> work)
        {
            try
            {
                // The work runs on the calling thread and the task comes back already complete,
                // where SQLite.Net runs it on a background task.
                using (var connection = _connectionFactory()) return Task.FromResult(work(connection));
            }
            catch (Exception e)
            {
                return Task.FromException<T>(e);
            }
        }
    }
}
