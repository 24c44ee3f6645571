using System;

namespace MilaTix.Common.Excecutors.AppDomainBasedStatic
{
    /// <summary>
    /// Runs model changes asked for by forms. A modeless form may change the model only inside the host's API
    /// context; the stand-in host runs every request in that context, so each task runs at once, in order.
    /// </summary>
    public static class TaskExecutor
    {
        public static void ExecuteTaskModalOrModless(Action externalAction, string uniqueCode)
        {
            GetModellesTaskExecutor(uniqueCode)(externalAction);
        }

        /// <summary>The runner of tasks for the modeless form of that code.</summary>
        public static Action<Action> GetModellesTaskExecutor(string uniqueCode)
        {
            return action => action();
        }
    }
}
