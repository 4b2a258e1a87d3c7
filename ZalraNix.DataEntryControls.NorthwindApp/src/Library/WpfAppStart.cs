/*
 * Starts the program in a fixed order. The splash is shown and subscribed to progress events, then
 * the app's Initialize runs on a pool thread while the UI thread stays free. After that, the login
 * dialog is shown if no database was logged in, and finally the main window is shown.
 * WpfControlsUserInterface routes message boxes through the dispatcher, so code running during
 * initialization can show them from its worker thread. The shutdown mode stays explicit until the
 * main window exists, and a failed start calls Shutdown itself.
 */
using System.Windows;
using ZalraNix.CustomTemplate.Library;
using ZalraNix.DataEntryControls.Engine;
using ZalraNix.DevLogix.DataAccess;

namespace ZalraNix.DataEntryControls.NorthwindApp.Library
{
    /// <summary>
    /// Starts the program: the splash while the app initializes on another thread, the login
    /// window when no database is logged in, then the main window.
    /// </summary>
    public class WpfAppStart
    {
        private readonly Application _application;

        public WpfAppStart(Application application)
        {
            _application = application;
        }

        public async void StartApp(string[] args)
        {
            // Until the main window is shown, closing the splash or the login window must not end
            // the program.
            _application.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            // This is set before Initialize runs because failures saved through CommitChanges
            // during start-up show their messages through ControlsGlobals.UserInterface.
            ControlsGlobals.UserInterface = new WpfControlsUserInterface();
            var globals = new DevLogixAppGlobals();
            globals.InitSettings();

            var splashWindow = new AppSplashWindow();
            IAppSplashWindow splash = splashWindow;
            // Progress is raised on the initializing thread, so it can arrive after the splash has
            // closed; such late updates are dropped.
            void OnProgress(object sender, AppProgressArgs e)
            {
                if (!splash.IsDisposed && !splash.Disposing)
                {
                    splash.SetProgress(e.ProgressText);
                }
            }

            splashWindow.Show();
            CustomTemplateAppGlobals.AppSplashProgress += OnProgress;
            try
            {
                // The await returns to the UI thread, so the windows created below are made on it.
                await Task.Run(globals.Initialize);
            }
            catch (Exception e)
            {
                splash.ShowError(e.Message, $"{globals.AppTitle} Start-up Error");
                _application.Shutdown();
                return;
            }
            finally
            {
                // This runs on both success and failure. On failure the catch has already shown
                // the error and asked for shutdown before the splash closes.
                CustomTemplateAppGlobals.AppSplashProgress -= OnProgress;
                splash.CloseSplash();
            }

            if (CustomTemplateAppGlobals.MasterRecord == null)
            {
                new LoginWindow().ShowDialog();
                // Null here means the dialog closed without a successful login.
                if (CustomTemplateAppGlobals.MasterRecord == null)
                {
                    _application.Shutdown();
                    return;
                }
            }

            var mainWindow = new MainWindow();
            _application.MainWindow = mainWindow;
            // This is switched only after MainWindow is assigned, so closing that window, and no
            // earlier one, ends the program.
            _application.ShutdownMode = ShutdownMode.OnMainWindowClose;
            mainWindow.Show();
        }
    }

    /// <summary>
    /// The app's message boxes, shown on the UI thread whichever thread asks.
    /// </summary>
    public class WpfControlsUserInterface : IControlsUserInterface
    {
        public void ShowMessageBox(string message, string caption, RsMessageBoxIcons icon)
        {
            // Invoke blocks the calling thread until the user closes the box, whichever thread
            // calls.
            Application.Current.Dispatcher.Invoke(() =>
                MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Exclamation));
        }

        public Task<MessageBoxButtonsResult> ShowYesNoMessageBox(string message, string caption)
        {
            var result = Application.Current.Dispatcher.Invoke(() =>
                MessageBox.Show(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Question));
            // The answer is already known when this returns, so the task is always complete.
            return Task.FromResult(result == MessageBoxResult.Yes ? MessageBoxButtonsResult.Yes : MessageBoxButtonsResult.No);
        }
    }
}
