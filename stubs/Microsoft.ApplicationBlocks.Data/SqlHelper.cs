// Stand-in for Microsoft.ApplicationBlocks.Data: SQL Server can't be had here, so SqlHelper's calls run
// the named stored procedure on MariaDB through MySqlConnector, its parameters filled by position.
using System.Data;
using MySqlConnector;

namespace Microsoft.ApplicationBlocks.Data
{
    public sealed class SqlHelper
    {
        public static int ExecuteNonQuery(string connectionString, string spName, params object[] parameterValues)
        {
            using (MySqlCommand command = CreateCommand(connectionString, spName, parameterValues))
            using (command.Connection)
                return command.ExecuteNonQuery();
        }

        public static object ExecuteScalar(string connectionString, string spName, params object[] parameterValues)
        {
            using (MySqlCommand command = CreateCommand(connectionString, spName, parameterValues))
            using (command.Connection)
                return command.ExecuteScalar();
        }

        public static DataSet ExecuteDataset(string connectionString, string spName, params object[] parameterValues)
        {
            using (MySqlCommand command = CreateCommand(connectionString, spName, parameterValues))
            using (command.Connection)
            {
                DataSet dataSet = new DataSet();
                new MySqlDataAdapter(command).Fill(dataSet);
                return dataSet;
            }
        }

        private static MySqlCommand CreateCommand(string connectionString, string spName, object[] parameterValues)
        {
            MySqlConnection connection = new MySqlConnection(connectionString);
            connection.Open();
            MySqlCommand command = new MySqlCommand(spName, connection) { CommandType = CommandType.StoredProcedure };
            // The library's SqlHelper caches the derived parameters per procedure, but this stub
            // asks the server for them on every call.
            MySqlCommandBuilder.DeriveParameters(command);
            for (int i = 0; i < parameterValues.Length; i++)
                command.Parameters[i].Value = parameterValues[i];
            return command;
        }
    }
}
