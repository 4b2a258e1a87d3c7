/*
 * Drives a login dialog that lists saved master records and lets the user pick one to log in to,
 * add, edit, delete or mark as default. The constructor loads every record from MasterDbContext,
 * wraps each in a LoginListBoxItem and preselects the active record or the first one. Changing the
 * selection resets IsDefault, and SelectedItem updates which commands are enabled. Each command
 * opens a dialog through the ILoginView passed in OnViewLoaded and then saves to MasterDbContext.
 * OnViewLoaded must run before any command fires, because every command handler except Delete
 * calls View. ConnectToDataFile briefly points the global data processors at another database to
 * read its master name, then restores them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ZalraNix.App.Interop;
using ZalraNix.App.Library;
using ZalraNix.CustomTemplate.MasterData;
using ZalraNix.DataEntryControls.Engine;
using ZalraNix.DbLookup;
using ZalraNix.DbLookup.DataProcessor;

namespace ZalraNix.CustomTemplate.Library.ViewModels
{
    public class LoginViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing list for Items; replaced wholesale when a record is added so the list stays
        /// sorted.
        /// </summary>
        private ObservableCollection<LoginListBoxItem> _listBoxItems;
        private LoginListBoxItem _selectedItem;
        private bool _isDefault;
        /// <summary>
        /// Set only at the end of the constructor. SetEnabled does nothing while it is false,
        /// because SelectedItem can be assigned before the commands exist.
        /// </summary>
        private readonly bool _initialized;
        /// <summary>
        /// True only while the SelectedItem setter copies the new record's IsDefault flag.
        /// UpdateDefaults checks it so that merely selecting a record does not save anything.
        /// </summary>
        private bool _selectingMaster;

        public ILoginView View { get; private set; }


        public ObservableCollection<LoginListBoxItem> Items
        {
            get => _listBoxItems;
            set
            {
                if (_listBoxItems == value)
                {
                    return;
                }

                _listBoxItems = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The setter raises its change notification only after IsDefault has been synced. It then
        /// re-evaluates the Edit, Delete and Login commands.
        /// </summary>
        public LoginListBoxItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (_selectedItem == value)
                {
                    return;
                }

                _selectingMaster = true;

                _selectedItem = value;
                if (SelectedItem == null)
                {
                    IsDefault = false;
                }
                else
                {
                    // Runs with _selectingMaster set, so the IsDefault setter notifies the view
                    // but skips UpdateDefaults and writes nothing to the database.
                    IsDefault = SelectedItem.MasterRecord.IsDefault;
                }
                _selectingMaster = false;
                OnPropertyChanged();
                SetEnabled();
            }
        }

        /// <summary>
        /// A change made by the user is persisted through UpdateDefaults before listeners are
        /// notified. Setting the current value again does nothing.
        /// </summary>
        public bool IsDefault
        {
            get => _isDefault;
            set
            {
                if (_isDefault == value)
                {
                    return;
                }

                _isDefault = value;
                UpdateDefaults();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True only after a successful Login. Cancel and the initial state leave it false, and
        /// DoCancelClose reads it.
        /// </summary>
        public bool DialogResult { get; private set; }

        public RelayCommand AddNewCommand { get; }
        public RelayCommand EditCommand { get; }
        public RelayCommand DeleteCommand { get; }
        public RelayCommand ConnectToDataFileCommand { get; }
        public RelayCommand LoginCommand { get; }
        public RelayCommand CancelCommand { get; }
        /// <summary>
        /// Set by DoCancelClose to tell the caller whether the window close should be aborted.
        /// </summary>
        public bool CancelClose { get; private set; }

        public LoginViewModel()
        {
            Items = new ObservableCollection<LoginListBoxItem>();
            var masterData = MasterDbContext.GetData();
            foreach (var masterRecord in masterData)
            {
                var listBoxItem = new LoginListBoxItem()
                {
                    MasterRecord = masterRecord,
                    Text = masterRecord.Name
                };

                Items.Add(listBoxItem);

                // The record already logged in gets an "(Active) " prefix on its display text and
                // becomes the initial selection. If several records matched, the last one would
                // win.
                if (CustomTemplateAppGlobals.MasterRecord != null 
                    && CustomTemplateAppGlobals.MasterRecord.Id == masterRecord.Id)
                {
                    listBoxItem.Text = "(Active) " + listBoxItem.Text;
                    SelectedItem = listBoxItem;
                    IsDefault = masterRecord.IsDefault;
                }
            }

            // With no active record, for example at first login, the first loaded record is
            // selected. An empty list leaves SelectedItem null, which disables Edit, Delete and
            // Login.
            if (SelectedItem == null 
                && Items.Any())
            {
                SelectedItem = Items[0];
            }

            AddNewCommand = new RelayCommand(AddNewMasterRecord);
            EditCommand = new RelayCommand(EditMasterRecord);
            DeleteCommand = new RelayCommand(DeleteMasterRecord);
            ConnectToDataFileCommand = new RelayCommand(ConnectToDataFile);
            LoginCommand = new RelayCommand(Login);
            CancelCommand = new RelayCommand(Cancel);

            // Commands exist only from here on, so SetEnabled is called explicitly once the guard
            // is lifted.
            _initialized = true;
            SetEnabled();
        }

        private void SetEnabled()
        {
            if (_initialized)
            {
                // Edit is deliberately tied to the same rule as Delete: the record with Id 1 and
                // the currently active record can be neither edited nor deleted.
                EditCommand.IsEnabled = DeleteCommand.IsEnabled = CanDeleteMasterRecord();
                LoginCommand.IsEnabled = CanLogin();
            }
        }

        public void OnViewLoaded(ILoginView loginView)
        {
            View = loginView;
        }

        /// <summary>
        /// The view receives the record by ref and may replace it. Only a true return stores the
        /// result, saves it and refreshes the text. The text is rebuilt from Name alone, without
        /// any "(Active) " prefix.
        /// </summary>
        private void EditMasterRecord()
        {
            var masterRecord = SelectedItem.MasterRecord;
            if (View.EditMasterRecord(ref masterRecord))
            {
                SelectedItem.MasterRecord = masterRecord;
                MasterDbContext.SaveMasterRecord(SelectedItem.MasterRecord);
                SelectedItem.Text = SelectedItem.MasterRecord.Name;
            }
        }

        /// <summary>
        /// Does nothing during selection changes. Otherwise it saves the selected record's new
        /// flag. When the flag becomes true, it also clears and saves every other record that was
        /// marked default, so at most one record stays default. Clearing the flag only saves the
        /// selected record.
        /// </summary>
        private void UpdateDefaults()
        {
            if (_selectingMaster)
            {
                return;
            }

            SelectedItem.MasterRecord.IsDefault = IsDefault;
            MasterDbContext.SaveMasterRecord(SelectedItem.MasterRecord);

            if (IsDefault)
            {
                //This is now the default.  Clear any others.
                foreach (LoginListBoxItem listBoxItem in Items)
                {
                    if (listBoxItem != SelectedItem)
                    {
                        if (listBoxItem.MasterRecord.IsDefault)
                        {
                            listBoxItem.MasterRecord.IsDefault = false;
                            MasterDbContext.SaveMasterRecord(listBoxItem.MasterRecord);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false with no selection, for the record with Id 1, or for the record currently
        /// logged in. For example, if the active record has Id 4 and record 4 is selected, the
        /// result is false.
        /// </summary>
        private bool CanDeleteMasterRecord()
        {
            if (SelectedItem == null)
            {
                return false;
            }
            if (SelectedItem.MasterRecord.Id == 1)
            {
                return false;
            }
            if (CustomTemplateAppGlobals.MasterRecord != null)
            {
                if (CustomTemplateAppGlobals.MasterRecord.Id == SelectedItem.MasterRecord.Id)
                {
                    return false;
                }
            }

            return true;
        }

        private async void DeleteMasterRecord()
        {
            // Repeats the Id 1 check with a message box, separately from command enabling.
            if (SelectedItem.MasterRecord.Id == 1)
            {
                var message = "Deleting " + CustomTemplateAppGlobals.Globals.AppDemoName + " is not allowed.";
                ControlsGlobals.UserInterface.ShowMessageBox(message, "Invalid Operation", RsMessageBoxIcons.Exclamation);
                return;
            }

            var confirmMessage = $"Are you sure you wish to delete this {CustomTemplateAppGlobals.Globals.AppItem}?";
            // The user must answer Yes before anything is deleted.
            var result = await ControlsGlobals.UserInterface.ShowYesNoMessageBox(confirmMessage, "Confirm Delete");

            if (result == MessageBoxButtonsResult.Yes)
            {
                // The item leaves the list only if MasterDbContext reports success. The first
                // remaining item is then selected, which refreshes the command states.
                if (MasterDbContext.DeleteMaster(SelectedItem.MasterRecord.Id, CustomTemplateAppGlobals.Globals.AppItem))
                {
                    Items.Remove(SelectedItem);
                    SelectedItem = Items[0];
                }
            }
        }

        private void AddNewMasterRecord()
        {
            // A null result means the add dialog was dismissed without a new record.
            var result = View.ShowAddMasterRecord();
            if (result != null)
            {
                AddNewMaster(result);
            }
        }

        /// <summary>
        /// Adds the item, then swaps Items for a new collection sorted by Text; this raises a
        /// change notification for Items. The same item instance is carried into the sorted
        /// collection, so selecting it afterwards still finds it.
        /// </summary>
        private void AddNewMaster(MasterRecord newMaster)
        {
            var listBoxItem = new LoginListBoxItem()
            { MasterRecord = newMaster, Text = newMaster.Name };
            Items.Add(listBoxItem);
            Items = new ObservableCollection<LoginListBoxItem>(Items.OrderBy(o => o.Text));
            MasterDbContext.SaveMasterRecord(newMaster);

            SelectedItem = listBoxItem;
        }

        private bool CanLogin()
        {
            return SelectedItem != null;
        }

        /// <summary>
        /// The view performs the actual login check. Only on success does the selected record
        /// become the global active record and the window close with DialogResult true.
        /// </summary>
        private void Login()
        {
            var result = View.LoginToMasterRecord(SelectedItem.MasterRecord);
            if (result)
            {
                CustomTemplateAppGlobals.MasterRecord = SelectedItem.MasterRecord;
                DialogResult = true;
                View.CloseWindow();
            }
        }

        private void Cancel()
        {
            DialogResult = false;
            View.CloseWindow();
        }

        /// <summary>
        /// Returns true when closing should be cancelled. That happens only when nobody is logged
        /// in, Login did not succeed, and the user answers No. Answering Yes asks the view to shut
        /// the application down and returns false. Every other case also returns false without
        /// prompting.
        /// </summary>
        public async Task<bool> DoCancelClose()
        {
            CancelClose = false;
            if (CustomTemplateAppGlobals.MasterRecord == null && !DialogResult)
            {
                var message = "Application will shut down if you do not login.  Do you wish to continue?";
                var result =
                    await ControlsGlobals.UserInterface.ShowYesNoMessageBox(message, "Login Failure");
                if (result == MessageBoxButtonsResult.Yes)
                {
                    View.ShutDownApplication();
                }
                else
                {
                    CancelClose = true;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A confirmed connection dialog temporarily switches the global platform and the matching
        /// data processor to the chosen database. ConnectToMaster reads that database. The previous
        /// processor settings and platform are then put back. MySql only has its platform switched
        /// and restored. An unknown platform throws.
        /// </summary>
        private void ConnectToDataFile()
        {
            var result = View.GetMasterRecordConnection();
            if (result.DialogResult)
            {
                var oldPlatform = CustomTemplateAppGlobals.DbPlatform;
                CustomTemplateAppGlobals.DbPlatform = result.DbPlatform;
                var master = new MasterRecord();
                master.Platform = (byte)result.DbPlatform;
                switch (result.DbPlatform)
                {
                    case DbPlatforms.Sqlite:
                        // Remembers whether a SQLite processor already existed so its file
                        // settings can be restored after SetupDataProcessors repoints it.
                        var oldSqlite = CustomTemplateAppGlobals.SqliteDataProcessor != null;
                        var path = string.Empty;
                        var file = string.Empty;
                        if (oldSqlite)
                        {
                            path = CustomTemplateAppGlobals.SqliteDataProcessor.FilePath;
                            file = CustomTemplateAppGlobals.SqliteDataProcessor.FileName;
                        }
                        master.FilePath = result.SqliteLoginViewModel.FilePath;
                        master.FileName = result.SqliteLoginViewModel.FileName;
                        CustomTemplateAppGlobals.SetupDataProcessors(master);
                        ConnectToMaster(result);
                        if (oldSqlite)
                        {
                            CustomTemplateAppGlobals.SqliteDataProcessor.FilePath = path;
                            CustomTemplateAppGlobals.SqliteDataProcessor.FileName = file;
                        }
                        break;
                    case DbPlatforms.SqlServer:
                        var oldSql = CustomTemplateAppGlobals.SqlServerDataProcessor != null;
                        var server = string.Empty;
                        var database = string.Empty;
                        // Defaults used only when no SQL Server processor existed; in that case
                        // nothing is written back afterwards.
                        var securityType = SecurityTypes.Integrated;
                        var userName = string.Empty;
                        var password = string.Empty;
                        if (oldSql)
                        {
                            server = CustomTemplateAppGlobals.SqlServerDataProcessor.Server;
                            database = CustomTemplateAppGlobals.SqlServerDataProcessor.Database;
                            securityType = CustomTemplateAppGlobals.SqlServerDataProcessor.SecurityType;
                            userName = CustomTemplateAppGlobals.SqlServerDataProcessor.UserName;
                            password = CustomTemplateAppGlobals.SqlServerDataProcessor.Password;
                        }
                        master.Server = result.SqlServerLoginViewModel.Server;
                        master.Database = result.SqlServerLoginViewModel.Database;
                        master.AuthenticationType = (byte) result.SqlServerLoginViewModel.SecurityType;
                        master.Username = result.SqlServerLoginViewModel.UserName;
                        // Encrypted as a stored password is, since SetupDataProcessors decrypts it
                        // for the processor.
                        master.Password = result.SqlServerLoginViewModel.Password.EncryptDatabasePassword();
                        CustomTemplateAppGlobals.SetupDataProcessors(master);
                        ConnectToMaster(result);
                        if (oldSql)
                        {
                            CustomTemplateAppGlobals.SqlServerDataProcessor.Server = server;
                            CustomTemplateAppGlobals.SqlServerDataProcessor.Database = database;
                            CustomTemplateAppGlobals.SqlServerDataProcessor.SecurityType = securityType;
                            CustomTemplateAppGlobals.SqlServerDataProcessor.UserName = userName;
                            CustomTemplateAppGlobals.SqlServerDataProcessor.Password = password;
                        }
                        break;
                    case DbPlatforms.MySql:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Restored for every handled platform, so the rest of the application keeps using
                // the database it had before the dialog.
                CustomTemplateAppGlobals.DbPlatform = oldPlatform;
            }
        }

        /// <summary>
        /// Reads the first SystemMaster row through the freshly set-up repository. If the database
        /// has none, nothing is added. Otherwise a new record named after it is created, carrying
        /// both the SQLite and SQL Server fields from the dialog and the encrypted password. It is
        /// added, saved and selected through AddNewMaster.
        /// </summary>
        private void ConnectToMaster(MasterRecordEditorViewModel connection)
        {
            var systemMaster = SystemGlobals.DataRepository.GetDataContext().GetTable<SystemMaster>().FirstOrDefault();
            if (systemMaster != null)
            {
                var master = new MasterRecord()
                {
                    Name = systemMaster.MasterName,
                    Platform = (byte)connection.DbPlatform,
                    FileName = connection.SqliteLoginViewModel.FileName,
                    FilePath = connection.SqliteLoginViewModel.FilePath,
                    Server = connection.SqlServerLoginViewModel.Server,
                    Database = connection.SqlServerLoginViewModel.Database,
                    AuthenticationType = (byte)connection.SqlServerLoginViewModel.SecurityType,
                    Username = connection.SqlServerLoginViewModel.UserName,
                    Password = connection.SqlServerLoginViewModel.Password.EncryptDatabasePassword()
                };
                AddNewMaster(master);

            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Generic setter helper: returns false and raises nothing when the value is equal under
        /// the default comparer. Otherwise it stores the value, notifies under the caller's member
        /// name and returns true.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Button and prompt labels built from the configured item name. The leading underscore
        /// marks the access-key character.
        /// </summary>
        public string AddRecord => $"_Add {CustomTemplateAppGlobals.Globals.AppItem}";
        public string EditRecord => $"_Edit {CustomTemplateAppGlobals.Globals.AppItem}";
        public string DeleteRecord => $"_Delete {CustomTemplateAppGlobals.Globals.AppItem}";
        public string SelectRecord => $"Select a {CustomTemplateAppGlobals.Globals.AppItem}";
    }
}
