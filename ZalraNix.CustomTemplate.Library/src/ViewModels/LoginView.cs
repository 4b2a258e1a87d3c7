using System.ComponentModel;
using ZalraNix.App.Library;
using ZalraNix.CustomTemplate.MasterData;
using ZalraNix.DbLookup.DataProcessor;

namespace ZalraNix.CustomTemplate.Library.ViewModels;

/// <summary>
/// The window in which LoginViewModel runs.
/// </summary>
public interface ILoginView
{
    /// <summary>
    /// True when the user accepted; the record may then be replaced.
    /// </summary>
    bool EditMasterRecord(ref MasterRecord masterRecord);

    /// <summary>
    /// The new record, or null when the user cancelled.
    /// </summary>
    MasterRecord ShowAddMasterRecord();

    /// <summary>
    /// Logs in, shows any error, and returns whether it succeeded.
    /// </summary>
    bool LoginToMasterRecord(MasterRecord masterRecord);

    void CloseWindow();

    void ShutDownApplication();

    /// <summary>
    /// Asks for a data file or server to connect to; DialogResult tells whether the user accepted.
    /// </summary>
    MasterRecordEditorViewModel GetMasterRecordConnection();
}

public class TemplateMainViewModel
{
}

public class LoginListBoxItem : INotifyPropertyChanged
{
    private string _text;

    public MasterRecord MasterRecord { get; set; }

    public string Text
    {
        get => _text;
        set
        {
            _text = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Text)));
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;
}

/// <summary>
/// What the editor of a master record shows: its name, platform and the settings of each
/// platform, with the password in plain text.
/// </summary>
public class MasterRecordEditorViewModel
{
    public bool DialogResult { get; set; }

    public string Name { get; set; }

    public DbPlatforms DbPlatform { get; set; }

    public SqliteLoginViewModel SqliteLoginViewModel { get; } = new SqliteLoginViewModel();

    public SqlServerLoginViewModel SqlServerLoginViewModel { get; } = new SqlServerLoginViewModel();
}

public class SqliteLoginViewModel
{
    public string FilePath { get; set; }

    public string FileName { get; set; }
}

public class SqlServerLoginViewModel
{
    public string Server { get; set; }

    public string Database { get; set; }

    public SecurityTypes SecurityType { get; set; }

    public string UserName { get; set; }

    public string Password { get; set; }
}
