namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// The controller of a browser showing the parameters a caller selected: its grouping file (the grouping levels
    /// chosen) and its selected-parameters file (the columns shown), the latter given to the browser by name.
    /// </summary>
    public class ElementInfoControler4SelectedParameters : ElementInfoControlerModify2
    {
        public ElementInfoControler4SelectedParameters(string groupingFileName, string parametersFileName)
            : base(groupingFileName, parametersFileName)
        {
        }

        public string ParametersFileName => SelectedParametersFile;
    }
}
