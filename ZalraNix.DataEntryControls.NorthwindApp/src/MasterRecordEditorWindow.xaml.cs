/*
 * Edits a copy of a master record. The constructor loads the record's fields into the view model
 * and decrypts the password into the password box. OK builds a brand-new MasterRecord from the
 * view model and sets DialogResult. Passing null starts from an empty record whose Id is 0, so
 * SaveMasterRecord adds the result rather than updating a row.
 */
using System.Windows;
using ZalraNix.App.Interop;
using ZalraNix.App.Library;
using ZalraNix.CustomTemplate.Library.ViewModels;
using ZalraNix.CustomTemplate.MasterData;
using ZalraNix.DbLookup.DataProcessor;

namespace ZalraNix.DataEntryControls.NorthwindApp
{
    /// <summary>
    /// Adds or edits a master record, or names a database to connect to. The record it gives back
    /// is a new one, with the password encrypted.
    /// </summary>
    public partial class MasterRecordEditorWindow : Window
    {
        private readonly MasterRecord _masterRecord;

        public MasterRecordEditorViewModel ViewModel { get; } = new MasterRecordEditorViewModel();

        public MasterRecord MasterRecord { get; private set; }

        public MasterRecordEditorWindow(MasterRecord masterRecord)
        {
            InitializeComponent();
            _masterRecord = masterRecord ?? new MasterRecord();
            // Only SQLite and SQL Server are offered here, although DbPlatforms also has MySql.
            PlatformComboBox.ItemsSource = new[] { DbPlatforms.Sqlite, DbPlatforms.SqlServer };
            SecurityTypeComboBox.ItemsSource = new[] { SecurityTypes.Windows, SecurityTypes.SqlLogin };
            ViewModel.Name = _masterRecord.Name;
            ViewModel.DbPlatform = (DbPlatforms)_masterRecord.Platform;
            ViewModel.SqliteLoginViewModel.FilePath = _masterRecord.FilePath;
            ViewModel.SqliteLoginViewModel.FileName = _masterRecord.FileName;
            ViewModel.SqlServerLoginViewModel.Server = _masterRecord.Server;
            ViewModel.SqlServerLoginViewModel.Database = _masterRecord.Database;
            // A null AuthenticationType becomes 0, which is Windows security.
            ViewModel.SqlServerLoginViewModel.SecurityType = (SecurityTypes)(_masterRecord.AuthenticationType ?? 0);
            ViewModel.SqlServerLoginViewModel.UserName = _masterRecord.Username;
            // A null or empty stored password decrypts to itself.
            PasswordBox.Password = _masterRecord.Password.DecryptDatabasePassword();
            DataContext = ViewModel;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Taking the focus makes the text box being edited pass its text to the view model.
            ((UIElement)sender).Focus();
            // The view model gets the plain password, because PasswordBox.Password is not bound.
            ViewModel.SqlServerLoginViewModel.Password = PasswordBox.Password;
            ViewModel.DialogResult = true;
            // Id and IsDefault are copied from the record being edited, so saving updates that
            // same row and keeps its default flag. A new record keeps Id 0 and IsDefault false.
            MasterRecord = new MasterRecord
            {
                Id = _masterRecord.Id,
                IsDefault = _masterRecord.IsDefault,
                Name = ViewModel.Name,
                Platform = (byte)ViewModel.DbPlatform,
                FilePath = ViewModel.SqliteLoginViewModel.FilePath,
                FileName = ViewModel.SqliteLoginViewModel.FileName,
                Server = ViewModel.SqlServerLoginViewModel.Server,
                Database = ViewModel.SqlServerLoginViewModel.Database,
                AuthenticationType = (byte)ViewModel.SqlServerLoginViewModel.SecurityType,
                Username = ViewModel.SqlServerLoginViewModel.UserName,
                Password = PasswordBox.Password.EncryptDatabasePassword()
            };
            // Setting DialogResult closes the dialog and makes ShowDialog return true.
            DialogResult = true;
        }
    }
}
