using System;

namespace MilaTix.Common.Excecutors.Implementations
{
    /// <summary>Runs a given action on request (an "Apply" of a configuration window).</summary>
    public class ActionExecutor
    {
        private readonly Action _action;

        public ActionExecutor(Action action)
        {
            _action = action;
        }

        public void Execute()
        {
            _action?.Invoke();
        }
    }
}
