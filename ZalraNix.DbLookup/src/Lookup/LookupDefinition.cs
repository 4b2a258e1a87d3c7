/*
 * Records the columns a lookup shows. Each column is stored by the property names taken from two
 * expressions plus a caption and a width, and is kept in the order added.
 */
using System.Linq.Expressions;
using ZalraNix.DbLookup.ModelDefinition;

namespace ZalraNix.DbLookup.Lookup;

public record LookupColumnDefinition(string LookupPropertyName, string Caption,
    string EntityPropertyName, double PercentWidth);

/// <summary>
/// The columns a lookup of TEntity shows, each a TLookup property filled from a TEntity
/// property.
/// </summary>
public class LookupDefinition<TLookup, TEntity> where TEntity : class
{
    public TableDefinition<TEntity> TableDefinition { get; }

    public List<LookupColumnDefinition> VisibleColumns { get; } = new();

    public LookupDefinition(TableDefinition<TEntity> tableDefinition)
    {
        TableDefinition = tableDefinition;
    }

    public void AddVisibleColumnDefinition<TLookupValue, TEntityValue>(
        Expression<Func<TLookup, TLookupValue>> lookupProperty, string caption,
        Expression<Func<TEntity, TEntityValue>> entityProperty, double percentWidth)
    {
        // Each expression body must be a plain member access, such as p => p.Name. A body with a
        // conversion or a method call makes the cast throw InvalidCastException.
        VisibleColumns.Add(new LookupColumnDefinition(((MemberExpression)lookupProperty.Body).Member.Name,
            caption, ((MemberExpression)entityProperty.Body).Member.Name, percentWidth));
    }
}
