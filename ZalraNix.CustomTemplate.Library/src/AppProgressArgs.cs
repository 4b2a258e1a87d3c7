/*
 * Carries the text of one progress message raised while the app starts.
 */
namespace ZalraNix.CustomTemplate.Library;

public class AppProgressArgs
{
    public string ProgressText { get; }

    public AppProgressArgs(string progressText)
    {
        ProgressText = progressText;
    }
}
