/*
 * Dispatches a rule's insertion by the value of its rule-name parameter, with one routine per
 * kind. Every routine fills the same InsertedElementData with pairs of related element and
 * inserted instance. Any other value goes to placement beside inserts for face, point, line and
 * ceiling host types, and to in-wall insertion for other host types. Of the routines defined here,
 * one converts the rule's lengths and numeric codes and passes them to InsetElements2Wall. The
 * other spaces hangers along each related element's location curve.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions.StorageClasses;
using MilaTix.ElementUtils;
using MilaTix.Geometry;
using MilaTix.Revit.Extentions.Common.Serializations.RuleParameters;
using MilaTix.Revit.Extentions.InsertElements.ByCategory;
using MilaTix.Revit.Extentions.InsertElements.InsertElements;
using MilaTix.Revit.UnitUtilities;
using Microsoft.VisualBasic.CompilerServices;

namespace MilaTix.Revit.Extentions.VB
{
    /// <summary>The entry of a rule's insertion: picks the routine the rule names and runs it on the related elements.</summary>
    public partial class ElementInserRules : MilaTix.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
    {
        /// <summary>Values of the rule parameter GlobalConstantsIE.Rule_FieldName; any other value places beside inserts.</summary>
        public const string Rule_Split = "Split";
        public const string Rule_Plintus = "Plintus";
        public const string Rule_NearDoors = "NearDoors";
        public const string Rule_UnderWindows = "UnderWindows";
        public const string Rule_Hangers = "Hangers";

        public ElementInserRules(UIApplication uiApp, DataTable relatedElements, RuleParameterSet ruleParameterSet)
            : base(uiApp, relatedElements, ruleParameterSet)
        {
        }

        /// <summary>Inserts instances of the symbol for the related elements by the rule; returns the pairs placed.</summary>
        public InsertedElementData InsertElements(FamilySymbol familySymbol, RulesConfiguration.RulesConfigurationItem rulesConfigurationItem)
        {
            var elementSet = new InsertedElementData();
            // Matching is exact and case-sensitive, so "split" falls to the default branch.
            switch (_ruleParameterSet.GetValueString(GlobalConstantsIE.Rule_FieldName) ?? "")
            {
                case Rule_Split:
                    InsetElementsSplit(_uiApp, _ruleParameterSet, familySymbol, elementSet);
                    break;
                case Rule_Plintus:
                    InsetElementsPlintus_new(_uiApp, elementSet, familySymbol, _ruleParameterSet);
                    break;
                case Rule_NearDoors:
                    InsetElementsNearDoors_new(_uiApp, elementSet, familySymbol, _ruleParameterSet);
                    break;
                case Rule_UnderWindows:
                    // Only under-window placement receives the host type, translated from the
                    // item's insert family type.
                    InsetElementsUnderWindowsPower_new(_uiApp, elementSet, familySymbol, _ruleParameterSet, TranslateHostTypeName(rulesConfigurationItem.InsertFamilyType));
                    break;
                case Rule_Hangers:
                    InsetElementsHangers(_uiApp, elementSet, familySymbol);
                    break;
                default:
                    // In the default branch, the configuration item's host type, not any rule
                    // parameter, chooses between placement beside inserts and in-wall insertion.
                    switch (rulesConfigurationItem.InsertFamilyType)
                    {
                        case RulesConfiguration.HostType.Face:
                        case RulesConfiguration.HostType.BasedPoint:
                        case RulesConfiguration.HostType.Line:
                        case RulesConfiguration.HostType.Ceiling:
                            InsetElementsBesideInserts(_uiApp, elementSet, familySymbol, rulesConfigurationItem.InsertFamilyType);
                            break;
                        default:
                            InsetElementsElementsInWall(_uiApp, _ruleParameterSet, familySymbol, elementSet, rulesConfigurationItem);
                            break;
                    }
                    break;
            }
            return elementSet;
        }

        /// <summary>
        /// One element beside each insert (window, door) on the host the rule names (the wall's room face, a point, a
        /// line, the room's ceiling): the rule's lengths are in display units, its enums numbers.
        /// </summary>
        private void InsetElementsBesideInserts(UIApplication uiApp, InsertedElementData elementSet, FamilySymbol familySymbol, RulesConfiguration.HostType hostType)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            // A missing length parameter defaults to 0 before it is converted.
            double horizontalOffset = _ruleParameterSet.GetValueDouble("SEExtension", 0d).Document_Length_DUT_ToApi(doc);
            double elevation = _ruleParameterSet.GetValueDouble("Elevation", 0d).Document_Length_DUT_ToApi(doc);
            double offset = _ruleParameterSet.GetValueDouble("Offset", 0d).Document_Length_DUT_ToApi(doc);
            // Justification and layout direction are stored as number strings;
            // Conversions.ToInteger throws on text that is not numeric.
            var justification = (Justification)Conversions.ToInteger(_ruleParameterSet.GetValueString("Justification"));
            var layoutDirection = (RulesConfiguration.LayoutDirection)Conversions.ToInteger(_ruleParameterSet.GetValueString("LayoutDirection"));
            // These references start empty and are passed by ref to InsetElements2Wall; this
            // routine does not read them afterwards.
            FamilyInstance familyInstance = null;
            Line boundaryLine = null;
            List<MilaTix.ElementExtentions.DocumentInfo> documentsInfo = null;
            InsetElements2Wall(uiApp, elementSet, familySymbol, horizontalOffset, elevation, offset, justification, hostType, layoutDirection, null, ref familyInstance, ref boundaryLine, ref documentsInfo);
        }

        /// <summary>
        /// Hangers along each related run: points by the layout rule, an instance at each turned along the run, its
        /// distance parameter (to deck or wall, by ConnectionType) set to the nearest curve the intersection rule finds.
        /// </summary>
        private void InsetElementsHangers(UIApplication uiApp, InsertedElementData elementSet, FamilySymbol familySymbol)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            var layoutRule = (RulesConfiguration.LayoutRule)Conversions.ToInteger(_ruleParameterSet.GetValueString("LayoutRule"));
            string layoutRuleValue = _ruleParameterSet.GetValueString("LayoutRuleValue");
            var justification = (Justification)Conversions.ToInteger(_ruleParameterSet.GetValueString("Justification"));
            double extension = _ruleParameterSet.GetValueDouble("SEExtension").Document_Length_DUT_ToApi(doc);
            // Equal spacing and max number fix a count. Every other layout rule reads the value as
            // a spacing length. For example, MaxNumber with "5" gives number 5 and distance 0,
            // while another rule with "600" gives number 0 and distance 600 after conversion.
            bool fixNumber = layoutRule == RulesConfiguration.LayoutRule.EqualSpacing || layoutRule == RulesConfiguration.LayoutRule.MaxNumber;
            int number = fixNumber ? Conversions.ToInteger(layoutRuleValue) : 0;
            double distance = fixNumber ? 0 : Conversions.ToDouble(layoutRuleValue).Document_Length_DUT_ToApi(doc);
            // Rows whose element cannot be found, or has no location curve, are skipped.
            foreach (var row in GetRows())
            {
                var element = GetElement(uiApp, row, false);
                var curve = element == null ? null : LocationUtils.GetLocationCurveCurve(element);
                if (curve == null) continue;
                double rest = 0, segment = 0;
                var option = SEExtensionOption.NotDefined;
                // The extension is passed negated for both ends of the curve. Rest, segment and
                // option are outputs of the point layout that are not used later, and a null
                // result skips the element.
                var points = GetPointsOnLine_new(curve, -extension, -extension, fixNumber, number, distance, justification, ref rest, ref segment, ref option);
                if (points == null) continue;
                // The intersection curves are looked up once per element and shared by all of its
                // hangers.
                var targets = GetIntersectionCurves(element);
                foreach (var point in points)
                {
                    var hanger = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(doc, point, familySymbol, LevelUtils.Level(element), Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                    Rotate(uiApp, element, hanger, 0, false);
                    var parameter = GetDistanceToParameter(hanger);
                    // The parameter is set only when the hanger has it and intersection curves
                    // were found. It takes the shortest distance from the placement point to any
                    // of those curves; for example, curves at 2.0 and 3.5 give 2.0.
                    if (parameter != null && targets != null)
                        parameter.Set(targets.Min(c => c.Distance(point)));
                    // The pair is recorded even when no distance was set.
                    elementSet.AddItem(element, hanger);
                }
            }
        }
    }
}
