// Stand-in for the maker's CommonLib.Databases: MariaDB and MySQL connections through MySqlConnector,
// and the reader-to-model mapping that the models use.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using MySqlConnector;

namespace CommonLib.Databases
{
    public interface IDatabase : IDisposable
    {
        DbDataReader GetDataReader(string sql);
        DbDataReader GetDataReader(string sql, IDictionary<string, object> parameters);
        int Execute(string sql);
        int Execute(string sql, IDictionary<string, object> parameters);
    }

    public class MariaDB : IDatabase
    {
        readonly MySqlConnection connection;

        public MariaDB(string connectionString)
        {
            var builder = new MySqlConnectionStringBuilder(connectionString) { ConvertZeroDateTime = true };
            connection = new MySqlConnection(builder.ConnectionString);
        }

        MySqlCommand Command(string sql, IDictionary<string, object> parameters)
        {
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }

            var command = new MySqlCommand(sql, connection);
            foreach (var parameter in parameters ?? new Dictionary<string, object>())
            {
                command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
            }
            return command;
        }

        public DbDataReader GetDataReader(string sql) => GetDataReader(sql, null);

        public DbDataReader GetDataReader(string sql, IDictionary<string, object> parameters) => Command(sql, parameters).ExecuteReader();

        public int Execute(string sql) => Execute(sql, null);

        public int Execute(string sql, IDictionary<string, object> parameters)
        {
            using (var command = Command(sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        public void Dispose() => connection.Dispose();
    }

    /// <summary>
    /// Takes the ODBC-style string (DRIVER, Server, Port, UID, PWD, Database, Option) and connects
    /// with the same server, port, account and database.
    /// </summary>
    public class MySqlDB : MariaDB
    {
        public MySqlDB(string odbcConnectionString) : base(ToConnectionString(odbcConnectionString))
        {
        }

        static string ToConnectionString(string odbcConnectionString)
        {
            var odbc = new DbConnectionStringBuilder { ConnectionString = odbcConnectionString };
            string Value(string key) => odbc.TryGetValue(key, out var value) ? value.ToString() : "";

            return new MySqlConnectionStringBuilder
            {
                Server = Value("Server"),
                Port = uint.TryParse(Value("Port"), out var port) ? port : 3306,
                UserID = Value("UID"),
                Password = Value("PWD"),
                Database = Value("Database"),
            }.ConnectionString;
        }
    }

    public static class DataReaderEx
    {
        /// <summary>
        /// Each column goes to the property named like the column after its table prefix
        /// (jr_auto to Auto), matched without case and converted to the property's type.
        /// </summary>
        public static void SetProperties(this IDataReader dr, object model)
        {
            var properties = model.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanWrite)
                .ToLookup(p => p.Name, StringComparer.OrdinalIgnoreCase);

            for (var i = 0; i < dr.FieldCount; i++)
            {
                var column = dr.GetName(i);
                var name = column.Substring(column.IndexOf('_') + 1);
                var value = dr.GetValue(i);
                if (value == DBNull.Value)
                {
                    continue;
                }

                foreach (var property in properties[name])
                {
                    property.SetValue(model, Convert(value, property.PropertyType));
                }
            }
        }

        internal static object Convert(object value, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type == typeof(string))
            {
                return value.ToString();
            }
            if (type == typeof(DateTime) && value is string text)
            {
                return DateTime.Parse(text);
            }
            return System.Convert.ChangeType(value, type);
        }
    }
}
