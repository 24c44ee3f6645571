/*
 * Reads one insertion rule's stored parameters, converts its lengths and enum codes, and
 * dispatches to wall-insertion routines chosen by the rule's host type and by its distribution and
 * layout combination. The lengths go through Document_Length_DUT_ToApi with the active document,
 * and the integer codes are cast to the rules-configuration enums. All matching work is delegated
 * to InsetElements2Wall overloads or InsetElements2WallByRoomPerimeter, which take the converted
 * values. GetStartEndPoints derives a start point and end point around an existing family
 * instance, measured along a given line's direction, with justification and layout direction
 * applied.
 */
using System;
using System.Collections.Generic;
#pragma warning disable RCS1043
#pragma warning disable RCS1002
#pragma warning disable RCS1090
#pragma warning disable IDE1006 // Naming Styles
#pragma warning disable IDE0051 // Remove unused private member
#pragma warning disable IDE0060 // Remove unused parameter
#pragma warning disable IDE0034 // Simplify default expression
#pragma warning disable IDE0090 // Use new syntax
#pragma warning disable IDE0065 // Using directive placement
#pragma warning disable IDE0028 // Collection initialization can be simplified
#pragma warning disable IDE0057 // Use range operator
#pragma warning disable IDE1005 // Delegate invocation can be simplified.
#pragma warning disable IDE0150 // Prefer null check over type check
#pragma warning disable IDE0083 // Use pattern matching
#pragma warning disable IDE0020 // Use pattern matching to avoid isinst with a cast followed by a null check
#pragma warning disable IDE0038 // Use pattern matching
#pragma warning disable IDE1006 // Naming rule violations
#pragma warning disable CA1416 // Validar compatibilidad de plataforma
#pragma warning disable IDE1006 // Naming Styles


using MilaTix.ElementExtentions;
using MilaTix.ElementExtentions.StorageClasses;
using MilaTix.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Geometry;
using Microsoft.VisualBasic.CompilerServices;


namespace MilaTix.Revit.Extentions.VB;

public partial class ElementInserRules : MilaTix.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
{

    /// <summary>
    /// Entry point for one rule. It reads and converts every parameter before it tests anything.
    /// The host type comes from the configuration item rather than from the parameter set. At most
    /// one of the three insertion calls runs, so a rule matching no branch inserts nothing and
    /// raises no error.
    /// </summary>
    private void InsetElementsElementsInWall(UIApplication uiApp, Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet oRuleParameterSet, FamilySymbol oFamilySymbol, InsertedElementData oElementSet, Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.RulesConfigurationItem oRulesConfigurationItem)
    {
        // Missing numeric parameters default to 0. So absent Elevation, Offset or SEExtension
        // values place elements with no elevation, no offset and no extension.
        double elevation = oRuleParameterSet.GetValueDouble("Elevation", 0d);
        double elevationOffset = oRuleParameterSet.GetValueDouble("Offset", 0d);
        double horExtensionFromWallExtremes = oRuleParameterSet.GetValueDouble("SEExtension", 0d);
        // The distribution, layout and justification parameters are stored as strings holding
        // integer codes. They are parsed further down, and a non-numeric string makes
        // Conversions.ToInteger throw before anything is inserted.
        string DB_DistributionBy = oRuleParameterSet.GetValueString("DistributionBy");
        string DB_DistributionOn = oRuleParameterSet.GetValueString("DistributionOn");
        string LayoutDirection = oRuleParameterSet.GetValueString("LayoutDirection");
        string layoutRule = oRuleParameterSet.GetValueString("LayoutRule");
        string layoutRuleValue = oRuleParameterSet.GetValueString("LayoutRuleValue");
        string justification = oRuleParameterSet.GetValueString("Justification");
        bool isGroupped = (oRuleParameterSet.GetValueBoolean("Group"));

        // All three lengths are passed through Document_Length_DUT_ToApi with the active document
        // before use. Every downstream call receives only these converted values, not the raw
        // parameter values.
        double _elevation = elevation.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
        double _elevationOffset = elevationOffset.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
        double _horExtensionFromWallExtremes = horExtensionFromWallExtremes.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);

