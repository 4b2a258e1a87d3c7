using ZalraNix.DbLookup.DataProcessor;

namespace ZalraNix.DbLookup;

public static class SystemGlobals
{
    public static bool UnitTestMode { get; set; }

    public static SystemDataRepository DataRepository { get; set; }
}

public abstract class SystemDataRepository
{
    public abstract IDbContext GetDataContext();

    public abstract IDbContext GetDataContext(DbDataProcessor dataProcessor);
}

/// <summary>
/// A unit of work over the tables of one database.
/// </summary>
public interface IDbContext
{
    IQueryable<T> GetTable<T>() where T : class;

    void AddRange(IEnumerable<object> entities);

    void RemoveRange(IEnumerable<object> entities);

    /// <summary>
    /// Saves what was added and removed; a failure is shown to the user with the message as its
    /// caption unless silent, and returns false.
    /// </summary>
    bool Commit(string message, bool silent);
}

public class LookupAddViewArgs
{
    public bool LookupReadOnlyMode { get; set; }
}
