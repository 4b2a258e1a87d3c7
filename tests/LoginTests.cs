/*
 * Checks how the app logs into master records. It covers first start creating and logging into a
 * default demo entry, a second login to an existing file keeping the name stored in that file, and
 * a default file that cannot be created leaving the app logged out. It also checks AllowMigrate
 * and the SystemMaster lookup set up after login.
 */
using ZalraNix.CustomTemplate.Library;
using ZalraNix.CustomTemplate.MasterData;
using ZalraNix.DevLogix.Sqlite;

namespace ZalraNix.Tests;

public class LoginTests
{
    /// <summary>
    /// Points the data processors at the given record before opening the SQLite context, so the
    /// rows read come from that record's file rather than whichever one was active.
    /// </summary>
    private static List<SystemMaster> ReadSystemMaster(MasterRecord record)
    {
        CustomTemplateAppGlobals.SetupDataProcessors(record);
        using var context = new DevLogixSqliteDbContext();
        return context.SystemMaster.ToList();
    }

    [Fact]
    public void Initialize_FirstRun_MakesDemoEntryAndLogsIntoIt()
    {
        var globals = TestApp.Start();

        var demo = Assert.Single(MasterDbContext.GetData());
        // The first start makes exactly one entry, with Id 1, marked as default, and logs into it.
        Assert.Equal((1, "DevLogix Demo", true), (demo.Id, demo.Name, demo.IsDefault));
        Assert.Equal(1, CustomTemplateAppGlobals.MasterRecord.Id);
        var systemMaster = Assert.Single(ReadSystemMaster(demo));
        // Logging in writes one SystemMaster row whose MasterName is the entry's name and whose
        // AppGuid is the app's.
        Assert.Equal(("DevLogix Demo", globals.AppGuid), (systemMaster.MasterName, systemMaster.AppGuid));
    }

    [Fact]
    public void LoginToMasterRecord_ExistingFile_TakesStoredName()
    {
        TestApp.Start();
        var folder = TestApp.NewFolder();
        var record = new MasterRecord { Name = "Stored", FilePath = folder, FileName = "a.sqlite" };
        // LoginToMasterRecord returns an error text, and empty means success.
        Assert.Equal(string.Empty, CustomTemplateAppGlobals.LoginToMasterRecord(record));

        // The folder is given without its trailing separator, yet the same file is found. The name
        // "Other" is then replaced by "Stored", read from the file's SystemMaster row.
        var again = new MasterRecord { Name = "Other", FilePath = folder.TrimEnd(Path.DirectorySeparatorChar), FileName = "a.sqlite" };
        Assert.Equal(string.Empty, CustomTemplateAppGlobals.LoginToMasterRecord(again));

        Assert.Equal("Stored", again.Name);
        Assert.Single(ReadSystemMaster(again));
        Assert.Empty(TestApp.UserInterface.Messages);
    }

    [Fact]
    public void Initialize_DefaultFileCannotBeMade_ReturnsErrorAndStaysLoggedOut()
    {
        var globals = TestApp.Start(initialize: false);
        MasterDbContext.DebugFolder = globals.DebugFolder;
        MasterDbContext.ConnectToMaster(globals.AppDemoName);
        var demo = MasterDbContext.GetDefaultMasterRecord();
        // Appending a separator to a temp file's path names a folder inside an existing file,
        // which cannot be created, so the default database cannot be made.
        demo.FilePath = Path.GetTempFileName() + Path.DirectorySeparatorChar;
        MasterDbContext.SaveMasterRecord(demo);

        globals.Initialize();

        Assert.Null(CustomTemplateAppGlobals.MasterRecord);
        // A non-empty error text shows the same record still fails on a direct login.
        Assert.NotEmpty(CustomTemplateAppGlobals.LoginToMasterRecord(demo));
    }

    [Fact]
    public void AllowMigrate_WritesAndRemovesProbeRow()
    {
        TestApp.Start();

        Assert.True(CustomTemplateAppGlobals.AllowMigrate());

        // After AllowMigrate returns true, the database still holds just the one SystemMaster row.
        Assert.Single(ReadSystemMaster(CustomTemplateAppGlobals.MasterRecord));
    }

    [Fact]
    public void Login_SetsUpSystemMasterLookupDefinition()
    {
        TestApp.Start();

        var lookupContext = CustomTemplateAppGlobals.LookupContext;
        Assert.True(lookupContext.Initialized);
        Assert.Equal(1, lookupContext.SystemMaster.PriorityLevel);
        Assert.False(lookupContext.SystemMaster.CanViewInAdvancedFind);
        Assert.Same(lookupContext.SystemMasterLookupDefinition, lookupContext.SystemMaster.LookupDefinition);
        var column = Assert.Single(lookupContext.SystemMasterLookupDefinition.VisibleColumns);
        Assert.Equal(("Name", "Name", "MasterName", 99.0),
            (column.LookupPropertyName, column.Caption, column.EntityPropertyName, column.PercentWidth));
    }
}
