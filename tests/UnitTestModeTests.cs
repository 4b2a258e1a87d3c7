/*
 * Checks the unit-testing start-up, where data goes through a TestDataRepository instead of a
 * database file. It also checks that a maintenance view model disables Save/Select when its lookup
 * is opened read-only.
 */
using ZalraNix.App.Library;
using ZalraNix.CustomTemplate.Library;
using ZalraNix.DbLookup;
using ZalraNix.DbLookup.Testing;

namespace ZalraNix.Tests;

public class UnitTestModeTests
{
    [Fact]
    public void UtInitialize_RunsDataThroughTestRepository()
    {
        var globals = TestApp.Start(initialize: false);
        var repository = new TestDataRepository();
        globals.UtInitialize(repository);

        // AllowMigrate still returns true, and the test repository ends with no SystemMaster rows.
        Assert.True(CustomTemplateAppGlobals.AllowMigrate());
        Assert.Empty(repository.GetDataContext().GetTable<SystemMaster>());

        // Calling UtInitialize again with the same repository keeps it in use and does not
        // duplicate the lookup's single visible column.
        globals.UtInitialize(repository);
        Assert.Same(repository, SystemGlobals.DataRepository);
        Assert.Single(CustomTemplateAppGlobals.LookupContext.SystemMasterLookupDefinition.VisibleColumns);
    }

    /// <summary>
    /// Gives the generic maintenance view model a concrete SystemMaster type, with a Save/Select
    /// that does nothing.
    /// </summary>
    private class SystemMasterMaintenanceViewModel : AppDbMaintenanceViewModel<SystemMaster>
    {
        protected override void OnSaveSelect()
        {
        }
    }

    [Fact]
    public void AppDbMaintenance_ReadOnlyLookupDisablesSaveSelect()
    {
        var readOnly = new SystemMasterMaintenanceViewModel();
        readOnly.OnViewLoaded(new LookupAddViewArgs { LookupReadOnlyMode = true });
        Assert.False(readOnly.SaveSelectButtonCommand.IsEnabled);

        var noLookup = new SystemMasterMaintenanceViewModel();
        // Null view arguments count as no lookup, so Save/Select stays enabled.
        noLookup.OnViewLoaded(null);
        Assert.True(noLookup.SaveSelectButtonCommand.IsEnabled);
    }
}
