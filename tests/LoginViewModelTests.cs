/*
 * Exercises the login dialog's view model. It covers the list of master records with the active
 * one marked, command enabling by selection, setting the default, adding, editing, deleting,
 * attaching an existing data file, and logging in and cancelling. Each test builds a fresh app
 * through Open, then scripts the user's choices through TestLoginView's properties and the test
 * message box's Answer.
 */
using ZalraNix.App.Library;
using ZalraNix.CustomTemplate.Library;
using ZalraNix.CustomTemplate.Library.ViewModels;
using ZalraNix.CustomTemplate.MasterData;
using ZalraNix.DataEntryControls.Engine;
using ZalraNix.DevLogix.Sqlite;

namespace ZalraNix.Tests;

/// <summary>
/// Drives the login dialog's view model through a view that stands in for its window.
/// </summary>
public class LoginViewModelTests
{
    /// <summary>
    /// Dialog calls return the preset Answer or Connection, login calls the real
    /// LoginToMasterRecord, and closing or shutting down only sets a flag the tests read back.
    /// </summary>
    private class TestLoginView : ILoginView
    {
        public MasterRecord Answer { get; set; }
        public MasterRecordEditorViewModel Connection { get; set; }
        public bool Closed { get; private set; }
        public bool ShutDown { get; private set; }

        /// <summary>
        /// A null Answer acts as a cancelled edit: the caller's record is left as it was and false
        /// is returned. Otherwise the caller's reference is replaced by Answer.
        /// </summary>
        public bool EditMasterRecord(ref MasterRecord masterRecord)
        {
            if (Answer == null)
            {
                return false;
            }
            masterRecord = Answer;
            return true;
        }

        public MasterRecord ShowAddMasterRecord() => Answer;

        /// <summary>
        /// A null or empty error text counts as a successful login.
        /// </summary>
        public bool LoginToMasterRecord(MasterRecord masterRecord) =>
            CustomTemplateAppGlobals.LoginToMasterRecord(masterRecord).IsNullOrEmpty();

        public void CloseWindow() => Closed = true;

        public void ShutDownApplication() => ShutDown = true;

        public MasterRecordEditorViewModel GetMasterRecordConnection() => Connection;
    }

    /// <summary>
    /// xUnit creates a new instance of the test class for each test, so every test gets its own
    /// view.
    /// </summary>
    private readonly TestLoginView _view = new();

    /// <summary>
    /// Each record gets its own temp folder and a file named after it, e.g. "Zulu" gives
    /// "Zulu.sqlite" in a new directory.
    /// </summary>
    private static MasterRecord NewRecord(string name) =>
        new() { Name = name, FilePath = TestApp.NewFolder(), FileName = name + ".sqlite" };

    /// <summary>
    /// The app logged into the demo, with Alpha and Zulu saved beside it.
    /// </summary>
    private LoginViewModel Open(bool login = true)
    {
        TestApp.Start(login);
        // Without a login the master list still has to be opened here, in the program folder that
        // TestApp.Start clears, so the saves below have a list to go to.
        if (!login)
        {
            MasterDbContext.DebugFolder = AppContext.BaseDirectory;
            MasterDbContext.ConnectToMaster("DevLogix Demo");
        }
        // Zulu is saved before Alpha, so the alphabetical order asserted later cannot come from
        // save order.
        MasterDbContext.SaveMasterRecord(NewRecord("Zulu"));
        MasterDbContext.SaveMasterRecord(NewRecord("Alpha"));
        var viewModel = new LoginViewModel();
        viewModel.OnViewLoaded(_view);
        return viewModel;
    }

    private static LoginListBoxItem Item(LoginViewModel viewModel, string text) =>
        viewModel.Items.Single(p => p.Text == text);

    [Fact]
    public void List_MarksActiveAndEnablesCommands()
    {
        var viewModel = Open();

        // Items are sorted by name, and the entry logged into is shown with "(Active) " in front
        // and selected.
        Assert.Equal(new[] { "Alpha", "(Active) DevLogix Demo", "Zulu" }, viewModel.Items.Select(p => p.Text));
        Assert.Same(viewModel.Items[1], viewModel.SelectedItem);
        // Edit and Delete stay disabled while the active entry is selected, and enable for any
        // other.
        Assert.False(viewModel.EditCommand.IsEnabled || viewModel.DeleteCommand.IsEnabled);
        viewModel.SelectedItem = Item(viewModel, "Zulu");
        Assert.True(viewModel.EditCommand.IsEnabled && viewModel.DeleteCommand.IsEnabled);
        viewModel.SelectedItem = null;
        // With nothing selected, Login is disabled.
        Assert.False(viewModel.LoginCommand.IsEnabled);

        viewModel = Open(login: false);
        // Without a login no item is active, so the first item in sorted order is selected.
        Assert.Equal("Alpha", viewModel.SelectedItem.Text);
        viewModel.SelectedItem = Item(viewModel, "DevLogix Demo");
        // The demo entry cannot be deleted even when it is not active, while Login stays enabled
        // for it.
        Assert.False(viewModel.DeleteCommand.IsEnabled);
        Assert.True(viewModel.LoginCommand.IsEnabled);
    }

    [Fact]
    public void IsDefault_SavesAndClearsTheOthers()
    {
        var viewModel = Open();
        viewModel.SelectedItem = Item(viewModel, "Zulu");

        // Setting IsDefault saves at once, and afterwards exactly one saved record is default.
        viewModel.IsDefault = true;

        Assert.Equal("Zulu", MasterDbContext.GetDefaultMasterRecord().Name);
        Assert.Single(MasterDbContext.GetData(), p => p.IsDefault);
    }

