using System;
using System.Threading;
using System.Threading.Tasks;

namespace MilaTix.HelpWindow.ToolTipModlessWindow
{
    /// <summary>
    /// Runs only the last action handed in within the delay window. Each call cancels the one still
    /// waiting.
    /// </summary>
    public class Debouncer
    {
        private CancellationTokenSource _isRunning = new CancellationTokenSource();
        private int _delay;

        public Debouncer(int delay)
        {
            _delay = delay;
        }

        public async void Debounce(Action f)
        {
            try
            {
                // Cancel disposes the old token source and creates a fresh one; the wait below keeps
                // that new token, so a later call cancels it.
                Cancel();
                var token = _isRunning.Token;

                await Task.Run(async () =>
                {
                    try
                    {
                        token.ThrowIfCancellationRequested(); // Respect a cancellation request before work begins
                        await Task.Delay(_delay, token);      // Support cancellation.
                        token.ThrowIfCancellationRequested(); // Respect a cancellation request before beginning the work.

                        // f runs on a thread-pool thread, not on the caller's thread.
                        f();
                    }
                    catch (Exception) // ignore OperationCanceledException
                    {

                    }
                }, token);
            }
            catch (Exception) // ignore OperationCanceledException
            {

            }
        }

        /// <summary>
        /// Also replaces the source, so the next Debounce call starts clean.
        /// </summary>
        public void Cancel()
        {
            _isRunning.Cancel();
            _isRunning.Dispose();
            _isRunning = new CancellationTokenSource();
        }
    }
}
