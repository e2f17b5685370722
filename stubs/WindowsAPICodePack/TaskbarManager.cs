// Stand-in for Microsoft.WindowsAPICodePack.Taskbar (Windows API Code Pack, not served by any
// registry): the progress display of the taskbar button that 049 MainForm uses. The stand-in has no
// taskbar button to draw on, so IsPlatformSupported is false and callers skip the display; the
// values set are only kept.
namespace Microsoft.WindowsAPICodePack.Taskbar
{
    /// <summary>
    /// Zustand der Fortschrittsanzeige in der Taskleiste.
    /// </summary>
    public enum TaskbarProgressBarState
    {
        NoProgress = 0,
        Indeterminate = 1,
        Normal = 2,
        Error = 4,
        Paused = 8
    }

    /// <summary>
    /// Zugriff auf die Taskleiste des Programms.
    /// </summary>
    public class TaskbarManager
    {
        private static readonly TaskbarManager instance = new TaskbarManager();

        private TaskbarManager() { }

        /// <summary>
        /// Die Taskleisten-Anzeige steht in diesem Ersatz nicht zur Verfügung.
        /// </summary>
        public static bool IsPlatformSupported => false;

        public static TaskbarManager Instance => instance;

        public TaskbarProgressBarState ProgressState { get; private set; }

        public int ProgressValue { get; private set; }

        public int ProgressMaximum { get; private set; }

        public void SetProgressState(TaskbarProgressBarState state)
        {
            ProgressState = state;
        }

        public void SetProgressValue(int currentValue, int maximumValue)
        {
            ProgressValue = currentValue;
            ProgressMaximum = maximumValue;
        }
    }
}
