/*
 * Provides the shared test harness. TestUserInterface records every message shown and answers
 * yes/no questions with a preset value. TestApp resets the static app state and deletes the master
 * and demo databases before starting a new DevLogixAppGlobals. Because this state is static and
 * the files share one folder, parallel test runs are switched off for the assembly.
 */
using Microsoft.Data.Sqlite;
using ZalraNix.App.Library;
using ZalraNix.CustomTemplate.Library;
using ZalraNix.DataEntryControls.Engine;
using ZalraNix.DevLogix.DataAccess;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalraNix.Tests;

/// <summary>
/// Answers the app's message boxes as a user would, and keeps what they said.
/// </summary>
public class TestUserInterface : IControlsUserInterface
{
    public List<string> Messages { get; } = new();

    /// <summary>
    /// Defaults to Yes so confirmations go ahead unless a test sets otherwise.
    /// </summary>
    public MessageBoxButtonsResult Answer { get; set; } = MessageBoxButtonsResult.Yes;

    public void ShowMessageBox(string message, string caption, RsMessageBoxIcons icon) => Messages.Add(message);

    public Task<MessageBoxButtonsResult> ShowYesNoMessageBox(string message, string caption)
    {
        Messages.Add(message);
        return Task.FromResult(Answer);
    }
}

public static class TestApp
{
    public static TestUserInterface UserInterface { get; private set; }

    /// <summary>
    /// Starts the DevLogix app as the program does, on a new master list in the program's folder.
    /// </summary>
    public static DevLogixAppGlobals Start(bool initialize = true)
    {
        // Pooled SQLite connections can keep the database files open, and clearing them first lets
        // the deletes below succeed.
        SqliteConnection.ClearAllPools();
        // File.Delete does not throw when the file is absent, so the first run needs no check.
        File.Delete(Path.Combine(AppContext.BaseDirectory, "MasterDb.sqlite"));
        File.Delete(Path.Combine(AppContext.BaseDirectory, "DevLogix Demo.sqlite"));
        // Clears the login and repository left over from the previous test.
        CustomTemplateAppGlobals.MasterRecord = null;
        CustomTemplateAppGlobals.UnitTesting = false;
        CustomTemplateAppGlobals.DataRepository = null;
        CustomTemplateAppGlobals.DbPlatform = DbPlatforms.Sqlite;
        // The same instance goes to the controls layer and to UserInterface, so tests can read
        // back what the app showed.
        ControlsGlobals.UserInterface = UserInterface = new TestUserInterface();
        var globals = new DevLogixAppGlobals();
        globals.InitSettings();
        if (initialize)
        {
            globals.Initialize();
        }
        return globals;
    }

    /// <summary>
    /// The trailing separator matters because FilePath is joined straight to FileName, e.g.
    /// "/tmp/x/" + "a.sqlite".
    /// </summary>
    public static string NewFolder() => Directory.CreateTempSubdirectory().FullName + Path.DirectorySeparatorChar;
}
