/*
 * Places family instances against the related elements held in the inherited table
 * `_relatedElements1`, one row per element in its "ElementObject" column. For a point-based
 * insert, each element gives an insertion point: its location point, or the midpoint of its
 * location curve. The new instance is then recorded, rotated, given copied parameters and a level.
 * Curve-based layouts come from helpers that turn a curve, end extensions and a fixed count or
 * spacing with a justification into parameter points. Lintels are handed to `BeamUtils`, and host
 * types map to and from localized labels. Most steps swallow exceptions, so one failing element or
 * geometry call does not stop the rest.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;
using MilaTix.ElementExtentions;
using MilaTix.ElementUtils;
using MilaTix.Geometry;
using MilaTix.Revit.Extentions.Common.Serializations.RuleParameters;
using MilaTix.Utilities;
using MilaTix.Revit.Extentions.InsertElements.InsertElements;
using static MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using static MilaTix.Revit.Extentions.InsertElements.DataTableMethods;
using static MilaTix.Revit.Extentions.InsertElements.InsertElements.ElementInserRules;
using Autodesk.Revit;
using Ac.Mui;
using MilaTix.Revit.UnitUtilities;
using MilaTix.Common;
using MilaTix.MepUtils;
using static MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType;
using Elsehemy.Windows.Forms;
using MilaTix.Revit.Extentions.Common;
using System.Linq.Expressions;
using static MilaTix.ElementUtils.DocumentUtils;

namespace MilaTix.Revit.Extentions.VB
{
    /// <summary>
    ///     Class to support insertion of elements with dynamic creation of parameter values
    /// </summary>
    public partial class ElementInserRules : MilaTix.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
    {
        /// <summary>
        /// Returns true only when the instance faces upward (Z above 0.001) and one of three tests
        /// passes. The first passes when the facing is vertical within 0.001. The second applies
        /// when the related element has a non-zero bend direction angle: the facing's angle to +Z
        /// must be below the sum of that angle and the element's angle to the horizontal. Otherwise
        /// the element's angle to the horizontal must equal the facing's angle to +Z within 0.001.
        /// A horizontal or downward facing, for example (1,0,0), returns false at once.
        /// </summary>
        public bool Check4RotateZ1(FamilyInstance familyInstance, Element relatedElement)
        {
            if (familyInstance.FacingOrientation.Z > 0.0010)
            {
                // A facing of (0,0,1) gives Z - 1 = 0, so it passes here without reading any
                // parameter of the related element.
                if (Math.Abs(familyInstance.FacingOrientation.Z - 1) < 0.0010) return true;
                // Read through the non-nullable helper, so the value can be compared with abs()
                // directly; only a magnitude above 0.001 selects the tolerance branch below.
                double angle4Rotation = MilaTix.ElementUtils.ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(relatedElement, BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);
                if (Math.Abs(angle4Rotation) > 0.001)
                {
                    double angle4Element = AngleUtils.GetAngleWithHorizontalPlain(relatedElement);
                    // `AngleTo` gives the unsigned angle in radians between the facing and the
                    // world Z axis, so a facing tilted 30 degrees from vertical yields about
                    // 0.5236.
                    double angle4FamilyInstance = familyInstance.FacingOrientation.AngleTo(new XYZ(0, 0, 1));
                    // The allowed deviation grows with both the element's slope and its bend
                    // angle, so a sloped, rotated element accepts a wider spread of facings than a
                    // flat one.
                    double tol = Math.Abs(angle4Element) + Math.Abs(angle4Rotation);
                    if (Math.Abs(angle4FamilyInstance) < tol) return true;
                }
                else if (Math.Abs(AngleUtils.GetAngleWithHorizontalPlain(relatedElement) - familyInstance.FacingOrientation.AngleTo(new XYZ(0, 0, 1))) < 0.001)
                    return true;
            }
            return false;
        }

        #region "Host type translation functions"

        /// <summary>
        /// Maps a host type to its display label through `Localization`, using English text as the
        /// fallback for each key; the reverse overload below matches against the same keys, so both
        /// must change together.
        /// </summary>
        internal static string TranslateHostTypeName(MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType oHostType)
        {
            switch (oHostType)
            {
                case MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.LocationPoint:
                    {
                        return Localization.GetString("labelLocationPoint", "Location Point");
                    }

                case MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Line:
                    {
                        return Localization.GetString("labelLine", "Line");
                    }

                case MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Ceiling:
                    {
                        return Localization.GetString("labelCeiling", "Ceiling");
                    }

                case MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Wall:
                    {
                        return Localization.GetString("labelWall", "Wall");
                    }

                case MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Face:
                    {
                        return Localization.GetString("labelFace", "Face");
                    }

                case MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.AreaPlan:
                    {
                        return Localization.GetString("labelAreaPlan", "Area Plan");
                    }

                // Any enum member without a label case is shown by its enum name.
                default:
                    {
                        return oHostType.ToString();
                    }
            }
        }

        /// <summary>
        /// Compares the text with each localized label in turn and returns the first match; text
        /// that matches no label returns default(HostType), the enum's zero value, rather than
        /// signalling a failure.
        /// </summary>
        internal static MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType TranslateHostTypeName(string hostTypeString)
        {
            MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType = default(MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType);
            string NameHostType = hostTypeString;

            switch (NameHostType)
            {
                // Each guard calls `Localization` again, so the comparison always uses the current
                // language; if two keys ever localized to the same text, the earlier case would
                // win.
                case object _ when NameHostType == Localization.GetString("labelLocationPoint", "Location Point"):
                    {
                        hostType = MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.LocationPoint;
                        break;
                    }

                case object _ when NameHostType == Localization.GetString("labelLine", "Line"):
                    {
                        hostType = MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Line;
                        break;
                    }

                case object _ when NameHostType == Localization.GetString("labelCeiling", "Ceiling"):
                    {
                        hostType = MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Ceiling;
                        break;
                    }

                case object _ when NameHostType == Localization.GetString("labelWall", "Wall"):
                    {
                        hostType = MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Wall;
                        break;
                    }

                case object _ when NameHostType == Localization.GetString("labelFace", "Face"):
                    {
                        hostType = MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Face;
                        break;
                    }

                case object _ when NameHostType == Localization.GetString("labelAreaPlan", "Area Plan"):
                    {
                        hostType = MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.AreaPlan;
                        break;
                    }
            }

            return hostType;
        }

        #endregion "Host type translation functions"

        #region "Functions to get points on curve"

        /// <summary>
        /// Returns raw curve parameters turned into points: evaluation is unnormalized and each
        /// loop is capped at 1000 points. The 0.001 tolerance lets a point landing on an end
        /// despite rounding still be included. An unrecognized justification yields an empty list,
        /// and any exception yields null.
        /// </summary>
        private List<XYZ> GetPointsOnLine(Curve oCurve, double startExtention, double endExtention, bool fixNumber, int number, double distance, string justification)
        {
            try
            {
                double end0 = oCurve.GetEndParameter(0);
                double end1 = oCurve.GetEndParameter(1);
                // Both extensions are added to the end parameters, so a positive start extension
                // moves the first point inward while a positive end extension moves the last point
                // outward.
                double start = end0 + startExtention;
                double finish = end1 + endExtention;
                double length = Math.Abs(finish - start);
                double distance4Points = 0;
                var pointsOnLine = new List<XYZ>();
                if (fixNumber)
                {
                    // The count includes both ends: length 10 with number 5 gives spacing 2.5 and
                    // points at 0, 2.5, 5, 7.5 and 10 relative to start.
                    distance4Points = length / (number - 1);
                    double t = start;
                    for (int k = 0; k <= 999; k++)
                    {
                        if (t > finish + 0.001)
                            break;
                        XYZ pointOnLine = oCurve.Evaluate(t, false);
                        pointsOnLine.Add(pointOnLine);
                        t = t + distance4Points;
                    }

                    return pointsOnLine;
                }
                else
                {
                    distance4Points = distance;
                    // Spacing mode; the justification code decides where the fixed spacing is
                    // anchored.
                    switch (justification)
                    {
                        case "S":
                            {
                                {
                                    double t = start;
                                    for (int k = 0; k <= 999; k++)
                                    {
                                        if (t > finish + 0.001)
                                            break;
                                        XYZ pointOnLine = oCurve.Evaluate(t, false);
                                        pointsOnLine.Add(pointOnLine);
                                        t = t + distance4Points;
                                    }

                                    break;
                                }
                            }

                        // Walks backward from the far end, so the list comes out in reverse
                        // parameter order.
                        case "E":
                            {
                                {
                                    double t = finish;
                                    for (int k = 0; k <= 999; k++)
                                    {
                                        if (t < start - 0.001)
                                            break;
                                        XYZ pointOnLine = oCurve.Evaluate(t, false);
                                        pointsOnLine.Add(pointOnLine);
                                        t = t - distance4Points;
                                    }

                                    break;
                                }
                            }

                        // Fills from both ends toward the middle: 0..10 with spacing 3 gives 0, 3,
                        // then 10, 7. A point exactly at the middle is excluded by both loops'
                        // tolerances, so spacing 5 gives only 0 and 10.
                        case "SE":
                            {
                                {
                                    double middle = start + length / 2;
                                    double t = start;
                                    for (int k = 0; k <= 999; k++)
                                    {
                                        if (t > middle - 0.001)
                                            break;
                                        XYZ pointOnLine = oCurve.Evaluate(t, false);
                                        pointsOnLine.Add(pointOnLine);
                                        t = t + distance4Points;
                                    }

                                    t = finish;
                                    for (int k = 0; k <= 999; k++)
                                    {
                                        if (t < middle + 0.001)
                                            break;
                                        XYZ pointOnLine = oCurve.Evaluate(t, false);
                                        pointsOnLine.Add(pointOnLine);
                                        t = t - distance4Points;
                                    }

                                    break;
                                }
                            }

                        // Anchors one point at the middle and steps outward both ways: 0..10 with
                        // spacing 3 gives 5, 8, then 2, in that list order.
                        case "C":
                            {
                                double middle = start + length / 2;
                                {
                                    double t = middle;
                                    for (int k = 0; k <= 999; k++)
                                    {
                                        if (t > finish + 0.001)
                                            break;
                                        XYZ pointOnLine = oCurve.Evaluate(t, false);
                                        pointsOnLine.Add(pointOnLine);
                                        t = t + distance4Points;
                                    }
                                }

                                {
                                    double t = middle - distance4Points;
                                    for (int k = 0; k <= 999; k++)
                                    {
                                        if (t < start - 0.001)
                                            break;
                                        XYZ pointOnLine = oCurve.Evaluate(t, false);
                                        pointsOnLine.Add(pointOnLine);
                                        t = t - distance4Points;
                                    }

                                    break;
                                }
                            }
                    }

                    return pointsOnLine;
                }

            }
            catch (Exception ex)
            {
            }
            // Reached only after an exception inside the try, so callers must handle a null
            // result.
            return null;
        }

        #endregion "Functions to get points on curve"

        #region "Functions to get insert elements with rotation on point"

        /// <summary>
        /// For each related element in the active UI document, inserts one instance at the
        /// element's location point or curve midpoint, passing `top` on to the single-insert
        /// method. The result then goes through `ProceedFaceFamilyInstance`. Elements with no
        /// location, or a location that is neither a point nor a curve, are skipped.
        /// </summary>
        public void InsetElementsPointFace(UIApplication uiApp, FamilySymbol oFamilySymbol, MilaTix.ElementExtentions.StorageClasses.InsertedElementData oElementSet, bool top, bool rotateInsertedElements, bool rewriteParameters)
        {
            // One `ParameterChanger` built from the same table is shared by every row, so
            // parameter copying uses one configuration across the whole batch.
            var oParameterChanger = new ParameterChanger(_relatedElements1, true);
            foreach (DataRow dataRow in _relatedElements1.Rows)
            {
                try
                {
                    // Set element object
                    Element relatedElement = (Element)dataRow["ElementObject"];
                    // Elements from another document, such as those read through a link, cannot be
                    // hosted here and are skipped.
                    if (!DocumentUtils.IsActiveUIDocument(uiApp, relatedElement.Document)) continue;
                    if (relatedElement.Location == null) continue;
                    XYZ point = null;
                    Location location = relatedElement.Location;
                    // Both type tests run; a curve location overwrites nothing because a location
                    // is only ever one of these kinds.
                    if (location is LocationPoint)
                        point = ((LocationPoint)relatedElement.Location).Point;
                    if (location is LocationCurve)
                        point = CurveUtils.GetMiddlePointOfCurve(((LocationCurve)location).Curve);
                    if (point == null) continue;
                    FamilyInstance oFamilyInstance;


                    Face oSelectedFace = null;
                    // The selected face is passed by reference for the insert to fill in; it is
                    // not used further in this loop.
                    oFamilyInstance = InsetElementPointFace(uiApp, relatedElement, oFamilySymbol, point, top, ref oSelectedFace, null);
                    // Regenerating before post-processing makes the new instance's orientation and
                    // geometry current for the rotation step; a failed regenerate is ignored.
                    try
                    {
                        uiApp.ActiveUIDocument.Document.Regenerate();
                    }
                    catch (Exception ex)
                    {
                    }

                    // Called even when the insert returned null, so the trailing regenerate still
                    // runs.
                    ProceedFaceFamilyInstance(uiApp, ref relatedElement, ref oFamilyInstance, ref oParameterChanger, oElementSet, rotateInsertedElements, rewriteParameters);
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Applies the follow-up steps to a newly placed instance in fixed order: record the pair,
        /// rotate by `angle`, copy parameters, then set the level. Rotation comes before parameter
        /// copying, and level assignment failures are ignored. A null instance skips every step
        /// except the final regenerate.
        /// </summary>
        private void ProceedFaceFamilyInstance(UIApplication uiApp, ref Element relatedElement, ref FamilyInstance oFamilyInstance, ref ParameterChanger oParameterChanger, MilaTix.ElementExtentions.StorageClasses.InsertedElementData oElementSet, bool rotateInsertedElements, bool rewriteParameters, double angle = 0D)
        {
            if (oFamilyInstance is object)
            {
                // Pairs the related element with its instance in the caller's result set before
                // any step that could throw.
                oElementSet.AddItem(relatedElement, oFamilyInstance);
                if (rotateInsertedElements)
                {
                    Rotate(uiApp, relatedElement, oFamilyInstance, angle, false);
                }

                if (rewriteParameters)
                {
                    // Marks the shared flag so later processing knows related-element parameters
                    // were written during this batch.
                    oParameterChanger.Change(relatedElement, (Element)oFamilyInstance, true);
                    _relatedElementsParametersChanged = true;
                }

                // The level comes from `ElementInfo` of the related element; an element without a
                // level leaves the instance's top level parameter unchanged.
                try
                {
                    var oElementInfo = new ElementInfo(relatedElement);
                    var oLevel = oElementInfo.LevelObject;
                    if (oLevel is object)
                    {
                        var oLevelId = oLevel.Id;
                        ParameterUtilsAc.SetParameterValue(oFamilyInstance, BuiltInParameter.FAMILY_TOP_LEVEL_PARAM, oLevelId);
                    }
                }
                catch (Exception ex)
                {
                }
            }

            try
            {
                uiApp.ActiveUIDocument.Document.Regenerate();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Picks, among candidate points, the highest Z when `top` is set and the lowest otherwise,
        /// returning that point and the face at the same index. Faces are taken only for the two
        /// point-based geometry types, so for other types the face stays null. An empty list or any
        /// exception leaves both outputs null.
        /// </summary>
        private void GetSelectedFaceData(List<XYZ> points, bool top, MilaTix.Geometry.ElementGeometryType oElementGeometryType, ref List<Face> facesLocal, ref List<Face> faces, ref Face oSelectedFace, ref XYZ oSelectedPoint)
        {
            try
            {
                oSelectedFace = null;
                oSelectedPoint = null;
                // The start value loses to any real Z, so the first point is always taken before
                // comparisons begin.
                double zSelected = double.MaxValue;
                if (top)
                {
                    zSelected = double.MinValue;
                }

                for (int k = 0, loopTo = points.Count - 1; k <= loopTo; k++)
                {
                    Face localFace = null;
                    // `faces` must line up index by index with `points` for these types; a shorter
                    // list throws and clears both results.
                    if (oElementGeometryType == ElementGeometryType.PointBasedFamilyWithLink || oElementGeometryType == ElementGeometryType.PointBasedFamilyWithElement)
                    {
                        localFace = faces[k];
                    }

                    double zCurrent = points[k].Z;
                    if (top)
                    {
                        // The 0.001 slack lets a later point within tolerance replace the current
                        // one: with `top`, Z values 3.0 then 2.9995 select the second point, since
                        // 3.0005 exceeds 3.0.
                        if ((zCurrent + 0.001) > zSelected)
                        {
                            oSelectedFace = localFace;
                            zSelected = zCurrent;
                            oSelectedPoint = points[k];
                        }
                    }
                    else if ((zCurrent - 0.001) < zSelected)
                    {
                        oSelectedFace = localFace;
                        zSelected = zCurrent;
                        oSelectedPoint = points[k];
                    }
                }
            }
            catch (Exception e)
            {
                // Clears both results so a half-updated pair never reaches the caller.
                oSelectedFace = null;
                oSelectedPoint = null;
            }
        }

        #endregion "Functions to get insert elements with rotation on point"

        #region "Function to get insert elements on curve "

        /// <summary>
        /// Collects the distinct related elements, reads three rule parameters and hands everything
        /// to `BeamUtils.Insert`, which does the actual lintel placement; rows whose element cast
        /// fails are skipped.
        /// </summary>
        public void InsetElementsLintel(UIApplication uiApp,
        HashSet<FamilySymbol> oFamilySymbolSet,
        ElementSet oElementSet,
        RuleParameterSet oRuleParameterSet)
        {
            // A HashSet, so an element listed in several rows is passed on once.
            var relatedElements = new HashSet<Element>();
            foreach (DataRow dataRow in _relatedElements1.Rows)
            {
                try
                {
                    // Set element object
                    var relatedElement = (Element)dataRow["ElementObject"];
                    relatedElements.Add(relatedElement);
                }
                catch (Exception ex)
                {

                }
            }

            // The three values are looked up by these key strings in the rule parameter set and
            // passed through unchanged.
            string isSymbol = oRuleParameterSet.GetValueString("-1001705");
            string levelParameterString = oRuleParameterSet.GetValueString("-1010103");
            bool deleteElement1 = (bool)oRuleParameterSet.GetValueBoolean("-1001205");
            BeamUtils.Insert(uiApp, relatedElements, oFamilySymbolSet, isSymbol, levelParameterString, deleteElement1);
        }

        /// <summary>
        /// Returns points along a curve with both extensions pushed outward from the end
        /// parameters. It reports the final gap in `rest` and the step used in `segmentLength`, and
        /// fills `optSE` from the rules on first use so callers and the recursive call reuse it.
        /// `CorrectEndPoints` receives the extended end points. Exceptions return null.
        /// </summary>
        private List<XYZ> GetPointsOnLine_new(Curve oCurve, double startExtention, double endExtention, bool fixNumber, int number, double distance, Justification _justification, ref double rest, ref double segmentLength, ref SEExtensionOption optSE)
        {
            try
            {
                // Resolved once and written back through the reference, so later calls with the
                // same variable skip the rule lookup.
                if (optSE == SEExtensionOption.NotDefined)
                    optSE = GetSEExtensionOption();
                double end0 = oCurve.GetEndParameter(0);
                double end1 = oCurve.GetEndParameter(1);
                // Unlike the older helper, the start extension is subtracted, so positive values
                // on both ends lengthen the range.
                double start = end0 - startExtention;
                double end = end1 + endExtention;
                // Captured before any single-point trimming below, so end-point correction always
                // sees the fully extended ends.
                XYZ origStartPoint = oCurve.Evaluate(start, false);
                XYZ origEndPoint = oCurve.Evaluate(end, false);
                // For a single point, the extension on the side away from the justification is
                // dropped, so it cannot shift where that one point lands.
                if (fixNumber & number == 1)
                {
                    if (_justification == Justification.Start)
                        end = end1;
                    else if (_justification == Justification.EndB)
                        start = end0;
                }

                double length = Math.Abs(end - start);

                var pointsOnLine = new List<XYZ>();

                if (fixNumber)
                {
                    //distance is not used anymore
                    segmentLength = length / (number - 1);
                    double t;
                    // With one point, the justification picks its position: the midpoint for
                    // Center or Combined, the start for Start, the far end for EndB, and the start
                    // otherwise.
                    if (number == 1)
                    {
                        if (_justification == Justification.Center | _justification == Justification.Combined)
                        {
                            t = start + length / 2;
                        }
                        else if (_justification == Justification.Start)
                        {
                            t = start;
                            end = end1;
                        }
                        else if (_justification == Justification.EndB)
                        {
                            t = end;
                        }
                        else
                        {
                            t = start;
                        }
                    }
                    else
                    {
                        t = start;
                    }

                    // Same capped forward walk as the older helper; with one point the step is the
                    // whole range divided by zero, so no second point is placed.
                    for (int k = 0; k <= 999; k++)
                    {
                        if (t > end + 0.001)
                            break;
                        XYZ pointOnLine = oCurve.Evaluate(t, false);
                        pointsOnLine.Add(pointOnLine);
                        t = t + segmentLength;
                    }

                    CorrectEndPoints(ref pointsOnLine, origStartPoint, origEndPoint, optSE);
                    return pointsOnLine;
                }
                else
                {
                    segmentLength = distance;

                    XYZ middlePoint = null;
                    XYZ lastOneFirstPart = null;
                    // The justification and option may be replaced here before the switch uses
                    // them.
                    CorrectJustification(oCurve, ref _justification, ref optSE);

                    // distance is used, fix number not used
                    switch (_justification)
                    {

                        case MilaTix.Revit.Extentions.InsertElements.InsertElements.Justification.Start:
                            {
                                double t = start;
                                for (int k = 0; k <= 999; k++)
                                {
                                    if (t > end + 0.001)
                                    {
                                        // `rest` is the straight-line distance from the last
                                        // placed point to the far end. On 0..10 with spacing 3, on
                                        // a line whose parameter is its length, points fall at 0,
                                        // 3, 6 and 9, leaving a rest of 1.
                                        rest = pointsOnLine[pointsOnLine.Count - 1].DistanceTo(oCurve.Evaluate(end, false));
                                        break;
                                    }

                                    XYZ pointOnLine = oCurve.Evaluate(t, false);
                                    pointsOnLine.Add(pointOnLine);
                                    t = t + segmentLength;
                                }
                                break;
                            }


                        // Mirrors Start from the far end; points come out in reverse order and
                        // `rest` is measured back to the start point.
                        case MilaTix.Revit.Extentions.InsertElements.InsertElements.Justification.EndB:
                            {
                                {
                                    double t = end;
                                    for (int k = 0; k <= 999; k++)
                                    {
                                        if (t < start - 0.001)
                                        {
                                            rest = pointsOnLine[pointsOnLine.Count - 1].DistanceTo(oCurve.Evaluate(start, false));
                                            break;
                                        }

                                        XYZ pointOnLine = oCurve.Evaluate(t, false);
                                        pointsOnLine.Add(pointOnLine);
                                        t = t - segmentLength;
                                    }
                                }

                                break;
                            }
                        // This pass only counts how many points the spacing needs from both ends;
                        // `middlePoint` keeps the innermost point from the start side and
                        // `lastOneFirstPart` the innermost from the end side. The real result is
                        // built after the switch.
                        case MilaTix.Revit.Extentions.InsertElements.InsertElements.Justification.Combined:
                            {
                                double middle = start + length / 2;
                                double t = start;
                                for (int k = 0; k <= 999; k++)
                                {
                                    if (t > middle - 0.001)
                                        break;
                                    XYZ pointOnLine = oCurve.Evaluate(t, false);
                                    pointsOnLine.Add(pointOnLine);
                                    middlePoint = pointOnLine;
                                    t = t + segmentLength;
                                }

                                t = end;
                                for (int k = 0; k <= 999; k++)
                                {
                                    if (t < middle + 0.001)
                                        break;
                                    XYZ pointOnLine = oCurve.Evaluate(t, false);
                                    pointsOnLine.Add(pointOnLine);
                                    lastOneFirstPart = pointOnLine;
                                    t = t - segmentLength;
                                }

                                break;
                            }
                        // Same middle-outward order as the older helper's "C" case.
                        case MilaTix.Revit.Extentions.InsertElements.InsertElements.Justification.Center:
                            {
                                double middle = start + length / 2;
                                double t = middle;
                                for (int k = 0; k <= 999; k++)
                                {
                                    if (t > end + 0.001)
                                        break;
                                    XYZ pointOnLine = oCurve.Evaluate(t, false);
                                    pointsOnLine.Add(pointOnLine);
                                    t = t + segmentLength;
                                }

                                t = middle - segmentLength;
                                for (int k = 0; k <= 999; k++)
                                {
                                    if (t < start - 0.001)
                                        break;
                                    XYZ pointOnLine = oCurve.Evaluate(t, false);
                                    pointsOnLine.Add(pointOnLine);
                                    t = t - segmentLength;
                                }

                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }

                    // Combined is recomputed as an even fixed-count layout. On 0..10 with spacing
                    // 3 the passes give 0, 3 and 10, 7. The inner gap of 4 exceeds 3, so a fifth
                    // point is added, and the recursion spaces 5 points at 2.5.
                    if (_justification == Justification.Combined & !fixNumber)
                    {
                        int noPoint = pointsOnLine.Count;
                        if (middlePoint.DistanceTo(lastOneFirstPart) > distance)
                            noPoint = pointsOnLine.Count + 1;
                        double restValue = (rest == 0) ? -1 : 0;
                        // `restValue` is local, so the caller's `rest` is not updated by this
                        // path, while `segmentLength` and `optSE` are.
                        pointsOnLine = GetPointsOnLine_new(oCurve, startExtention, endExtention, true, noPoint, distance, Justification.Start, ref restValue, ref segmentLength, ref optSE);
                        return pointsOnLine;
                    }
                    // Start, EndB, Center and the empty default case all pass through end-point
                    // correction with the original extended ends.
                    CorrectEndPoints(ref pointsOnLine, origStartPoint, origEndPoint, optSE);
                    return pointsOnLine;
                }
            }
            catch (Exception ex)
            {

            }
            return null;
        }

        /// <summary>
        /// Reads the "SEExtensionOption" rule parameter as an integer and casts it to the enum. The
        /// integer is not checked against the defined members. A missing parameter or unconvertible
        /// text gives ShowPopupMessage.
        /// </summary>
        private SEExtensionOption GetSEExtensionOption()
        {
            try
            {
                var s = _ruleParameterSet.GetRuleParameter("SEExtensionOption");
                if (s != null)
                {
                    // VB `Conversions.ToInteger` parses the stored string, so "2" becomes the enum
                    // member whose value is 2.
                    return (SEExtensionOption)Conversions.ToInteger(s.ValueString);
                }
            }
            catch (Exception ex)
            {

            }
            return SEExtensionOption.ShowPopupMessage;
        }

        #endregion "Function to get insert elements on curve "
    }
}
