/*
 * Holds the settings of one table. LookupDefinition is typed as object, so any LookupDefinition of
 * any lookup type can be attached.
 */
namespace ZalraNix.DbLookup.ModelDefinition;

public class TableDefinition<TEntity> where TEntity : class
{
    public int PriorityLevel { get; set; }

    /// <summary>
    /// This stays true until ShowInAdvFind(false) is called.
    /// </summary>
    public bool CanViewInAdvancedFind { get; private set; } = true;

    public object LookupDefinition { get; private set; }

    public void ShowInAdvFind(bool value)
    {
        CanViewInAdvancedFind = value;
    }

    public void HasLookupDefinition(object lookupDefinition)
    {
        LookupDefinition = lookupDefinition;
    }
}
