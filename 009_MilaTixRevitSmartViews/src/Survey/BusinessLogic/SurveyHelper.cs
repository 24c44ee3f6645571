namespace MilaTix.Survey.BusinessLogic
{
    /// <summary>
    /// Counts the command runs of the session, after which a user survey is offered. No survey is published here,
    /// so none is offered.
    /// </summary>
    public static class SurveyHelper
    {
        public static int CommandRuns { get; private set; }

        public static void InitializeSurvey()
        {
            CommandRuns++;
        }
    }
}
