/*
 * Places radiators under windows according to a rule parameter set, and finds reference curves
 * near an element. GetIntersectionCurves turns a configured id into a category, a line style or a
 * type, and gathers the location curves of the matching elements. GetDistanceToParameter picks a
 * hanger distance parameter by connection type. InsetElementsUnderWindowsPower_new collects window
 * instances from GetRows and lets RadiatorParameters build placement entries from them. For each
 * entry it either inserts a radiator or retypes the one already found, then writes FactorTC, flow
 * and pressure drops. It records each radiator in persistence data that is serialized once at the
 * end.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions.StorageClasses;
using MilaTix.Geometry;
using MilaTix.Revit.UnitUtilities;
using MilaTix.Utilities.Extensions;
using MilaTix.Revit.Extentions.Calculate.Heating;
using MilaTix.Revit.Extentions.Common.Persistence;
using MilaTix.Revit.Extentions.Common.Serializations.RuleParameters;
using static MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using MilaTix.Revit.Extentions.MEP.Common;
using MilaTix.Revit.Extentions.MEP.TubesConnectorsControl;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.ElementUtils;
using MilaTix.ElementExtentions;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ElementType = Autodesk.Revit.DB.ElementType;
using Line = Autodesk.Revit.DB.Line;

namespace MilaTix.Revit.Extentions.VB
{
    public partial class ElementInserRules : MilaTix.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
    {
        /// <summary>
        /// Returns the location curves selected by the IntersectionFamilyType id, or null when none
        /// are found or any step throws. The id picks one of three branches. If no element has that
        /// id, IntersectionCategory is used. A GraphicsStyle takes its model lines. Any other
        /// element is treated as a type whose instances near relatedElement are collected.
        /// </summary>
        private List<Curve> GetIntersectionCurves(Element relatedElement)
        {
            // The outer catch turns every failure into a null result. This includes a non-numeric
            // IntersectionFamilyType, which Conversions.ToInteger cannot convert.
            try
            {
                var oResultClass = new List<Curve>();
                var scheme = _ruleParameterSet;
                var elementID = Conversions.ToInteger(scheme.GetValueString("IntersectionFamilyType"));

                Element oElement5 = MilaTix.ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, elementID);
                if (oElement5 is null)
                {
                    // Enum.TryParse accepts a member name or a numeric string. A failed parse or
                    // INVALID adds nothing, so the method ends with null.
                    var blValue = default(BuiltInCategory);
                    if (Enum.TryParse(scheme.GetValueString("IntersectionCategory"), out blValue))
                    {
                        if (blValue != BuiltInCategory.INVALID)
                        {
                            // Passing null asks for the model bounding box. An element without one
                            // is not searched around.
                            var oRelBoundingBoxXYZ = relatedElement.get_BoundingBox(null);
                            if (oRelBoundingBoxXYZ is object)
                            {
                                double h = scheme.GetValueDouble("IntersectionMaxDistance");
                                double Range = h.Document_Length_DUT_ToApi(_uiApp.ActiveUIDocument.Document);
                                // The search box keeps the element's X and Y extents and grows
                                // only vertically, by Range at each end. For example, a box from Z
                                // 3 to Z 6 with Range 1 is searched from Z 2 to Z 7.
                                var oFEC = MilaTix.ElementUtils.FilteredElementCollectorUtils.GetFilteredElementCollectorByBoundingBoxXYZ(_uiApp.ActiveUIDocument.Document, new XYZ(oRelBoundingBoxXYZ.Min.X, oRelBoundingBoxXYZ.Min.Y, oRelBoundingBoxXYZ.Min.Z - Range), new XYZ(oRelBoundingBoxXYZ.Max.X, oRelBoundingBoxXYZ.Max.Y, oRelBoundingBoxXYZ.Max.Z + Range), true);

                                // OfCategoryId narrows the collector itself, so the loop sees only
                                // elements of the parsed category.
                                oFEC.OfCategoryId(ElementIdWrapper.Create((long)blValue));
                                foreach (Element item in oFEC)
                                {
                                    // Each element has its own try, so an element whose curve
                                    // lookup throws is skipped instead of ending the search.
                                    try
                                    {
                                        if (LocationUtils.GetLocationCurveCurve(item) is var oCurve && oCurve is object)
                                            oResultClass.Add(oCurve);
                                    }
                                    catch (Exception ex)
                                    {
                                        // SetProjectError followed at once by ClearProjectError
                                        // records and discards the exception in the Visual Basic
                                        // manner. The element is simply left out.
                                        ProjectData.SetProjectError(ex);
                                        var exception = ex;
                                        ProjectData.ClearProjectError();
                                    }
                                }
                            }

                            // An empty list falls through to the final check and ends as null.
                            if (oResultClass.Count > 0)
                            {
                                return oResultClass;
                            }
                        }
                    } // если введнное имя соответствует встроенной категории
                }
                else if (oElement5 is GraphicsStyle)
                {
                    // A GraphicsStyle id means the reference lines are model lines drawn with that
                    // style. They come from GetModelLines without the bounding-box search used by
                    // the other branches.
                    List<ModelLine> ModelLines = null;
                    if (!string.IsNullOrEmpty(Conversions.ToString(elementID)))
                    {
                        try
                        {
                            GraphicsStyle oGS = null;
                            int iGsId = -1;
                            iGsId = elementID;
                            if (iGsId != -1)
                            {
                                oGS = (GraphicsStyle)MilaTix.ElementUtils.CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, (long)iGsId);
                                if (oGS is object)
                                {
                                    ModelLines = GetModelLines(oGS);

                                    // Lines whose location curve is null are skipped. An exception
                                    // here abandons the remaining lines, because the catch is
                                    // outside the loop, but keeps the curves already added.
                                    foreach (ModelLine item in ModelLines)
                                    {
                                        if (LocationUtils.GetLocationCurveCurve(item) is var oCurve && oCurve is object)
                                        {
                                            oResultClass.Add(oCurve);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            var exception1 = ex;
                            ProjectData.ClearProjectError();
                        }
                    }
                }
                else
                {
                    // Any other element is taken as a type. Instances of its category inside the
                    // vertically extended box are kept only when their type id equals the
                    // configured id, so other types of the same category are ignored.
                    var oElementBoundingBoxXYZ = relatedElement.get_BoundingBox(null);
                    if (oElementBoundingBoxXYZ is object)
                    {
                        double h = scheme.GetValueDouble("IntersectionMaxDistance");
                        double Range = h.Document_Length_DUT_ToApi(_uiApp.ActiveUIDocument.Document);
                        var oFEC = MilaTix.ElementUtils.FilteredElementCollectorUtils.GetFilteredElementCollectorByBoundingBoxXYZ(_uiApp.ActiveUIDocument.Document, new XYZ(oElementBoundingBoxXYZ.Min.X, oElementBoundingBoxXYZ.Min.Y, oElementBoundingBoxXYZ.Min.Z - Range), new XYZ(oElementBoundingBoxXYZ.Max.X, oElementBoundingBoxXYZ.Max.Y, oElementBoundingBoxXYZ.Max.Z + Range), true);
                        oFEC.OfCategoryId(oElement5.Category.Id);
                        foreach (Element obj in oFEC)
                        {
                            // Each element is checked in its own try, so one element that cannot
                            // be read does not stop the others.
                            try
                            {
                                if (ElementInfoUtils.GetObjectTypeAsElement(obj).Id.IntOrLong() == elementID)
                                {
                                    if (LocationUtils.GetLocationCurveCurve(obj) is var oCurve && oCurve is object)
                                        oResultClass.Add(oCurve);
                                }
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                var exception2 = ex;
                                ProjectData.ClearProjectError();
                            }
                        }
                    }
                }

                // Reached by the line-style and type branches, and by the category branch when it
                // found nothing. Callers get either a non-empty list or null, never an empty list.
                if (oResultClass.Count > 0)
                {
                    return oResultClass;
                }
            }
            catch (Exception ex2)
            {
                ProjectData.SetProjectError(ex2);
                var exception3 = ex2;
                ProjectData.ClearProjectError();
            }

            return null;
        }

        /// <summary>
        /// Chooses the distance parameter by the ConnectionType rule value: H maps to the
        /// distance-to-wall parameter and V to the distance-to-deck parameter. Any other value, a
        /// null value (made an empty string by ??), or an exception returns null.
        /// </summary>
        private Parameter GetDistanceToParameter(FamilyInstance oFamilyInstance)
        {
            Parameter functionReturnValue = default;
            try
            {
                string connectionTypeStr = _ruleParameterSet.GetRuleParameter("ConnectionType").ValueString;
                switch (connectionTypeStr ?? "")
                {
                    case "H":
                        {
                            functionReturnValue = ParameterUtilsAc.GetParameter(oFamilyInstance, HangersManager.DistanceToWall_ParameterName);
                            break;
                        }

                    case "V":
                        {
                            functionReturnValue = ParameterUtilsAc.GetParameter(oFamilyInstance, HangersManager.DistanceToDeck_ParameterName);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var exception = ex;
                ProjectData.ClearProjectError();
                functionReturnValue = null;
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Places radiators under the windows listed by GetRows, or retypes radiators already found
        /// for them, then writes their calculated parameters. Nothing happens unless project
        /// information is accessible. The method stops with a message if the symbol's document is
        /// not the active one.
        /// </summary>
        private void InsetElementsUnderWindowsPower_new(UIApplication uiApp, InsertedElementData oElementSet, FamilySymbol oFamilySymbol, RuleParameterSet oRuleParameterSet, string oHostType)
        {
            var hostTypeValue = default(HostType);
            if (GlobalErrorHandler.IsProjectInformationAccesibile(oFamilySymbol.Document, true))
            {
                // Wall is the default host type. A non-empty oHostType replaces it through
                // TranslateHostTypeName.
                hostTypeValue = HostType.Wall;
                if (!string.IsNullOrEmpty(oHostType))
                    hostTypeValue = TranslateHostTypeName(oHostType);
                if (!DocumentUtils.IsActiveUIDocument(uiApp, oFamilySymbol.Document))
                {
                    UtilitiesVB.ShowMessage("message100");
                    return;
                }

                // The whole placement body runs for both display unit systems, imperial and metric.
                if (oFamilySymbol.Document.DisplayUnitSystem == DisplayUnit.IMPERIAL || oFamilySymbol.Document.DisplayUnitSystem == DisplayUnit.METRIC)
                {
                    // Each row's ElementObject must be a FamilyInstance. Otherwise the cast
                    // throws, and with no catch in this loop the exception leaves the method.
                    var elements = GetRows();
                    var oResult = new List<Autodesk.Revit.DB.Element>();
                    foreach (var row in elements)
                    {
                        var oFamilyInstance = (FamilyInstance)row["ElementObject"];
                        // Windows from a document other than the symbol's are accepted only for
                        // the Wall host type. For any other host, the whole run stops at the first
                        // such window, before any radiator is inserted.
                        if (!DocumentUtils.IsActiveUIDocument(oFamilySymbol.Document, oFamilyInstance.Document) && hostTypeValue != HostType.Wall)
                        {
                            UtilitiesVB.ShowMessage("message001");
                            return;
                        }

                        RadiatorParameters.AddWindow(ref oResult, oFamilyInstance);
                    }

                    // The calculator and its persistence data are built for the active document
                    // and receive the linked-document information of the symbol's document.
                    // AddInsertedRadiatorData adds to this persistence data during the loop, and
                    // it is serialized once after the loop.
                    var oRadiatorParameters = new RadiatorParameters(uiApp.ActiveUIDocument.Document);
                    var oLinkedDocumentInformation = DocumentInfo.GetLinkedDocumentsInformation(oFamilySymbol.Document);
                    oRadiatorParameters.LinkedDocumentInformationData = oLinkedDocumentInformation;
                    oRadiatorParameters.InsertedRadiatorDataPersistenceData = InsertedRadiatorDataPersistence.Init(uiApp.ActiveUIDocument.Document, oLinkedDocumentInformation, true);
                    List<RadiatorParameters.InserRadiatorData> oList = null;
                    // LayoutRuleValue sets the minimal radiator width share and the GetData flags.
                    // Values 2 and 5 give 0.75 and 0.65 with the last flag false; 3 and 4 give
                    // 0.75 and 0.65 with it true. Any other value, including empty, passes both
                    // flags false and leaves MinimalRadiatorWidthPercent at the calculator's own
                    // value.
                    string LayoutRuleValue = oRuleParameterSet.GetValueString("LayoutRuleValue");
                    // Radiators
                    if (LayoutRuleValue == "2")
                    {
                        oRadiatorParameters.MinimalRadiatorWidthPercent = 0.75d;
                        oList = oRadiatorParameters.GetData(oFamilySymbol, oResult, true, false);
                    }
                    else if (LayoutRuleValue == "5")
                    {
                        oRadiatorParameters.MinimalRadiatorWidthPercent = 0.65d;
                        oList = oRadiatorParameters.GetData(oFamilySymbol, oResult, true, false);
                    }
                    else if (LayoutRuleValue == "3")
                    {
                        oRadiatorParameters.MinimalRadiatorWidthPercent = 0.75d;
                        oList = oRadiatorParameters.GetData(oFamilySymbol, oResult, true, true);
                    }
                    else if (LayoutRuleValue == "4")
                    {
                        oRadiatorParameters.MinimalRadiatorWidthPercent = 0.65d;
                        oList = oRadiatorParameters.GetData(oFamilySymbol, oResult, true, true);
                    }
                    else
                    {
                        oList = oRadiatorParameters.GetData(oFamilySymbol, oResult, false, false);
                    }

                    // One ParameterChanger over _relatedElements1 is reused for every entry.
                    var oParameterChanger = new ParameterChanger(_relatedElements1, true);
                    foreach (var oData in oList)
                    {
                        Autodesk.Revit.DB.FamilyInstance oFamilyInstance = null;
                        // An empty FoundRadiatorUid means no radiator exists for this entry yet,
                        // so one is inserted. Otherwise the found radiator is kept and only its
                        // type is changed.
                        if (string.IsNullOrEmpty(oData.FoundRadiatorUid))
                        {
                            // Among non-wall host types, only Area inserts anything. For the
                            // others no instance is created, and oFamilyInstance stays null for
                            // the parameter step below.
                            if (hostTypeValue != HostType.Wall)
                            {
                                if (hostTypeValue == HostType.Area)
                                {
                                    InsetUnderWindow2SpatialElement(uiApp, (FamilyInstance)oData.RelatedElement, (FamilySymbol)oData.FamilySymbol, oElementSet, oRuleParameterSet, ref oFamilyInstance);
                                }
                            }
                            else
                            {
                                // These settings are read per entry. Lengths are numbers in
                                // display units, while Justification and LayoutDirection are
                                // integer strings cast to enums. A non-numeric string makes
                                // Conversions.ToInteger throw outside any catch in this loop.
                                double oSEExtension = oRuleParameterSet.GetValueDouble("SEExtension");
                                double oElevation = oRuleParameterSet.GetValueDouble("Elevation");
                                double oOffset = oRuleParameterSet.GetValueDouble("Offset");
                                string JustificationN = oRuleParameterSet.GetValueString("Justification");
                                string LayoutDirectionN = oRuleParameterSet.GetValueString("LayoutDirection");

                                // Перевод в внутренние единицы Revit
                                double API_Elevation = oElevation.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
                                double API_Offset = oOffset.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
                                double API_SEExtension = oSEExtension.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
                                var oJustification = (MilaTix.Revit.Extentions.InsertElements.InsertElements.Justification)Conversions.ToInteger(JustificationN);
                                var oLayoutDirection = (LayoutDirection)Conversions.ToInteger(LayoutDirectionN);
                                Line outLocationLine = null;

                                // The wall branch always passes HostType.BasedPoint. It gets back
                                // both the new instance and the line it was laid along through ref
                                // parameters, and that line drives the rotation below.
                                InsetElements2Wall4SpatialElement(uiApp, oElementSet, (FamilySymbol)oData.FamilySymbol, API_SEExtension, API_Elevation, API_Offset, oJustification, HostType.BasedPoint, oLayoutDirection, oData, ref oFamilyInstance, ref outLocationLine, oLinkedDocumentInformation);
                                // Regenerating first applies the new placement to the model before
                                // the instance is turned by -π radians, a half turn. The second
                                // regeneration applies the turn before parameters are written.
                                DocumentRefreshUtils.RegenerateDocument(uiApp);
                                // rotate the radiator along its location line
                                TransformationUtils.RotateFamilyInstanceAlongLocationLineAndHandOrientation(_uiApp, outLocationLine, oFamilyInstance, -Math.PI);
                                DocumentRefreshUtils.RegenerateDocument(uiApp);
                            }
                        }
                        else
                        {
                            // Обновление семейства ниши под окном
                            oFamilyInstance = (FamilyInstance)MilaTix.ElementUtils.CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document, oData.FoundRadiatorUid);
                            // If no element is found for the stored uid, nothing is retyped and
                            // the parameter step receives a null instance.
                            if (oFamilyInstance is object)
                            {
                                ElementInfoUtils.ChangeTypeId(ref oFamilyInstance, oData.FamilySymbol.Id);
                            }

                            DocumentRefreshUtils.RegenerateDocument(uiApp.ActiveUIDocument.Document);
                        }

                        // Обновление параметров окон, стен и помещений
                        try
                        {
                            // The instance gets its own RadiatorParameters, which supplies the
                            // flow and pressure drop calculations below.
                            var oUnderWindowFamilyInstanceData = new RadiatorParameters(oFamilyInstance, true);
                            if (oParameterChanger is object)
                            {
                                // _relatedElementsParametersChanged records that at least one
                                // related element was passed to the changer.
                                oParameterChanger.Change(oData.RelatedElement, oFamilyInstance, true);
                                _relatedElementsParametersChanged = true;
                            }

                            // Records the pair of radiator and related element in the persistence
                            // data that is serialized after the loop.
                            oRadiatorParameters.AddInsertedRadiatorData(oFamilyInstance, oData.RelatedElement, null);

                            // На основе значения FactorTC новый расход и потери напоров
                            double Flow = oUnderWindowFamilyInstanceData.GetFlow(oData.RecalculatedPower);
                            // Запись значения Коэффиц-а т.к с параметров ниши.            
                            try
                            {
                                // Each write has its own catch, so a family lacking one parameter
                                // still receives the others.
                                ParameterUtilsAc.SetParameterValue(oFamilyInstance, RadiatorParameters.FactorTC_ParameterName, oData.FactorTC);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                var exception = ex;
                                ProjectData.ClearProjectError();
                            }

                            try
                            {
                                // Flow is written and the document regenerated before the pressure
                                // drops are computed. Both drops come from the same local Flow
                                // value, not from the parameter read back.
                                ParameterUtilsAc.SetParameterValue(oFamilyInstance, RadiatorParameters.Flow_ParameterName, Flow);
                                try
                                {
                                    uiApp.ActiveUIDocument.Document.Regenerate();
                                }
                                catch (Exception ex)
                                {
                                    ProjectData.SetProjectError(ex);
                                    var exception1 = ex;
                                    ProjectData.ClearProjectError();
                                }
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                var exception2 = ex;
                                ProjectData.ClearProjectError();
                            }

                            try
                            {
                                // PressureDropR and PressureDropV are independent: if one
                                // calculation or write throws, the other is still attempted.
                                double PressureDropR = oUnderWindowFamilyInstanceData.GetPressureDropR(Flow);
                                ParameterUtilsAc.SetParameterValue(oFamilyInstance, RadiatorParameters.PressureDropR_ParameterName, PressureDropR);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                var exception3 = ex;
                                ProjectData.ClearProjectError();
                            }

                            try
                            {
                                double PressureDropV = oUnderWindowFamilyInstanceData.GetPressureDropV(Flow);
                                ParameterUtilsAc.SetParameterValue(oFamilyInstance, RadiatorParameters.PressureDropV_ParameterName, PressureDropV);
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                var exception4 = ex;
                                ProjectData.ClearProjectError();
                            }

                            try
                            {
                                // A final regeneration for each entry applies the written values
                                // before the next entry is handled. A failure here is discarded
                                // without affecting the next entry.
                                uiApp.ActiveUIDocument.Document.Regenerate();
                            }
                            catch (Exception ex)
                            {
                                ProjectData.SetProjectError(ex);
                                var exception5 = ex;
                                ProjectData.ClearProjectError();
                            }
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            var exception6 = ex;
                            ProjectData.ClearProjectError();
                        }
                    }

                    ((ProjectInfoPersistence)oRadiatorParameters.InsertedRadiatorDataPersistenceData).Serialize(false);
                }
            }
        }
    }
}
