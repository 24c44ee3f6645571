using MilaTix.ProgressBar;

namespace MilaTix.Revit.Extentions.Utilities
{
    /// <summary>The progress window as the screens use it: shown with a caption, counted step by step, hidden.</summary>
    public static class ProgressUtilities
    {
        public static void ShowProgress(string caption, bool showCounter, bool showCancel) => Progress.Show(caption, showCounter, showCancel);

        /// <summary>Starts counting the given number of steps (with showComment, the status tells the step).</summary>
        public static void InitCounter(int steps, bool showComment = false)
        {
            _steps = steps;
            _done = 0;
            _showComment = showComment;
            Progress.SetMaximum(steps);
        }

        public static void IncrementProgressCounter(bool showComment = false)
        {
            _done++;
            Progress.Step();
            if (showComment || _showComment) Progress.SetStatus($"{_done} / {_steps}");
        }

        /// <summary>Shows a line of text under the caption (with showCounter, after the step count).</summary>
        public static void SetComment(string comment, bool showCounter) =>
            Progress.SetStatus(showCounter ? $"{_done} / {_steps} {comment}" : comment);

        public static void Hide() => Progress.Hide();

        public static bool IsShown() => Progress.IsShown;

        /// <summary>Hides the window (the flag only says it is hidden even when a caller showed it).</summary>
        public static void Hide(bool force) => Progress.Hide();

        public static void Show(string caption, bool showCounter) => Progress.Show(caption, showCounter, false);

        /// <summary>Shows the window with the caption of a text key.</summary>
        public static void ShowByCode(string code) => Progress.Show(Ac.Mui.Localization.GetString(code), false, false);

        public static void SetStatus(string text) => Progress.SetStatus(text);

        public static bool WasTerminatedByUser() => Progress.WasTerminatedByUser;

        private static int _steps, _done;
        private static bool _showComment;
    }
}
