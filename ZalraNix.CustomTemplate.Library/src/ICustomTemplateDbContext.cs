using Microsoft.EntityFrameworkCore;
using ZalraNix.DbLookup;

namespace ZalraNix.CustomTemplate.Library;

/// <summary>
/// The app's context on either platform.
/// </summary>
public interface ICustomTemplateDbContext : IDbContext
{
    DbContext DbContext { get; }

    DbSet<SystemMaster> SystemMaster { get; }
}
