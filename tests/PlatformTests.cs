/*
 * Covers platform plumbing: database password encryption, choosing the active data processor from
 * a record's platform, choosing a data context from a processor, and the SQL that writes the app
 * GUID into SystemMaster.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using ZalraNix.App.Interop;
using ZalraNix.App.Library;
using ZalraNix.CustomTemplate.Library;
using ZalraNix.CustomTemplate.MasterData;
using ZalraNix.DbLookup.DataProcessor;
using ZalraNix.DevLogix.Sqlite;
using ZalraNix.DevLogix.SqlServer;

namespace ZalraNix.Tests;

public class PlatformTests
{
    [Fact]
    public void DatabasePassword_IsStoredEncryptedAndComesBack()
    {
        TestApp.Start(initialize: false);

        var encrypted = "S3cret'pw".EncryptDatabasePassword();

        Assert.DoesNotContain("S3cret", encrypted);
        // Encrypting the same text twice gives different output, yet each decrypts back, including
        // the quote character.
        Assert.NotEqual(encrypted, "S3cret'pw".EncryptDatabasePassword());
        Assert.Equal("S3cret'pw", encrypted.DecryptDatabasePassword());
        // Null stays null on encryption, and empty text decrypts to empty.
        Assert.Null(((string)null).EncryptDatabasePassword());
        Assert.Equal(string.Empty, string.Empty.DecryptDatabasePassword());
    }

    [Fact]
    public void SetupDataProcessors_PlatformPicksActiveProcessor()
    {
        TestApp.Start(initialize: false);
        var record = new MasterRecord
        {
            Platform = (byte)DbPlatforms.SqlServer, FilePath = "/data/", FileName = "a.sqlite", Server = "srv",
            Database = "db", AuthenticationType = (byte)SecurityTypes.SqlLogin, Username = "sa",
            Password = "pw".EncryptDatabasePassword()
        };

        CustomTemplateAppGlobals.SetupDataProcessors(record);
        // The record carries the encrypted password, and the SQL Server processor ends up with the
        // plain "pw".
        var sqlServer = Assert.IsType<SqlServerDataProcessor>(CustomTemplateAppGlobals.ActiveDbDataProcessor);
        Assert.Equal(("srv", "db", SecurityTypes.SqlLogin, "sa", "pw"),
            (sqlServer.Server, sqlServer.Database, sqlServer.SecurityType, sqlServer.UserName, sqlServer.Password));

        record.Platform = (byte)DbPlatforms.Sqlite;
        CustomTemplateAppGlobals.SetupDataProcessors(record);
        var sqlite = Assert.IsType<SqliteDataProcessor>(CustomTemplateAppGlobals.ActiveDbDataProcessor);
        // The SQLite path is FilePath and FileName joined directly: "/data/" + "a.sqlite" gives
        // "/data/a.sqlite".
        Assert.Equal("Data Source=/data/a.sqlite", sqlite.ConnectionString);

        record.Platform = (byte)DbPlatforms.MySql;
        // MySql is not handled by SetupDataProcessors and throws ArgumentOutOfRangeException.
        Assert.Throws<ArgumentOutOfRangeException>(() => CustomTemplateAppGlobals.SetupDataProcessors(record));
    }

    [Fact]
    public void DataRepository_ProcessorPicksContext()
    {
        TestApp.Start(initialize: false);
        var repository = new DataRepository();

        Assert.IsType<DevLogixSqlServerDbContext>(repository.GetDataContext(new SqlServerDataProcessor()));
        Assert.IsType<DevLogixSqliteDbContext>(repository.GetDataContext(new SqliteDataProcessor()));
        // A null processor gets the SQLite context.
        Assert.IsType<DevLogixSqliteDbContext>(repository.GetDataContext(null));
    }

    [Fact]
    public void MigrateAppGuid_StampsSystemMaster()
    {
        var globals = TestApp.Start(initialize: false);
        // The builder is given the SQL Server provider name and only records operations, so no
        // database is needed.
        var builder = new MigrationBuilder("Microsoft.EntityFrameworkCore.SqlServer");

        CustomTemplateAppGlobals.MigrateAppGuid(builder);

        var operation = Assert.IsType<SqlOperation>(Assert.Single(builder.Operations));
        // One raw SQL operation is expected, with no WHERE clause, so it sets AppGuid on every
        // SystemMaster row.
        Assert.Equal($"UPDATE SystemMaster SET AppGuid = '{globals.AppGuid}'", operation.Sql);
    }
}
