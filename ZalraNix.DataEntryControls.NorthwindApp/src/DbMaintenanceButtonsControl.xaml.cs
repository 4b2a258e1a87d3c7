/*
 * User control for the database maintenance buttons. It implements IReadOnlyControl so that
 * read-only switching can include it.
 */
using System.Windows;
using System.Windows.Controls;
using ZalraNix.DataEntryControls.WPF;
using ZalraNix.DbMaintenance;

namespace ZalraNix.DataEntryControls.NorthwindApp
{
    /// <summary>
    /// Interaction logic for DbMaintenanceButtonsControl.xaml
    /// </summary>
    public partial class DbMaintenanceButtonsControl : UserControl, IReadOnlyControl
    {
        public DbMaintenanceButtonsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Accepts either mode without changing any control state.
        /// </summary>
        public void SetReadOnlyMode(bool readOnlyValue)
        {
            
        }
    }
}
