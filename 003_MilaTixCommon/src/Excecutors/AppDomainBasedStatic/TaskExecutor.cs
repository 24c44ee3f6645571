using System;
using MilaTix.Common.Excecutors.Interfaces;

namespace MilaTix.Common.Excecutors.AppDomainBasedStatic
{
    /// <summary>
    /// Runs a tool's model changes. A modeless tool's host puts its executor (one that runs work in the host's API
    /// context) in the application domain's data under the tool's code; a modal tool has none, and the work runs at
    /// once, on the calling thread.
    /// </summary>
    public static class TaskExecutor
    {
        private static IExecutor<Action> GetExecutor(string uniqueCode) =>
            string.IsNullOrWhiteSpace(uniqueCode) ? null : AppDomain.CurrentDomain.GetData(uniqueCode) as IExecutor<Action>;

        public static void ExecuteTaskModalOrModless(Action externalAction, string uniqueCode = "")
        {
            var executor = GetExecutor(uniqueCode);
            if (executor != null) executor.Execute(externalAction);
            else externalAction();
        }

        /// <summary>The same, for work the host must run from its external event.</summary>
        public static void ExecuteTaskModalOrModlessWithExternalEvent(Action externalAction, string uniqueCode) =>
            ExecuteTaskModalOrModless(externalAction, uniqueCode);

        /// <summary>The runner of the tool's code: its executor's, or running the work at once.</summary>
        public static Action<Action> GetModellesTaskExecutor(string uniqueCode) => task => ExecuteTaskModalOrModless(task, uniqueCode);
    }
}
