/*
 * Declares the DevLogix data contexts for SQL Server and SQLite, each adding nothing to its
 * template base.
 */
using ZalraNix.CustomTemplate.Library;

namespace ZalraNix.DevLogix.SqlServer
{
    public class DevLogixSqlServerDbContext : CustomTemplateSqlServerDbContext
    {
    }
}

namespace ZalraNix.DevLogix.Sqlite
{
    public class DevLogixSqliteDbContext : CustomTemplateSqliteDbContext
    {
    }
}
