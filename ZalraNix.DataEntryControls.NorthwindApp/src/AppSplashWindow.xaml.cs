/*
 * Splash window that startup code drives through IAppSplashWindow to show progress text, close
 * itself or show an error. Each method runs its work through the window's dispatcher, so it can be
 * called from any thread.
 */
using System.Windows;
using System.Windows.Controls;
using ZalraNix.DataEntryControls.NorthwindApp.Library;

namespace ZalraNix.DataEntryControls.NorthwindApp
{
    /// <summary>
    /// Interaction logic for AppSplashWindow.xaml
    /// </summary>
    public partial class AppSplashWindow : Window, IAppSplashWindow
    {
        /// <summary>
        /// Both disposal flags are always false, because the window keeps no disposal state.
        /// </summary>
        public bool IsDisposed => false;

        public bool Disposing => false;

        public AppSplashWindow()
        {
            InitializeComponent();
        }

        public void SetProgress(string progressText)
        {
            // Invoke blocks the caller until the UI thread has set the text.
            Dispatcher.Invoke(() => ProgressTextBlock.Text = progressText);
        }

        public void CloseSplash()
        {
            Dispatcher.Invoke(Close);
        }

        public void ShowError(string message, string caption)
        {
            // The window owns the message box, so the box stays above the splash.
            Dispatcher.Invoke(() => 
                MessageBox.Show(this, message, caption, MessageBoxButton.OK, MessageBoxImage.Error));
        }
    }
}
