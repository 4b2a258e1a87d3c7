using System.Windows;
using ZalraNix.CustomTemplate.Library;

namespace ZalraNix.DataEntryControls.NorthwindApp
{
    /// <summary>
    /// Shows the app's title and the database logged into, and opens the login window.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            Title = CustomTemplateAppGlobals.Globals.AppTitle;
            ShowDatabase();
        }

        private void ShowDatabase()
        {
            DatabaseTextBlock.Text = CustomTemplateAppGlobals.MasterRecord.Name;
        }

        private void LoginButton_Click(object sender, RoutedEventArgs e)
        {
            new LoginWindow { Owner = this }.ShowDialog();
            ShowDatabase();
        }
    }
}
