/*
 * Holds the process-wide state of a template app and brings its database up. A concrete subclass
 * supplies the app identity and the factories for the lookup context and the two EF Core contexts.
 * Its constructor stores that instance in the static Globals, which every static helper here calls
 * back into. Initialize connects to the master store, and when a default master record exists,
 * LoginToMasterRecord picks the platform, builds the data processors, opens a context, points the
 * lookup context at it, migrates the schema and makes sure a SystemMaster row exists. UtInitialize
 * instead wires a SQLite processor and a test repository.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.Extensions.Logging;
using ZalraNix.App.Interop;
using ZalraNix.App.Library;
using ZalraNix.CustomTemplate.Library.ViewModels;
using ZalraNix.CustomTemplate.MasterData;
using ZalraNix.DataEntryControls.Engine;
using ZalraNix.DbLookup;
using ZalraNix.DbLookup.DataProcessor;
using ZalraNix.DbLookup.EfCore;
using ZalraNix.DbLookup.Testing;

namespace ZalraNix.CustomTemplate.Library
{
    public abstract class CustomTemplateAppGlobals
    {
        public abstract string AppTitle { get; }

        public abstract string AppCopyright { get; }

        public abstract string AppGuid { get; }

        public abstract string AppItem { get; }

        public abstract string AppDemoName { get; }

        public abstract int AppVersionId { get; }

        public abstract string DebugFolder { get; }

        /// <summary>
        /// Initialize sets this only when logging into the default master record returns no error
        /// message; otherwise it keeps its previous value.
        /// </summary>
        public static MasterRecord MasterRecord { get; internal set; }

        public static TemplateMainViewModel MainViewModel { get; internal set; }

        public static CustomTemplateAppGlobals Globals { get; private set; }

        public static SqliteDataProcessor SqliteDataProcessor { get; private set; }

        public static SqlServerDataProcessor SqlServerDataProcessor { get; private set; }

        /// <summary>
        /// The processor for the current platform, chosen by SetupDataProcessors or UtInitialize;
        /// the lookup context reads it as its DataProcessor.
        /// </summary>
        public static DbDataProcessor ActiveDbDataProcessor { get; private set; }

        /// <summary>
        /// Decides which context GetNewDbContext creates when no platform is passed;
        /// LoginToMasterRecord sets it from the master record's stored platform.
        /// </summary>
        public static DbPlatforms DbPlatform { get; set; }

        /// <summary>
        /// When true, Initialize keeps the current DataRepository, so the test repository set by
        /// UtInitialize is not replaced.
        /// </summary>
        public static bool UnitTesting { get; set; }

        /// <summary>
        /// Stored in SystemGlobals, so the repository is shared with the system library code that
        /// reads it there.
        /// </summary>
        public static SystemDataRepository DataRepository { get => SystemGlobals.DataRepository; set => SystemGlobals.DataRepository = value; }

        public static CustomTemplateLookupContext LookupContext { get; set; }

        /// <summary>
        /// Raised with a null sender before each master database migration, so a listener can show
        /// the step.
        /// </summary>
        public static event EventHandler<AppProgressArgs> AppSplashProgress;

        /// <summary>
        /// Called by both Initialize and UtInitialize; each call replaces LookupContext with a
        /// fresh instance.
        /// </summary>
        public abstract CustomTemplateLookupContext GetNewLookupContext();

        /// <summary>
        /// Gets the context for SQLite.
        /// </summary>
        /// <returns></returns>
        public abstract CustomTemplateSqliteDbContext GetNewSqliteDbContext();

        /// <summary>
        /// Gets the context for SQL Server.
        /// </summary>
        /// <returns></returns>
        public abstract CustomTemplateSqlServerDbContext GetNewSqlServerDbContext();

        /// <summary>
        /// Each construction overwrites the static Globals, so the last instance created is the one
        /// all static members use.
        /// </summary>
        public CustomTemplateAppGlobals()
        {
            Globals = this;
        }

        /// <summary>
        /// Copies the app identity into ZalraNixAppGlobals; UtInitialize calls it, Initialize does
        /// not.
        /// </summary>
        public virtual void InitSettings()
        {
            ZalraNixAppGlobals.AppTitle = AppTitle;
            ZalraNixAppGlobals.AppCopyright = AppCopyright;
            ZalraNixAppGlobals.AppGuid = AppGuid;
            ZalraNixAppGlobals.AppVersion = AppVersionId;
        }

        /// <summary>
        /// Always returns true; a failed login shows only as MasterRecord not being set.
        /// </summary>
        public virtual bool Initialize()
        {
            // Created before the login because LoginToMasterRecord sets its database context and
            // initializes it.
            LookupContext = GetNewLookupContext();

            if (!UnitTesting && DataRepository == null)
            {
                DataRepository = new DataRepository();
            }

            MasterDbContext.DebugFolder = Globals.DebugFolder;
            MasterDbContext.ConnectToMaster(AppDemoName);
            var masterRecord = MasterDbContext.GetDefaultMasterRecord();
            if (masterRecord != null)
            {
                var result = LoginToMasterRecord(masterRecord);
                // A null or empty string means success; any message leaves MasterRecord unchanged.
                if (result.IsNullOrEmpty())
                {
                    MasterRecord = masterRecord;
                }
            }

            return true;
        }

        /// <summary>
        /// Sets both unit-test flags first, then makes the SQLite processor active before creating
        /// the context the lookup context will use.
        /// </summary>
        public void UtInitialize(TestDataRepository testDataRepository)
        {
            UnitTesting = true;
            SystemGlobals.UnitTestMode = true;
            InitSettings();
            LookupContext = GetNewLookupContext();
            DataRepository = testDataRepository;
            // The test database file is named after the app GUID, so a GUID "abc" gives the file
            // name "abc.sqlite".
            SqliteDataProcessor = new SqliteDataProcessor
            {
                FilePath = "C:\\",
                FileName = AppGuid + ".sqlite"
            };
            ActiveDbDataProcessor = SqliteDataProcessor;
            var dbContext = GetNewDbContext();

            LookupContext.SetDbContext(dbContext.DbContext);

            // The Initialized check keeps an already set-up lookup context from being initialized
            // a second time.
            if (!LookupContext.Initialized)
            {
                LookupContext.Initialize();
            }
        }

        /// <summary>
        /// Migrates and logs into the master record.
        /// </summary>
        /// <param name="masterRecord">The master record.</param>
        /// <returns>String.Empty if successful.  String of error message if not.</returns>
        public static string LoginToMasterRecord(MasterRecord masterRecord)
        {
            AppSplashProgress?.Invoke(null, new AppProgressArgs($"Migrating the {masterRecord.Name} Database."));
            // The stored integer is cast straight to the enum; SetupDataProcessors throws
            // ArgumentOutOfRangeException for anything other than Sqlite or SqlServer.
            DbPlatform = (DbPlatforms)masterRecord.Platform;
            SetupDataProcessors(masterRecord);
            var dbContext = GetNewDbContext();
            var db = dbContext.DbContext;
            // The lookup context is pointed at the new context and initialized again on every
            // login.
            LookupContext.SetDbContext(dbContext.DbContext);
            LookupContext.Initialize();
            SystemMaster systemMaster = null;
            var errorString = string.Empty;
            switch (DbPlatform)
            {
                case DbPlatforms.Sqlite:
                    // The file path is joined to the file name by plain concatenation, here and in
                    // the data processor, so it must end in the platform's directory separator;
                    // e.g. "C:\Data" plus "app.sqlite" would otherwise give "C:\Dataapp.sqlite".
                    if (!masterRecord.FilePath.EndsWith(Path.DirectorySeparatorChar))
                    {
                        masterRecord.FilePath += Path.DirectorySeparatorChar;
                        SqliteDataProcessor.FilePath = masterRecord.FilePath;
                    }

                    // An existing file is migrated in place; a missing file is created by the
                    // migration in the else branch.
                    if (File.Exists(masterRecord.FilePath + masterRecord.FileName))
                    {
                        try
                        {
                            // Clearing the read-only flag lets the migration write to the file; if
                            // the attribute cannot be changed, the login stops with a message
                            // instead of migrating.
                            var fileInfo = new FileInfo(masterRecord.FilePath + masterRecord.FileName);
                            fileInfo.IsReadOnly = false;
                        }
                        catch (Exception)
                        {
                            return $"Can't access Data file path: {masterRecord.FilePath}.  You must run this program as administrator.";
                        }
                        errorString = MigrateContext(db);
                        if (!errorString.IsNullOrEmpty())
                        {
                            return errorString;
                        }

                        // The name stored in the database replaces the name held in the master
                        // record.
                        systemMaster = dbContext.SystemMaster.FirstOrDefault();
                        if (systemMaster != null)
                        {
                            masterRecord.Name = systemMaster.MasterName;
                        }
                    }
                    else
                    {
                        errorString = MigrateContext(db);
                        if (!errorString.IsNullOrEmpty())
                        {
                            return errorString;
                        }
                        dbContext.DbContext.Database.Migrate();

                        // A new database gets one SystemMaster row with the record's name and this
                        // app's GUID.
                        systemMaster = new SystemMaster
                            {MasterName = masterRecord.Name, AppGuid = Globals.AppGuid};
                        dbContext.DbContext.AddNewEntity(dbContext.SystemMaster, systemMaster, "Saving SystemMaster");
                    }

                    break;
                case DbPlatforms.SqlServer:
                    // The server's database list, fetched once here, decides between creating a
                    // new database and checking an existing one.
                    var dbList = ZalraNixAppGlobals.GetSqlServerDatabaseList(masterRecord.Server);
                    if (dbList.IndexOf(masterRecord.Database) < 0)
                    {
                        errorString = MigrateContext(db);
                        if (!errorString.IsNullOrEmpty())
                        {
                            return errorString;
                        }
                    }
                    else
                    {
                        // The table comes from a fresh repository context for the current
                        // DbPlatform, separate from dbContext.
                        var systemMasterTable = SystemGlobals.DataRepository.GetDataContext().GetTable<SystemMaster>();
                        try
                        {
                            // Reading AppGuid from the first row throws when the query fails, or
                            // when the table is empty and FirstOrDefault yields null; either case
                            // runs a migration before the write test.
                            _ = systemMasterTable.FirstOrDefault().AppGuid;
                        }
                        catch (Exception)
                        {
                            MigrateContext(db);
                        }
                        // The migration runs only when a probe row can be written and removed
                        // again.
                        if (AllowMigrate())
                        {
                            errorString = MigrateContext(db);
                            if (!errorString.IsNullOrEmpty())
                            {
                                return errorString;
                            }
                        }
                    }
                    // Compared with the list fetched before migrating, so a database created just
                    // now counts as new and gets a fresh SystemMaster row below.
                    if (dbList.IndexOf(masterRecord.Database) >= 0)
                    {
                        systemMaster = dbContext.SystemMaster.FirstOrDefault();
                        if (systemMaster != null)
                        {
                            masterRecord.Name = systemMaster.MasterName;
                        }
                    }

                    if (systemMaster == null)
                    {
                        systemMaster = new SystemMaster
                            { MasterName = masterRecord.Name, AppGuid = Globals.AppGuid };
                        dbContext.DbContext.AddNewEntity(dbContext.SystemMaster, systemMaster, "Saving SystemMaster");
                    }

                    break;
            }

            // Empty on success; for SQL Server it is also empty when AllowMigrate returned false.
            return errorString;
        }

        /// <summary>
        /// Determines whether the SQL Server database can be migrated.
        /// This routine writes a single row to the SystemMaster table and then removes it again.
        /// The result is whether both commits succeeded.
        /// </summary>
        /// <param name="processor">The processor.</param>
        /// <returns><c>true</c> if this database instance can SQL Server database be migrated; otherwise, <c>false</c>.</returns>
        public static bool AllowMigrate(DbDataProcessor processor = null)
        {
            // The context comes from the repository for the current platform.
            var context = DataRepository.GetDataContext();
            // A fresh GUID as MasterName, the key, keeps the probe row apart from existing
            // masters; its 36 characters fit the 50-character limit.
            var newSystemMaster = new SystemMaster
            {
                MasterName = Guid.NewGuid().ToString(),
                AppGuid = Globals.AppGuid,
            };
            var systemMasters = new List<SystemMaster> { newSystemMaster };
            context.AddRange(systemMasters);
            // The removal commit runs only after the insert succeeded, so the result is true only
            // when both commits report success.
            var result = context.Commit("Checking System Master", false);
            if (result)
            {
                context.RemoveRange(systemMasters);
                result = context.Commit("Checking Migrate", false);
            }
            return result;
        }

        /// <summary>
        /// Turns any migration exception into its message, so callers test for an empty string
        /// instead of catching.
        /// </summary>
        public static string MigrateContext(DbContext migrateContext)
        {
            try
            {
                migrateContext.Database.Migrate();
            }
            catch (Exception e)
            {
                return e.Message;
            }

            return string.Empty;
        }

        /// <summary>
        /// Both processors are rebuilt from the record on every call, whatever the platform; the
        /// platform only selects which one becomes active.
        /// </summary>
        public static void SetupDataProcessors(MasterRecord masterRecord, DbPlatforms? platform = null)
        {
            if (platform == null)
            {
                platform = (DbPlatforms) masterRecord.Platform;
            }
            SqliteDataProcessor = new SqliteDataProcessor();
            SqliteDataProcessor.FilePath = masterRecord.FilePath;
            SqliteDataProcessor.FileName = masterRecord.FileName;
            SqlServerDataProcessor = new SqlServerDataProcessor();
            SqlServerDataProcessor.Server = masterRecord.Server;
            SqlServerDataProcessor.Database = masterRecord.Database;
            // The security type is cast only when the record stores one; otherwise the new
            // processor keeps its default.
            if (masterRecord.AuthenticationType != null)
            { 
                SqlServerDataProcessor.SecurityType = (SecurityTypes) masterRecord.AuthenticationType;
            }
            SqlServerDataProcessor.UserName = masterRecord.Username;
            // The stored password is decrypted only when one is present.
            if (masterRecord.Password != null)
            { 
                SqlServerDataProcessor.Password = masterRecord.Password.DecryptDatabasePassword();
            }
            if (platform != null)
            {
                switch (platform)
                {
                    case DbPlatforms.Sqlite:
                        ActiveDbDataProcessor = SqliteDataProcessor;
                        break;
                    case DbPlatforms.SqlServer:
                        ActiveDbDataProcessor = SqlServerDataProcessor;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Each call builds a new context through the subclass factory; with no argument,
        /// DbPlatform chooses the platform.
        /// </summary>
        public static ICustomTemplateDbContext GetNewDbContext(DbPlatforms? platform = null)
        {
            if (platform == null)
            {
                platform = DbPlatform;
            }
            if (platform != null)
            {
                switch (platform)
                {
                    case DbPlatforms.Sqlite:
                        return Globals.GetNewSqliteDbContext();
                    case DbPlatforms.SqlServer:
                        return Globals.GetNewSqlServerDbContext();
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Adds an UPDATE to the migration that stamps every SystemMaster row with this app's GUID;
        /// single quotes are doubled, so a GUID O'x is written as 'O''x'.
        /// </summary>
        public static void MigrateAppGuid(MigrationBuilder migrationBuilder)
        {
            var sql = "UPDATE SystemMaster SET AppGuid = '" + Globals.AppGuid?.Replace("'", "''") + "'";
            migrationBuilder.Sql(sql);
        }
    }
}
