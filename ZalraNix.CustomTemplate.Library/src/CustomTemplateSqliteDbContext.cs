/*
 * An EF Core context for SQLite that holds the SystemMaster set and is the base for app contexts.
 * Its connection string is a static override when SetConnectionString has set one, and otherwise
 * comes from the shared SqliteDataProcessor. At design time a fixed data source is used.
 * Construction and model building both switch DbConstants to SQLite constants, so the string
 * column type matches this platform.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using ZalraNix.App.Library;
using ZalraNix.DbLookup.DataProcessor;
using ZalraNix.DbLookup.EfCore;

namespace ZalraNix.CustomTemplate.Library
{
    public abstract class CustomTemplateSqliteDbContext : DbContextEfCore, ICustomTemplateDbContext
    {
        /// <summary>
        /// Static, so a string set through any instance applies to every SQLite context created
        /// afterwards.
        /// </summary>
        private static string _connectionString;

        public DbContext DbContext { get => this; }

        public DbSet<SystemMaster> SystemMaster { get; set; }

        public bool IsDesignTime { get; set; }

        public static string ConnectionString
        {
            get
            {
                if (_connectionString == null)
                    return CustomTemplateAppGlobals.SqliteDataProcessor.ConnectionString;
                return _connectionString;
            }
            set { _connectionString = value; }
        }

        public CustomTemplateSqliteDbContext()
        {
            // The constant generator is shared, so it is set again in OnModelCreating in case a
            // SQL Server context switched it in between.
            DbConstants.ConstantGenerator = new SqliteDbConstants();
        }

        public override void SetProcessor(DbDataProcessor processor)
        {
        }

        public override void SetConnectionString(string connectionString)
        {
            ConnectionString = connectionString;
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            if (IsDesignTime)
            {
                optionsBuilder.UseSqlite("DataSource=C:\\");
            }
            else
            {
                optionsBuilder.UseSqlite(ConnectionString);
            }

            // Pending-model-change warnings are ignored so Migrate does not fail when the model
            // differs from the last migration.
            optionsBuilder
                .ConfigureWarnings(w => w.Ignore(RelationalEventId.PendingModelChangesWarning));

            base.OnConfiguring(optionsBuilder);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            DbConstants.ConstantGenerator = new SqliteDbConstants();
            modelBuilder.Entity<SystemMaster>().Property(p => p.MasterName)
                .HasColumnType(DbConstants.StringColumnType);
            modelBuilder.Entity<SystemMaster>().Property(p => p.AppGuid)
                .HasColumnType(DbConstants.StringColumnType);

            base.OnModelCreating(modelBuilder);
        }
    }
}
