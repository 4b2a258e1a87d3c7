/*
 * Implements ILoginView for LoginViewModel. The dialogs the view model asks for are shown as
 * MasterRecordEditorWindow instances owned by this window. Logins go through
 * CustomTemplateAppGlobals, and failures are reported through ControlsGlobals.UserInterface.
 * Closing is decided by the view model's DoCancelClose.
 */
using System.ComponentModel;
using System.Windows;
using ZalraNix.CustomTemplate.Library;
using ZalraNix.CustomTemplate.Library.ViewModels;
using ZalraNix.CustomTemplate.MasterData;
using ZalraNix.DataEntryControls.Engine;

namespace ZalraNix.DataEntryControls.NorthwindApp
{
    /// <summary>
    /// The login dialog: LoginViewModel runs in it, and it is the view model's ILoginView.
    /// </summary>
    public partial class LoginWindow : Window, ILoginView
    {
        private readonly LoginViewModel _viewModel = new LoginViewModel();

        public LoginWindow()
        {
            InitializeComponent();
            DataContext = _viewModel;
            // This is called after DataContext is set, and the window passes itself as the view
            // model's ILoginView.
            _viewModel.OnViewLoaded(this);
        }

        /// <summary>
        /// On OK the caller's reference is swapped for the editor's new record, and the record
        /// passed in is never changed. On cancel the reference is left alone and false is returned.
        /// </summary>
        public bool EditMasterRecord(ref MasterRecord masterRecord)
        {
            var editor = new MasterRecordEditorWindow(masterRecord) { Owner = this };
            if (editor.ShowDialog() != true)
            {
                return false;
            }
            masterRecord = editor.MasterRecord;
            return true;
        }

        public MasterRecord ShowAddMasterRecord()
        {
            var editor = new MasterRecordEditorWindow(null) { Owner = this };
            return editor.ShowDialog() == true ? editor.MasterRecord : null;
        }

        public bool LoginToMasterRecord(MasterRecord masterRecord)
        {
            var error = CustomTemplateAppGlobals.LoginToMasterRecord(masterRecord);
            // A null or empty string means the login succeeded.
            if (!error.IsNullOrEmpty())
            {
                ControlsGlobals.UserInterface.ShowMessageBox(error, "Login Failed", RsMessageBoxIcons.Exclamation);
                return false;
            }
            return true;
        }

        public void CloseWindow() => Close();

        public void ShutDownApplication() => Application.Current.Shutdown();

        /// <summary>
        /// The caller reads DialogResult on the returned view model; it stays false unless OK was
        /// pressed, because only the OK handler sets it.
        /// </summary>
        public MasterRecordEditorViewModel GetMasterRecordConnection()
        {
            var editor = new MasterRecordEditorWindow(null) { Owner = this };
            editor.ShowDialog();
            return editor.ViewModel;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The message boxes answer before the task is returned, so it is complete here.
            e.Cancel = _viewModel.DoCancelClose().Result;
            base.OnClosing(e);
        }
    }
}
