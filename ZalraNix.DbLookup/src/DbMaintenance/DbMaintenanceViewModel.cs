using ZalraNix.DbLookup;

namespace ZalraNix.DbMaintenance;

public interface IDbMaintenanceDataProcessor
{
}

public abstract class DbMaintenanceViewModel<TEntity> where TEntity : class, new()
{
    /// <summary>
    /// The arguments of the lookup that opened this screen; null when no lookup opened it.
    /// </summary>
    public LookupAddViewArgs LookupAddViewArgs { get; private set; }

    /// <summary>
    /// Called by the view once it is loaded.
    /// </summary>
    public void OnViewLoaded(LookupAddViewArgs lookupAddViewArgs)
    {
        LookupAddViewArgs = lookupAddViewArgs;
        Initialize();
    }

    protected virtual void Initialize()
    {
    }
}
