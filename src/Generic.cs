/*
 * Both public methods build SQL text and hand it to Query. Query resolves the provider factory
 * named in the configuration and opens a new connection for each call. It binds the key as the
 * single parameter @KeyValue and returns every result row loaded into a new DataTable.
 */
namespace Torvoza.Fgs.Agent
{
    using System.Configuration;
    using System.Data;
    using System.Data.Common;

    // Reads the program's tables through the connection string "Wms" of the host's App.config.
    public static class Generic
    {
        public static DataTable SelectTableDataByID(string table, string fields, string keyField, object keyValue)
        {
            // Table, field and key names are written into the statement as given; only keyValue is
            // sent as a parameter.
            return Query(string.Format("SELECT {0} FROM {1} WHERE {2} = @KeyValue", fields, table, keyField), keyValue);
        }

        public static DataTable GetTableData(string table)
        {
            return Query("SELECT * FROM " + table, null);
        }

        private static DataTable Query(string sql, object keyValue)
        {
            // Without a "Wms" entry, settings is null and the next line throws a
            // NullReferenceException.
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["Wms"];
            DbProviderFactory factory = DbProviderFactories.GetFactory(settings.ProviderName);
            using (DbConnection connection = factory.CreateConnection())
            using (DbCommand command = connection.CreateCommand())
            {
                connection.ConnectionString = settings.ConnectionString;
                command.CommandText = sql;
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = "@KeyValue";
                parameter.Value = keyValue;
                command.Parameters.Add(parameter);
                connection.Open();
                DataTable result = new DataTable();
                result.Load(command.ExecuteReader());
                return result;
            }
        }
    }
}
