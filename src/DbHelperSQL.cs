using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace Pelderia.DBUtility
{
    /// <summary>
    /// Runs SQL on the connection string and provider factory that the caller sets.
    /// </summary>
    public abstract class DbHelperSQL
    {
        public static string connectionString = string.Empty;
        public static DbProviderFactory Factory = SqlClientFactory.Instance;

        /// <summary>
        /// Runs a query; parms are parameter names and values in pairs.
        /// </summary>
        public static DataTable Query(string SQLString, params object[] parms)
        {
            using (DbConnection connection = Factory.CreateConnection())
            {
                DataTable dt = new DataTable();
                dt.Load(PrepareCommand(connection, SQLString, parms).ExecuteReader());
                return dt;
            }
        }

        /// <summary>
        /// Runs a statement; returns the rows affected.
        /// </summary>
        public static int ExecuteSql(string SQLString, params object[] parms)
        {
            using (DbConnection connection = Factory.CreateConnection())
            {
                return PrepareCommand(connection, SQLString, parms).ExecuteNonQuery();
            }
        }

        private static DbCommand PrepareCommand(DbConnection connection, string SQLString, object[] parms)
        {
            connection.ConnectionString = connectionString;
            connection.Open();
            DbCommand cmd = connection.CreateCommand();
            cmd.CommandText = SQLString;
            for (int i = 0; i < parms.Length; i += 2)
            {
                DbParameter parm = cmd.CreateParameter();
                parm.ParameterName = (string)parms[i];
                parm.Value = parms[i + 1];
                cmd.Parameters.Add(parm);
            }
            return cmd;
        }
    }
}
