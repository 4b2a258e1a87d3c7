/*
 * Stands in for a database with one in-memory list. Each context buffers its adds and removes, and
 * only Commit applies them to the shared rows.
 */
using ZalraNix.DbLookup.DataProcessor;

namespace ZalraNix.DbLookup.Testing;

/// <summary>
/// A repository whose rows are held in memory, for unit tests; every context it hands out
/// shares them.
/// </summary>
public class TestDataRepository : SystemDataRepository
{
    private readonly List<object> _rows = new();

    public override IDbContext GetDataContext() => new TestDbContext(_rows);

    /// <summary>
    /// The processor is ignored, so every context sees the same rows.
    /// </summary>
    public override IDbContext GetDataContext(DbDataProcessor dataProcessor) => GetDataContext();

    private class TestDbContext : IDbContext
    {
        private readonly List<object> _rows;
        private readonly List<object> _added = new();
        private readonly List<object> _removed = new();

        public TestDbContext(List<object> rows)
        {
            _rows = rows;
        }

        /// <summary>
        /// ToList copies the matching rows, so a query already taken is not changed by later
        /// commits.
        /// </summary>
        public IQueryable<T> GetTable<T>() where T : class => _rows.OfType<T>().ToList().AsQueryable();

        public void AddRange(IEnumerable<object> entities) => _added.AddRange(entities);

        public void RemoveRange(IEnumerable<object> entities) => _removed.AddRange(entities);

        public bool Commit(string message, bool silent)
        {
            _rows.AddRange(_added);
            // Rows are matched with Equals, which compares references unless the entity overrides
            // it.
            _rows.RemoveAll(_removed.Contains);
            _added.Clear();
            _removed.Clear();
            // Commit never fails here, so the silent flag and the message are not used.
            return true;
        }
    }
}