        // Casting an integer to an enum does no range check. A code with no named member yields a
        // value that matches no case or comparison below, and the rule silently does nothing.
        Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy DistributionBy = (Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy)Conversions.ToInteger(DB_DistributionBy);
        Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn DistributionOn = (Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn)Conversions.ToInteger(DB_DistributionOn);
        Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule _LayoutRule= (Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule)Conversions.ToInteger(layoutRule);
        Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection _LayoutDirection= (Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection)Conversions.ToInteger(LayoutDirection);
        Revit.Extentions.InsertElements.InsertElements.Justification _justification = (Revit.Extentions.InsertElements.InsertElements.Justification)Conversions.ToInteger(justification);

        // Only one of these two is filled, depending on the layout rule. The other stays 0 and is
        // still passed on to the multi-element overloads, so callees must read the one that fits
        // the rule.
        var _horExtensionEach = 0.0;
        var _maxNumberOfPoints = 0;
        switch (_LayoutRule)
        {
            // With FixedSpacing, LayoutRuleValue is a spacing length. It gets the same unit
            // conversion as the other lengths.
            case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.FixedSpacing:
                {
                    _horExtensionEach = Conversions.ToDouble(layoutRuleValue).Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
                    break;
                }
            // With EqualSpacing, LayoutRuleValue is a count rather than a length. A value of 1
            // selects the single-placement branch in the host cases below.
            case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.EqualSpacing:
                {
                    _maxNumberOfPoints = Conversions.ToInteger(layoutRuleValue);
                    break;
                }
        }

        // These three locals exist only to satisfy the ref parameters of the single-placement
        // InsetElements2Wall overload, which may assign them.
        Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType _insertionHost = oRulesConfigurationItem.InsertFamilyType;
        FamilyInstance insertedFamilyInstance = null;
        Line insertedLine = null;
        List<DocumentInfo> documentInfos = null;

