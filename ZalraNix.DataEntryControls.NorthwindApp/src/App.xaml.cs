/*
 * Hands startup, with the command-line arguments, to WpfAppStart and then lets the base WPF
 * startup run.
 */
using ZalraNix.DataEntryControls.NorthwindApp.Library;
using System.Windows;

namespace ZalraNix.DataEntryControls.NorthwindApp
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // The helper runs before base.OnStartup, so its work precedes the Startup event.
            new WpfAppStart(this).StartApp(e.Args); 
            base.OnStartup(e);
        }
    }

}
