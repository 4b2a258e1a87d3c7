/*
 * Fills in the template's abstract settings with this application's title, identifier, item name
 * and demo name. It also supplies factories for its lookup context and its SQLite and SQL Server
 * contexts.
 */
using ZalraNix.CustomTemplate.Library;
using ZalraNix.DevLogix.Sqlite;
using ZalraNix.DevLogix.SqlServer;

namespace ZalraNix.DevLogix.DataAccess;

/// <summary>
/// The DevLogix application on the template; its master list and demo database live in the
/// program's folder.
/// </summary>
public class DevLogixAppGlobals : CustomTemplateAppGlobals
{
    public override string AppTitle => "DevLogix";

    public override string AppCopyright => "Copyright © 2023 DevLogix";

    public override string AppGuid => "484ffecc-ddb8-42c0-93e6-0d02c5191f74";

    public override string AppItem => "Database";

    public override string AppDemoName => "DevLogix Demo";

    public override int AppVersionId => 1;

    /// <summary>
    /// AppContext.BaseDirectory is the folder the running program was loaded from.
    /// </summary>
    public override string DebugFolder => AppContext.BaseDirectory;

    /// <summary>
    /// Each call returns a new instance, so callers never share a context.
    /// </summary>
    public override CustomTemplateLookupContext GetNewLookupContext() => new DevLogixLookupContext();

    public override CustomTemplateSqliteDbContext GetNewSqliteDbContext() => new DevLogixSqliteDbContext();

    public override CustomTemplateSqlServerDbContext GetNewSqlServerDbContext() => new DevLogixSqlServerDbContext();
}

/// <summary>
/// Adds no table model or lookup definitions of its own.
/// </summary>
public class DevLogixLookupContext : CustomTemplateLookupContext
{
    protected override void SetupTemplateLookupDefinitions()
    {
    }

    protected override void SetupTemplateModel()
    {
    }
}
