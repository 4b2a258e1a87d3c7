using Microsoft.EntityFrameworkCore;
using ZalraNix.DbLookup.DataProcessor;
using ZalraNix.DbLookup.ModelDefinition;

namespace ZalraNix.DbLookup.EfCore;

/// <summary>
/// Holds a TableDefinition property for each table and the lookup definitions built on them.
/// </summary>
public abstract class LookupContext
{
    public abstract DbDataProcessor DataProcessor { get; }

    public bool Initialized { get; private set; }

    protected DbContext DbContext { get; private set; }

    public void SetDbContext(DbContext dbContext)
    {
        DbContext = dbContext;
    }

    /// <summary>
    /// Creates every TableDefinition property anew, then sets up the model and the lookup
    /// definitions, so that running it again starts from empty definitions.
    /// </summary>
    public void Initialize()
    {
        foreach (var property in GetType().GetProperties())
        {
            var type = property.PropertyType;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(TableDefinition<>))
            {
                property.SetValue(this, Activator.CreateInstance(type));
            }
        }

        SetupModel();
        InitializeLookupDefinitions();
        Initialized = true;
    }

    protected abstract void SetupModel();

    protected abstract void InitializeLookupDefinitions();
}
