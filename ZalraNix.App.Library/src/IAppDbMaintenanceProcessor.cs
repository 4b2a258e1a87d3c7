/*
 * Extends the maintenance data processor contract with a settable window read-only flag.
 */
using ZalraNix.DbMaintenance;

namespace ZalraNix.App.Library
{
    public interface IAppDbMaintenanceProcessor : IDbMaintenanceDataProcessor
    {
        bool WindowReadOnlyMode { get; set; }
    }
}
