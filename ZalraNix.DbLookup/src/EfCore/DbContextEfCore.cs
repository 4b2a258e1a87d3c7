using Microsoft.EntityFrameworkCore;
using ZalraNix.DataEntryControls.Engine;
using ZalraNix.DbLookup.DataProcessor;

namespace ZalraNix.DbLookup.EfCore;

/// <summary>
/// An EF Core context that is the framework's IDbContext; AddRange and RemoveRange are
/// DbContext's own.
/// </summary>
public abstract class DbContextEfCore : DbContext, IDbContext
{
    public abstract void SetProcessor(DbDataProcessor processor);

    public abstract void SetConnectionString(string connectionString);

    public IQueryable<T> GetTable<T>() where T : class => Set<T>();

    public bool Commit(string message, bool silent) => this.CommitChanges(message, silent);
}

public static class DbContextExtensions
{
    /// <summary>
    /// Saves a new row; a failure is shown to the user with the message as its caption.
    /// </summary>
    public static bool AddNewEntity<TEntity>(this DbContext context, DbSet<TEntity> dbSet,
        TEntity entity, string message) where TEntity : class
    {
        dbSet.Add(entity);
        return context.CommitChanges(message, false);
    }

    /// <summary>
    /// Saves the pending changes; returns false on failure, which is shown unless silent.
    /// </summary>
    public static bool CommitChanges(this DbContext context, string message, bool silent)
    {
        try
        {
            context.SaveChanges();
            return true;
        }
        catch (Exception e)
        {
            if (!silent)
            {
                ControlsGlobals.UserInterface.ShowMessageBox(e.GetBaseException().Message, message,
                    RsMessageBoxIcons.Exclamation);
            }
            return false;
        }
    }
}
