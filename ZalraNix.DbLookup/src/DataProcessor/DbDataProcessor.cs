using Microsoft.Data.SqlClient;

namespace ZalraNix.DbLookup.DataProcessor;

public abstract class DbDataProcessor
{
    public abstract string ConnectionString { get; }
}

public class SqliteDataProcessor : DbDataProcessor
{
    public string FilePath { get; set; }

    public string FileName { get; set; }

    /// <summary>
    /// The path and the file name are joined as they are, so the path must end in a separator.
    /// </summary>
    public override string ConnectionString => $"Data Source={FilePath}{FileName}";
}

public enum SecurityTypes : byte
{
    Integrated = 0,
    Windows = Integrated,
    SqlLogin = 1
}

public class SqlServerDataProcessor : DbDataProcessor
{
    public string Server { get; set; }

    public string Database { get; set; }

    public SecurityTypes SecurityType { get; set; }

    public string UserName { get; set; }

    public string Password { get; set; }

    /// <summary>
    /// Windows security signs in as the current user; a SQL login uses UserName and Password.
    /// </summary>
    public override string ConnectionString
    {
        get
        {
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = Server ?? string.Empty,
                InitialCatalog = Database ?? string.Empty,
                IntegratedSecurity = SecurityType == SecurityTypes.Integrated,
                TrustServerCertificate = true
            };
            if (SecurityType == SecurityTypes.SqlLogin)
            {
                builder.UserID = UserName ?? string.Empty;
                builder.Password = Password ?? string.Empty;
            }
            return builder.ConnectionString;
        }
    }
}
