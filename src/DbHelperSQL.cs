/*
 * Each call opens its own connection from the chosen provider factory and binds name/value
 * parameters. It then loads every row into a DataTable or returns the number of rows changed.
 * Factory and connectionString are shared statics, so set both before the first call.
 */
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace Pelderia.DBUtility
{
    /// <summary>
    /// Runs SQL on the caller's connection string and provider; parms are names and values in turn.
    /// </summary>
    public abstract class DbHelperSQL
    {
        public static string connectionString = string.Empty;
        public static DbProviderFactory Factory = SqlClientFactory.Instance;

        public static DataTable Query(string SQLString, params object[] parms)
        {
            DataTable dt = new DataTable();
            // CloseConnection ties the connection to the reader, because Query keeps no other
            // reference through which it could close the connection.
            dt.Load(PrepareCommand(SQLString, parms).ExecuteReader(CommandBehavior.CloseConnection));
            return dt;
        }

        public static int ExecuteSql(string SQLString, params object[] parms)
        {
            DbCommand cmd = PrepareCommand(SQLString, parms);
            using (cmd.Connection)
            {
                return cmd.ExecuteNonQuery();
            }
        }

        private static DbCommand PrepareCommand(string SQLString, object[] parms)
        {
            DbConnection connection = Factory.CreateConnection();
            connection.ConnectionString = connectionString;
            connection.Open();
            DbCommand cmd = connection.CreateCommand();
            cmd.CommandText = SQLString;
            // parms alternate name and value, so ("@Id", 5, "@Text", "x") binds @Id=5 and
            // @Text="x". An odd count fails on parms[i + 1], and a name that is not a string fails
            // on the cast.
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
