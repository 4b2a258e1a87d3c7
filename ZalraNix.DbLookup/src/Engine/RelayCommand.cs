/*
 * Wraps one parameterless action as an ICommand. The parameter passed to CanExecute and Execute is
 * ignored.
 */
using System.Windows.Input;

namespace ZalraNix.DataEntryControls.Engine;

/// <summary>
/// Runs one action; IsEnabled is what CanExecute answers, and changing it raises
/// CanExecuteChanged.
/// </summary>
public class RelayCommand : ICommand
{
    private readonly Action _execute;
    private bool _isEnabled = true;

    public event EventHandler CanExecuteChanged;

    public bool IsEnabled
    {
        get => _isEnabled;
        set
        {
            // The event is raised only on a real change, so setting the same value twice does not
            // make bound controls requery.
            if (_isEnabled == value)
            {
                return;
            }

            _isEnabled = value;
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public RelayCommand(Action execute)
    {
        _execute = execute;
    }

    public bool CanExecute(object parameter) => IsEnabled;

    public void Execute(object parameter) => _execute();
}
