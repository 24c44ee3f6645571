using System.Collections.Generic;
using System.Linq;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.CalculateValue;

namespace MilaTix.Revit.Extentions.BIDGUI.BidDataFormMultiConfiguration
{
    /// <summary>The formulas saved with a configuration, one set per parameter.</summary>
    public class FormulasController
    {
        public AvailableFormulas AvailableFormulasForParameters { get; set; } = new AvailableFormulas();

        public ParameterFormulas GetFormulasForParameter(ParameterInfo parameter) =>
            AvailableFormulasForParameters.Formulas.FirstOrDefault(f => f.ParameterName == parameter?.Name);

        /// <summary>Puts a parameter's formulas in (in place of those it had).</summary>
        public void AddUpdateFormulas(ParameterFormulas formulas)
        {
            if (formulas == null) return;
            AvailableFormulasForParameters.Formulas.RemoveAll(f => f.ParameterName == formulas.ParameterName);
            AvailableFormulasForParameters.Formulas.Add(formulas);
        }
    }

    /// <summary>The formulas of a configuration, and whether they are calculated again when it is opened.</summary>
    public class AvailableFormulas
    {
        public List<ParameterFormulas> Formulas { get; set; } = new List<ParameterFormulas>();
        public bool automaticRecalculateOnLoad { get; set; }
    }
}
