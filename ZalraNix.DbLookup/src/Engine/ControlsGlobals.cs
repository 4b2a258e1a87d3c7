namespace ZalraNix.DataEntryControls.Engine;

public enum RsMessageBoxIcons
{
    Exclamation
}

public enum MessageBoxButtonsResult
{
    Yes,
    No
}

/// <summary>
/// The message boxes of the program's user interface; the program sets its own at start.
/// </summary>
public interface IControlsUserInterface
{
    void ShowMessageBox(string message, string caption, RsMessageBoxIcons icon);

    Task<MessageBoxButtonsResult> ShowYesNoMessageBox(string message, string caption);
}

public static class ControlsGlobals
{
    public static IControlsUserInterface UserInterface { get; set; }
}

public static class StringExtensions
{
    public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);
}