        // Each host case tests its branches in order, and the first match wins. The conditions use
        // the non-short-circuit &, so every comparison is evaluated, which is harmless because
        // they are plain value comparisons. A host type with no case here falls through and does
        // nothing.
        switch (_insertionHost)
        {
            case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Wall:
                {
                    // For a Wall host, the single-placement branch needs DistributionOn.Tapped.
                    // Example: ByCategory, Tapped, EqualSpacing with LayoutRuleValue "1" takes
                    // this branch. With "3" no branch matches, because the second branch needs
                    // ByApprovedFamily, so nothing is inserted.
                    if (DistributionBy == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.ByCategory & DistributionOn == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.Tapped & _LayoutRule == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.EqualSpacing & _maxNumberOfPoints == 1)
                    {
                        // Single-placement overload. It receives the layout direction and a null
                        // argument, but not the layout rule, count or spacing.
                        InsetElements2Wall(uiApp, oElementSet, oFamilySymbol, _horExtensionFromWallExtremes, _elevation, _elevationOffset, _justification, oRulesConfigurationItem.InsertFamilyType, _LayoutDirection, null, ref insertedFamilyInstance, ref insertedLine, ref documentInfos);
                    }
                    else if (DistributionBy == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.ByApprovedFamily & DistributionOn == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.Wall)
                    {
                        // Multi-element overload. oElementSet is passed by ref, so the callee may
                        // replace the set that later code in this method would see.
                        InsetElements2Wall(uiApp, ref oElementSet, oFamilySymbol, _horExtensionFromWallExtremes, _elevation, _elevationOffset, _justification, oRulesConfigurationItem.InsertFamilyType, _LayoutRule, _maxNumberOfPoints, _horExtensionEach, _LayoutDirection);
                    }
                    else if (DistributionBy == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.ByApprovedTypeInstance & DistributionOn == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.Room & _LayoutRule == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.FixedSpacing)
                    {
                        // Placement along a room perimeter is reached only for approved type
                        // instances with fixed spacing. Any other layout rule for that combination
                        // matches none of the branches.
                        InsetElements2WallByRoomPerimeter(uiApp, oElementSet, oFamilySymbol, _horExtensionFromWallExtremes, _elevation, _elevationOffset, _justification, oRulesConfigurationItem.InsertFamilyType, _LayoutRule, _maxNumberOfPoints, _horExtensionEach, _LayoutDirection);
                    }

                    break;
                }
            case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Room:
                {
                    // The Room host uses the same three branches and the same conditions as the
                    // Wall host, including Tapped for the single-placement case.
                    if (DistributionBy == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.ByCategory & DistributionOn == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.Tapped & _LayoutRule == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.EqualSpacing & _maxNumberOfPoints == 1)
                    {
                        InsetElements2Wall( uiApp, oElementSet, oFamilySymbol, _horExtensionFromWallExtremes, _elevation, _elevationOffset, _justification, oRulesConfigurationItem.InsertFamilyType, _LayoutDirection, null, ref insertedFamilyInstance, ref insertedLine, ref documentInfos);
                    }
                    else if (DistributionBy == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.ByApprovedFamily & DistributionOn == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.Wall)
                    {
                        InsetElements2Wall(uiApp, ref oElementSet, oFamilySymbol, _horExtensionFromWallExtremes, _elevation, _elevationOffset, _justification, oRulesConfigurationItem.InsertFamilyType, _LayoutRule, _maxNumberOfPoints, _horExtensionEach, _LayoutDirection);
                    }
                    else if (DistributionBy == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.ByApprovedTypeInstance & DistributionOn == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.Room & _LayoutRule == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.FixedSpacing)
                    {
                        InsetElements2WallByRoomPerimeter(uiApp, oElementSet, oFamilySymbol, _horExtensionFromWallExtremes, _elevation, _elevationOffset, _justification, oRulesConfigurationItem.InsertFamilyType, _LayoutRule, _maxNumberOfPoints, _horExtensionEach, _LayoutDirection);
                    }

                    break;
                }
            
            case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.PreviousHost:
                {
                    // From here on, the single-placement branch needs DistributionOn.Room instead
                    // of Tapped. So a tapped rule with one point inserts nothing for PreviousHost,
                    // Space or Floor hosts.
                    if (DistributionBy == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.ByCategory & DistributionOn == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.Room & _LayoutRule == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.EqualSpacing & _maxNumberOfPoints == 1)
                    {
                        InsetElements2Wall( uiApp, oElementSet, oFamilySymbol, _horExtensionFromWallExtremes, _elevation, _elevationOffset, _justification, oRulesConfigurationItem.InsertFamilyType, _LayoutDirection, null, ref insertedFamilyInstance, ref insertedLine, ref documentInfos);
                    }
                    else if (DistributionBy == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.ByApprovedFamily & DistributionOn == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.Wall)
                    {
                        InsetElements2Wall(uiApp, ref oElementSet, oFamilySymbol, _horExtensionFromWallExtremes, _elevation, _elevationOffset, _justification, oRulesConfigurationItem.InsertFamilyType, _LayoutRule, _maxNumberOfPoints, _horExtensionEach, _LayoutDirection);
                    }
                    else if (DistributionBy == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.ByApprovedTypeInstance & DistributionOn == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.Room & _LayoutRule == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.FixedSpacing)
                    {
                        InsetElements2WallByRoomPerimeter(uiApp, oElementSet, oFamilySymbol, _horExtensionFromWallExtremes, _elevation, _elevationOffset, _justification, oRulesConfigurationItem.InsertFamilyType, _LayoutRule, _maxNumberOfPoints, _horExtensionEach, _LayoutDirection);
                    }

                    break;
                }
            case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Space:
                {
                    // The Space host repeats the PreviousHost conditions exactly.
                    if (DistributionBy == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.ByCategory & DistributionOn == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.Room & _LayoutRule == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.EqualSpacing & _maxNumberOfPoints == 1)
                        {
                            InsetElements2Wall(uiApp, oElementSet, oFamilySymbol, _horExtensionFromWallExtremes, _elevation, _elevationOffset, _justification, oRulesConfigurationItem.InsertFamilyType, _LayoutDirection, null, ref insertedFamilyInstance, ref insertedLine, ref documentInfos);
                        }
                        else if (DistributionBy == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.ByApprovedFamily & DistributionOn == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.Wall)
                        {
                            InsetElements2Wall(uiApp, ref oElementSet, oFamilySymbol, _horExtensionFromWallExtremes, _elevation, _elevationOffset, _justification, oRulesConfigurationItem.InsertFamilyType, _LayoutRule, _maxNumberOfPoints, _horExtensionEach, _LayoutDirection);
                        }
                        else if (DistributionBy == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.ByApprovedTypeInstance & DistributionOn == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.Room & _LayoutRule == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.FixedSpacing)
                        {
                            InsetElements2WallByRoomPerimeter( uiApp, oElementSet, oFamilySymbol, _horExtensionFromWallExtremes, _elevation, _elevationOffset, _justification, oRulesConfigurationItem.InsertFamilyType, _LayoutRule, _maxNumberOfPoints, _horExtensionEach, _LayoutDirection);
                        }

                        break;
                    }
                    // Area hosts are accepted but insert nothing.
                    case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Area:
                        {
                            break;
                        }

                    // The Floor host has only the single-placement and approved-family branches. A
                    // room-perimeter rule on a Floor host therefore inserts nothing.
                    case Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Floor:
                        {
                            if (DistributionBy == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.ByCategory & DistributionOn == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.Room & _LayoutRule == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.EqualSpacing & _maxNumberOfPoints == 1)
                            {
                                InsetElements2Wall(uiApp, oElementSet, oFamilySymbol, _horExtensionFromWallExtremes, _elevation, _elevationOffset, _justification, oRulesConfigurationItem.InsertFamilyType, _LayoutDirection, null, ref insertedFamilyInstance, ref insertedLine, ref documentInfos);
                            }
                            else if (DistributionBy == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionBy.ByApprovedFamily & DistributionOn == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.DistributionOn.Wall)
                            {
                                InsetElements2Wall(uiApp, ref oElementSet, oFamilySymbol, _horExtensionFromWallExtremes, _elevation, _elevationOffset, _justification, oRulesConfigurationItem.InsertFamilyType, _LayoutRule, _maxNumberOfPoints, _horExtensionEach, _LayoutDirection);
                            }

                            break;
                        }
        }
    }


    /// <summary>
    /// Get start and end point of the line in the wall
    /// </summary>
    private void GetStartEndPoints(UIApplication uiApp, Revit.Extentions.InsertElements.InsertElements.Justification _justification, Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection _layoutDirection,
    FamilyInstance relatedFamilyInstance, Line line, double horizontalOffset, ref XYZ pointStart, ref XYZ pointEnd)
    {
        // On success, pointStart and pointEnd lie on a line through the instance's location point,
        // parallel to the given line. Their distance apart is the instance width plus twice
        // horizontalOffset.
        try
        {
            // Only the instance's location point is used as the centre. The given line supplies
            // just a direction, not a position.
            var _location = MilaTix.Geometry.LocationUtils.GetLocationPointPoint(relatedFamilyInstance);
            var justification = _justification;

            var _height = 0.0;
            var _width = 0.0;
            // The width fills _width by ref, and it sets how far the two candidate points sit from
            // the centre.
            Revit.Extentions.Common.Controls.RoomData.HellperClasses.RoomWalls.GetWidthAndHeight(relatedFamilyInstance, ref _width, ref _height);

            XYZ directionEnd = null;
            XYZ direction = null;
            XYZ directionEndOpposite = null;

            var _pointStartLine = new XYZ(CurveUtils.GetEndPoint(line, 0).X, CurveUtils.GetEndPoint(line, 0).Y, CurveUtils.GetEndPoint(line, 0).Z);
            // This is the unit vector from the line's first endpoint to its second. Every offset
            // below is measured along it.
            directionEnd = (new XYZ(CurveUtils.GetEndPoint(line, 1).X, CurveUtils.GetEndPoint(line, 1).Y, CurveUtils.GetEndPoint(line, 1).Z) - _pointStartLine).Normalize();

            direction = directionEnd;
            directionEndOpposite = directionEnd * -1;

            // _point3 lies forward and _point4 backward, each at half the width plus
            // horizontalOffset from the location. Example: width 2, offset 0.5, location (0,0,0),
            // direction +X gives (1.5,0,0) and (-1.5,0,0).
            var _point3 = _location + direction * (_width / 2 + horizontalOffset);
            var _point4 = _location + directionEndOpposite * (_width / 2 + horizontalOffset);

            // When both points coincide, as with width 0 and offset 0, a directional choice has no
            // meaning, so justification falls back to Middle.
            if (System.Math.Abs(_point3.DistanceTo(_point4)) < 0.001)
                justification = Revit.Extentions.InsertElements.InsertElements.Justification.Middle;

            XYZ _newStart = new XYZ(_point3.X, _point3.Y, _point3.Z);
            XYZ _newEnd = new XYZ(_point4.X, _point4.Y, _point4.Z);

            // _step is the full span between the two points, 3 in the example above. It is reused
            // as the length from pointStart to pointEnd.
            var _step = _newStart.DistanceTo(_newEnd);

            switch (justification)
            {
                // Left and WallBeginEnd start at the forward point. In the example, pointStart is
                // (1.5,0,0) and pointEnd is (4.5,0,0).
                case Revit.Extentions.InsertElements.InsertElements.Justification.Left:
                case Revit.Extentions.InsertElements.InsertElements.Justification.WallBeginEnd:
                    {
                        pointStart = _newStart;
                        break;
                    }

                // Right starts at the backward point. In the example, pointStart is (-1.5,0,0) and
                // pointEnd is (1.5,0,0), so the span covers the instance.
                case Revit.Extentions.InsertElements.InsertElements.Justification.Right:
                    {
                        pointStart = _newEnd;
                        break;
                    }

                // Middle starts at the midpoint of the two points, which is the location itself.
                // In the example, pointStart is (0,0,0) and pointEnd is (3,0,0).
                case Revit.Extentions.InsertElements.InsertElements.Justification.Middle:
                    {
                        // The degenerate case is handled separately because a bound line cannot be
                        // made from two coincident points. In that case the start is simply the
                        // shared point.
                        if (System.Math.Abs(_newStart.DistanceTo(_newEnd)) < 0.001)
                        {
                            pointStart = _newStart;
                        }
                        else
                        {
                            var newCurve = LineUtils.NewLineBound(_newStart, _newEnd);
                            pointStart = CurveUtils.GetMiddlePointOfCurve(newCurve);
                        }

                        break;
                    }
            }

            // Inverse flips only the direction used for pointEnd, never the chosen start. In the
            // Left example, pointEnd becomes (1.5,0,0) - 3 along X, which is (-1.5,0,0).
            if (_layoutDirection == Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection.Inverse)
            {
                direction = directionEnd * -1;
            }

            // If justification has a value not handled above, pointStart keeps whatever the caller
            // passed in. This line then builds pointEnd from that value.
            pointEnd = pointStart + direction * _step;

        }
        catch (Exception ex)
        {
            // Any exception is recorded in the VB project error state and cleared again. Both
            // points are set to null, so callers must check for null before using them.
            ProjectData.SetProjectError(ex);
            pointStart = pointEnd = null;
            ProjectData.ClearProjectError();
        }
    }

}
