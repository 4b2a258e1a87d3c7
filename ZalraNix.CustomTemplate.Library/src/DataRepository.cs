/*
 * Hands out a new database context on each call. Without arguments it follows
 * CustomTemplateAppGlobals.DbPlatform; with a data processor it picks SQL Server for a
 * SqlServerDataProcessor and SQLite for anything else, null included.
 */
using ZalraNix.App.Library;
using ZalraNix.DbLookup;
using ZalraNix.DbLookup.DataProcessor;

namespace ZalraNix.CustomTemplate.Library;

public class DataRepository : SystemDataRepository
{
    public override IDbContext GetDataContext()
    {
        return CustomTemplateAppGlobals.GetNewDbContext();
    }

    public override IDbContext GetDataContext(DbDataProcessor dataProcessor)
    {
        var platform = DbPlatforms.Sqlite;
        if (dataProcessor is SqlServerDataProcessor)
        {
            platform = DbPlatforms.SqlServer;
        }
        return CustomTemplateAppGlobals.GetNewDbContext(platform);
    }
}
