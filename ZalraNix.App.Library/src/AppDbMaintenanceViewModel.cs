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

        protected AppDbMaintenanceViewModel()
        {
            SaveSelectButtonCommand = new RelayCommand(OnSaveSelect);
        }

        /// <summary>
        /// Saves the record and selects it in the lookup that opened this screen.
        /// </summary>
        protected abstract void OnSaveSelect();

        protected override void Initialize()
        {
            // Runs the base setup before the read-only check so LookupAddViewArgs is available;
            // SaveSelectButtonCommand was assigned by the constructor.
            base.Initialize();
            // Without lookup arguments, save-and-select keeps its enabled state.
            if (LookupAddViewArgs != null && LookupAddViewArgs.LookupReadOnlyMode)
            {
                SaveSelectButtonCommand.IsEnabled = false;
            }
        }
    }
}
