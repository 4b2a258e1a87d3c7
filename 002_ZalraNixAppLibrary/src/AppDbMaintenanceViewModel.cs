using Microsoft.EntityFrameworkCore;
using ZalraNix.DataEntryControls.Engine;
using ZalraNix.DbLookup;
using ZalraNix.DbMaintenance;

namespace ZalraNix.App.Library
{
    public abstract class AppDbMaintenanceViewModel<TEntity> : DbMaintenanceViewModel<TEntity>
        where TEntity : class, new()
    {
        public RelayCommand SaveSelectButtonCommand { get; set; }

        protected override void Initialize()
        {
            // Runs the base setup before the read-only check so LookupAddViewArgs is available and
            // SaveSelectButtonCommand is assigned; otherwise this line could dereference null.
            base.Initialize();
            // Without lookup arguments, save-and-select keeps its enabled state.
            if (LookupAddViewArgs != null && LookupAddViewArgs.LookupReadOnlyMode)
            {
                SaveSelectButtonCommand.IsEnabled = false;
            }
        }
    }
}
