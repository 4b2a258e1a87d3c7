/*
 * An EF Core context for SQL Server that holds the SystemMaster set and is the base for app
 * contexts. Its connection string is a static override when SetConnectionString has set one, and
 * otherwise comes from the shared SqlServerDataProcessor. At design time it connects to a fixed
 * local database with Windows security instead. Both construction and model building switch
 * DbConstants to SQL Server constants, so column types such as the string type match this
 * platform.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using ZalraNix.DbLookup.DataProcessor;
using ZalraNix.DbLookup.EfCore;

namespace ZalraNix.CustomTemplate.Library
{
    public abstract class CustomTemplateSqlServerDbContext : DbContextEfCore, ICustomTemplateDbContext
    {
        /// <summary>
        /// Static, so a string set through any instance applies to every SQL Server context created
        /// afterwards.
        /// </summary>
        private static string _connectionString;

        public DbContext DbContext => this;

        public DbSet<SystemMaster> SystemMaster { get; set; }

        public bool IsDesignTime { get; set; }

        public static string ConnectionString
        {
            get
            {
                if (_connectionString == null)
                    return CustomTemplateAppGlobals.SqlServerDataProcessor.ConnectionString;
                return _connectionString;
            }
            set { _connectionString = value; }
        }

        public CustomTemplateSqlServerDbContext()
        {
            // The constant generator is shared, so it is set again here and in OnModelCreating in
            // case a SQLite context switched it in between.
            DbConstants.ConstantGenerator = new SqlServerDbConstants();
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
                var processor = new SqlServerDataProcessor();
                processor.Server = "localhost\\SQLEXPRESS";
                processor.Database = "MasterTemp";
                processor.SecurityType = SecurityTypes.Windows;    
                optionsBuilder.UseSqlServer(processor.ConnectionString);
            }
            else
            {
                optionsBuilder.UseSqlServer(ConnectionString);
            }

            // Pending-model-change warnings are ignored so Migrate does not fail when the model
            // differs from the last migration.
            optionsBuilder
                .ConfigureWarnings(w => w.Ignore(RelationalEventId.PendingModelChangesWarning));

            base.OnConfiguring(optionsBuilder);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            DbConstants.ConstantGenerator = new SqlServerDbConstants();

            modelBuilder.Entity<SystemMaster>().Property(p => p.MasterName)
                .HasColumnType(DbConstants.StringColumnType);
            modelBuilder.Entity<SystemMaster>().Property(p => p.AppGuid)
                .HasColumnType(DbConstants.StringColumnType);
            base.OnModelCreating(modelBuilder);
        }
    }
}