    [Fact]
    public void AddAndEdit_SaveWhatTheViewAccepts()
    {
        var viewModel = Open();
        _view.Answer = NewRecord("Beta");

        viewModel.AddNewCommand.Execute(null);

        // The list stays sorted after an add, so Beta lands between Alpha and the demo entry and
        // becomes the selection.
        Assert.Equal(viewModel.Items.OrderBy(p => p.Text), viewModel.Items);
        Assert.Same(Item(viewModel, "Beta"), viewModel.SelectedItem);
        // The Id assigned by saving is found on the view's Answer object.
        Assert.Contains(MasterDbContext.GetData(), p => p.Name == "Beta" && p.Id == _view.Answer.Id);

        // The first edit is cancelled and changes nothing. The second returns a record with the
        // same Id, which renames the entry to Gamma in both the list and the master list.
        _view.Answer = null;
        viewModel.EditCommand.Execute(null);
        _view.Answer = new MasterRecord { Id = viewModel.SelectedItem.MasterRecord.Id, Name = "Gamma" };
        viewModel.EditCommand.Execute(null);

        Assert.Equal("Gamma", viewModel.SelectedItem.Text);
        Assert.Equal(new[] { "Alpha", "DevLogix Demo", "Gamma", "Zulu" }, MasterDbContext.GetData().Select(p => p.Name));
    }

    [Fact]
    public void Delete_RefusesDemoAndAsksForOthers()
    {
        var viewModel = Open(login: false);
        viewModel.SelectedItem = Item(viewModel, "DevLogix Demo");
        viewModel.DeleteCommand.Execute(null);
        // The demo entry is refused with a message and no confirmation is asked.
        Assert.Equal("Deleting DevLogix Demo is not allowed.", Assert.Single(TestApp.UserInterface.Messages));

        viewModel.SelectedItem = Item(viewModel, "Zulu");
        // Answering No keeps all three entries: Alpha, the demo and Zulu.
        TestApp.UserInterface.Answer = MessageBoxButtonsResult.No;
        viewModel.DeleteCommand.Execute(null);
        Assert.Equal(3, MasterDbContext.GetData().Count);

        TestApp.UserInterface.Answer = MessageBoxButtonsResult.Yes;
        viewModel.DeleteCommand.Execute(null);
        Assert.DoesNotContain(MasterDbContext.GetData(), p => p.Name == "Zulu");
        Assert.DoesNotContain(viewModel.Items, p => p.Text == "Zulu");
    }

    [Fact]
    public void ConnectToDataFile_AddsDatabaseNamedInItsSystemMaster()
    {
        var viewModel = Open();
        var demo = CustomTemplateAppGlobals.MasterRecord;
        var remote = NewRecord("Remote");
        CustomTemplateAppGlobals.LoginToMasterRecord(remote);
        var empty = NewRecord("Empty");
        CustomTemplateAppGlobals.SetupDataProcessors(empty);
        // Remote is logged into, which writes its SystemMaster row, while Empty is only migrated.
        // The final count of four items (Alpha, demo, Zulu, Remote) shows that connecting to Empty
        // adds no entry.
        using (var context = new DevLogixSqliteDbContext())
        {
            CustomTemplateAppGlobals.MigrateContext(context);
        }
        // Logging back into the demo gives the connection string that must still be active after
        // both connect attempts.
        CustomTemplateAppGlobals.LoginToMasterRecord(demo);
        var demoConnection = CustomTemplateAppGlobals.SqliteDataProcessor.ConnectionString;

        foreach (var record in new[] { remote, empty })
        {
            // Each pass fakes an accepted connection dialog pointing at one SQLite file.
            _view.Connection = new MasterRecordEditorViewModel { DialogResult = true, DbPlatform = DbPlatforms.Sqlite };
            _view.Connection.SqliteLoginViewModel.FilePath = record.FilePath;
            _view.Connection.SqliteLoginViewModel.FileName = record.FileName;
            viewModel.ConnectToDataFileCommand.Execute(null);
        }

        // The last successful connect leaves Remote selected, with its file name saved in the
        // master list.
        Assert.Equal("Remote", viewModel.SelectedItem.Text);
        Assert.Equal(remote.FileName, MasterDbContext.GetData().Single(p => p.Name == "Remote").FileName);
        Assert.Equal(4, viewModel.Items.Count);
        Assert.Equal(demoConnection, CustomTemplateAppGlobals.SqliteDataProcessor.ConnectionString);
    }

    [Fact]
    public void LoginAndCancel_CloseWithTheirResult()
    {
        var viewModel = Open();
        viewModel.SelectedItem = Item(viewModel, "Zulu");

        viewModel.LoginCommand.Execute(null);

        Assert.Equal("Zulu", CustomTemplateAppGlobals.MasterRecord.Name);
        Assert.True(viewModel.DialogResult && _view.Closed);

        var cancelled = new LoginViewModel();
        // A second view model with its own view checks that cancelling closes it with a false
        // result.
        cancelled.OnViewLoaded(new TestLoginView());
        cancelled.CancelCommand.Execute(null);
        Assert.False(cancelled.DialogResult);
        Assert.True(((TestLoginView)cancelled.View).Closed);
    }

    [Fact]
    public async Task DoCancelClose_WithoutLogin_AsksToShutDown()
    {
        var viewModel = Open(login: false);

        // Without a login, closing asks whether to shut down. With No it returns true and nothing
        // shuts down, and with Yes it returns false and the view is told to shut down.
        TestApp.UserInterface.Answer = MessageBoxButtonsResult.No;
        Assert.True(await viewModel.DoCancelClose());
        Assert.False(_view.ShutDown);

        TestApp.UserInterface.Answer = MessageBoxButtonsResult.Yes;
        Assert.False(await viewModel.DoCancelClose());
        Assert.True(_view.ShutDown);
    }
}
