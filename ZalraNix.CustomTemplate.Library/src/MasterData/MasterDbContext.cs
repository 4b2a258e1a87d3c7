using Microsoft.EntityFrameworkCore;
using ZalraNix.App.Library;
using ZalraNix.DbLookup.EfCore;

namespace ZalraNix.CustomTemplate.MasterData;

/// <summary>
/// The list of databases the user can log into, kept in a SQLite file in DebugFolder. Each call
/// uses a context of its own.
/// </summary>
public class MasterDbContext : DbContext
{
    public static string DebugFolder { get; set; }

    public DbSet<MasterRecord> MasterRecords { get; set; }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        optionsBuilder.UseSqlite($"Data Source={Path.Combine(DebugFolder, "MasterDb.sqlite")}");
    }

    /// <summary>
    /// Creates the file when it is missing, with the demo database as entry Id 1, the default.
    /// </summary>
    public static void ConnectToMaster(string demoName)
    {
        using var context = new MasterDbContext();
        if (context.Database.EnsureCreated())
        {
            context.MasterRecords.Add(new MasterRecord
            {
                Id = 1, Name = demoName, Platform = (byte)DbPlatforms.Sqlite, FilePath = DebugFolder,
                FileName = demoName + ".sqlite", IsDefault = true
            });
            context.SaveChanges();
        }
    }

    public static List<MasterRecord> GetData()
    {
        using var context = new MasterDbContext();
        return context.MasterRecords.OrderBy(p => p.Name).ToList();
    }

    public static MasterRecord GetDefaultMasterRecord()
    {
        using var context = new MasterDbContext();
        return context.MasterRecords.FirstOrDefault(p => p.IsDefault);
    }

    /// <summary>
    /// Adds a record with no Id, which then gets its new Id; otherwise updates it.
    /// </summary>
    public static void SaveMasterRecord(MasterRecord masterRecord)
    {
        using var context = new MasterDbContext();
        if (masterRecord.Id == 0)
        {
            context.Add(masterRecord);
        }
        else
        {
            context.Update(masterRecord);
        }
        context.SaveChanges();
    }

    /// <summary>
    /// A failure is shown to the user and returns false.
    /// </summary>
    public static bool DeleteMaster(int id, string appItem)
    {
        using var context = new MasterDbContext();
        context.Remove(new MasterRecord { Id = id });
        return context.CommitChanges($"Deleting {appItem}", false);
    }
}
