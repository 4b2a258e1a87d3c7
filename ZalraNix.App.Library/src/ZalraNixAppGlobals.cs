using Microsoft.Data.SqlClient;
using ZalraNix.DbLookup.DataProcessor;

namespace ZalraNix.App.Library
{
    /// <summary>
    /// Stored as a byte in the master list; Sqlite is the default value.
    /// </summary>
    public enum DbPlatforms : byte
    {
        Sqlite = 0,
        SqlServer = 1,
        MySql = 2
    }

    public static class ZalraNixAppGlobals
    {
        public static string AppTitle { get; set; }

        public static string AppCopyright { get; set; }

        public static string AppGuid { get; set; }

        public static int AppVersion { get; set; }

        /// <summary>
        /// The names of the databases on the server, read with Windows security; empty when the
        /// server can't be reached, so that the caller's migration reports the error.
        /// </summary>
        public static List<string> GetSqlServerDatabaseList(string server)
        {
            var result = new List<string>();
            var processor = new SqlServerDataProcessor { Server = server, Database = "master" };
            try
            {
                using var connection = new SqlConnection(processor.ConnectionString);
                connection.Open();
                using var command = new SqlCommand("SELECT name FROM sys.databases", connection);
                using var reader = command.ExecuteReader();
                while (reader.Read())
                {
                    result.Add(reader.GetString(0));
                }
            }
            catch (SqlException)
            {
            }
            return result;
        }
    }
}
