namespace ZalraNix.DataEntryControls.NorthwindApp.Library
{
    /// <summary>
    /// The splash shown while the app initializes; its members may be called from another thread.
    /// </summary>
    public interface IAppSplashWindow
    {
        bool IsDisposed { get; }

        bool Disposing { get; }

        void SetProgress(string progressText);

        void CloseSplash();

        void ShowError(string message, string caption);
    }
}

namespace ZalraNix.DataEntryControls.WPF
{
    public interface IReadOnlyControl
    {
        void SetReadOnlyMode(bool readOnlyValue);
    }
}
