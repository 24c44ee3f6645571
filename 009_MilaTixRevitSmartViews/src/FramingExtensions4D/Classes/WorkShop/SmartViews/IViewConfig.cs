using System.Collections.Generic;
using Autodesk.Revit.DB;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    /// <summary>A view configuration whose rules choose among the document's templates.</summary>
    public interface IViewConfig
    {
        void SetAllDimensioningAndTaggingTemplates(List<GuidAndName> dimensioningTemplates, Document doc);
        void SetAllViewTemplates(Document doc);
    }
}
