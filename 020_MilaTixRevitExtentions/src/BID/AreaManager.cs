/*
 * Converts selected model or detail lines into area boundary lines and deletes the source lines.
 * DrawAreaBoundaryCurves first checks the whole selection against the active view, and only then
 * draws anything. The active view must be an area plan, and every element must be of the same kind
 * as the first: model curve or detail curve. Model curves must also be on the plan's level. Each
 * location curve is then cloned and passed to DrawUtils.DrawAreaBoundaryCurve, and a message
 * reports how many lines were added.
 */
using System.Collections.Generic;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Geometry;
using MilaTix.ElementExtentions;
using MilaTix.ElementUtils;
using MilaTix.Revit.Extentions.Utilities;

namespace MilaTix.Revit.Extentions.BID
{
    public class AreaManager
    {
        /// <summary>
        /// Set once by the constructor; every new curve is drawn into this document and every
        /// source element is deleted from it.
        /// </summary>
        private Document _document;


        // Constructor
        public AreaManager(Document document)
        {
            _document = document;
        }
     /// <summary>
     /// Returns Cancelled at the first failed check, before any curve is drawn, so a rejected
     /// selection leaves the document unchanged.
     /// </summary>
     public Result DrawAreaBoundaryCurves(List<Element> els)
        {
            if (els == null || els.Count == 0)
            {
                MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageNoLinesSelected", "No lines selected."), System.Windows.Forms.MessageBoxIcon.Exclamation);
                return Result.Cancelled;
            }

            var firstEl = els[0];
            string areaPlanLevelName = null;
            ViewPlan areaPlan = _document.ActiveView as ViewPlan;
            if (areaPlan == null || areaPlan.ViewType != ViewType.AreaPlan)
            {
                MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageAreaPlanMustBeSelected", "Area Plan must be selected for Model Curves."), System.Windows.Forms.MessageBoxIcon.Exclamation);
                return Result.Cancelled;
            }
            // Only model curves need the plan's level; for detail curves areaPlanLevelName stays
            // null, and the level check below is skipped because it applies only to ModelCurve
            // elements.
            if (firstEl is ModelCurve)
            {
                ElementInfoCS activeViewInfo = new ElementInfoCS(areaPlan);
                areaPlanLevelName = activeViewInfo.Level;
            }

            List<ElementInfoCS> elsInfo = new List<ElementInfoCS>();
            foreach (Element el in els)
            {
                if (!(el is ModelCurve) && !(el is DetailCurve))
                {
                    MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageSelectedElementsMustBeModelCurveOrDetailCurve", "Selected elements must be Model Curve or Detail Curve."), System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return Result.Cancelled;
                }
                // Mixed selections are rejected here: for ModelCurve then DetailCurve, the second
                // element fails this test.
                if (firstEl is ModelCurve && !(el is ModelCurve))
                {
                    MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageAllLinesMustBeSameType", "All lines must be same type"), System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return Result.Cancelled;
                }

                if (firstEl is DetailCurve && !(el is DetailCurve))
                {
                    MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageAllLinesMustBeSameType", "All lines must be same type"), System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return Result.Cancelled;
                }

                ElementInfoCS elInfo = new ElementInfoCS(el);
                if (elInfo != null)
                {
                    if (elInfo.Element is ModelCurve && elInfo.Level != areaPlanLevelName)
                    {
                        MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageModelCurvesMustBeInTheSameLevelAsAreaPlan", "Model Curves must be in the same level as Area Plan."), System.Windows.Forms.MessageBoxIcon.Exclamation);
                        return Result.Cancelled;
                    }
                    elsInfo.Add(elInfo);
                }
            }


            List<ModelCurve> createdModelCurves = new List<ModelCurve>();

            if (firstEl is DetailCurve)
            {
                foreach (ElementInfoCS elInfo in elsInfo)
                {

                    // Cloned so the new boundary line gets its own curve rather than the one held
                    // by the element deleted just after.
                    Curve curve = elInfo.Element.GetLocationCurveCurve().Clone();
                    // A detail curve belongs to one view, so each is drawn into its owner view
                    // rather than the active plan. If the owner is not a ViewPlan or has no
                    // AreaScheme, the element is skipped without a message.
                    areaPlan = CollectorUtils.GetElement(elInfo.Element.Document, elInfo.Element.OwnerViewId) as ViewPlan;
                    if (areaPlan != null)
                    {
                        if (areaPlan.AreaScheme != null)
                        {
                            ModelCurve mCurve = DrawUtils.DrawAreaBoundaryCurve(_document, curve, areaPlan);
                            // The original is deleted only when its boundary curve was drawn, so
                            // a failed draw keeps the source line.
                            if (mCurve != null)
                            {
                                createdModelCurves.Add(mCurve);
                                DocumentUtils.DeleteElement(_document, elInfo.Element);
                            }
                        }
                    }
                }
            }
            else if (firstEl is ModelCurve)
            {
                foreach (ElementInfoCS elInfo in elsInfo)
                {
                    // Model curves all go into the active area plan already checked above, since
                    // they were required to share its level.
                    Curve curve = elInfo.Element.GetLocationCurveCurve().Clone();
                    ModelCurve mCurve = DrawUtils.DrawAreaBoundaryCurve(_document, curve, areaPlan);
                    if (mCurve != null)
                    {
                        createdModelCurves.Add(mCurve);
                        DocumentUtils.DeleteElement(_document, elInfo.Element);
                    }
                }
            }

            // The message appears only when at least one line was drawn; with 3 of 5 drawn it
            // reports 3.
            if (createdModelCurves != null && createdModelCurves.Count > 0)
            {
                MessageBoxUtilities.ShowMessage1($"{string.Format(Ac.Mui.Localization.GetString("messageAreaBoundaryLinesHaveBeenAdded.", "{0} area boundary lines have been added."), createdModelCurves.Count.ToString())}", System.Windows.Forms.MessageBoxIcon.Asterisk);
            }

            // Succeeded is returned even if no curve was drawn.
            return Result.Succeeded;

        }
    }
}
