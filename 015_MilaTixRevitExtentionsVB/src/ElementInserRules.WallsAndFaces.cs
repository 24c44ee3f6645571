/*
 * Places a family instance beside each hosted insert listed by GetRows, inside the room or space
 * that lies on the insert's side of the wall. InsetElements2Wall walks the rows and resolves each
 * host. It finds the room boundary line beside the insert and shifts the insertion point along
 * that line by justification and offset. It then dispatches by HostType to a face, wall, point,
 * line or ceiling placement. Rows with no host under BasedPoint go on to
 * InsetElements2Wall4SpatialElement, which repeats the search using linked-document information.
 * InsetElementFace and InsetElementWall cast a horizontal line through the wall, pick one
 * intersected face and create the instance inside a SubTransaction handed to CheckIfInBoundery.
 */
namespace MilaTix.Revit.Extentions.VB
{
    public partial class ElementInserRules : MilaTix.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
    {
        /// <summary>
        /// Places one element beside each host insert (window, door) listed by GetRows, inside the
        /// room or space that adjoins it. When item is given, its RelatedElement replaces the row's
        /// element and the loop stops after the first row, so only one placement is attempted.
        /// oFamilyInstance and boundaryLine are ref outputs; both are cleared at each row, so they hold
        /// what the last row placed and found.
        /// </summary>
        private void InsetElements2Wall(Autodesk.Revit.UI.UIApplication uiApp, MilaTix.ElementExtentions.StorageClasses.InsertedElementData oElementSet, Autodesk.Revit.DB.FamilySymbol oFamilySymbol, double HorizontalOffset, double elevation, double offset, MilaTix.Revit.Extentions.InsertElements.InsertElements.Justification _justification, MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType, MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection _layoutDirection, [System.Runtime.InteropServices.Optional] [System.Runtime.InteropServices.DefaultParameterValue(null)] MilaTix.Revit.Extentions.Calculate.Heating.RadiatorParameters.InserRadiatorData item, [System.Runtime.InteropServices.Optional] [System.Runtime.InteropServices.DefaultParameterValue(null)] ref Autodesk.Revit.DB.FamilyInstance oFamilyInstance, [System.Runtime.InteropServices.Optional] [System.Runtime.InteropServices.DefaultParameterValue(null)] ref Autodesk.Revit.DB.Line boundaryLine, [System.Runtime.InteropServices.Optional] [System.Runtime.InteropServices.DefaultParameterValue(null)] ref System.Collections.Generic.List<MilaTix.ElementExtentions.DocumentInfo> documentsInfo)
        {
            System.Collections.Generic.List<System.Data.DataRow> oDataRows = null;
            // Built once for the whole call over _relatedElements1 and reused after every
            // successful placement, receiving the host element and the newly created instance.
            var parameterChanger = new ParameterChanger(_relatedElements1, true);
            var normalDirection = new Autodesk.Revit.DB.XYZ(0.0d, 0.0d, 1.0d);
            // Only the sign of HorizontalOffset follows the layout direction; the half-width term
            // below does not. Example: width 3, HorizontalOffset 0.5 gives a shift of 1.5 + 0.5 =
            // 2.0 for Inside but 1.5 - 0.5 = 1.0 for Outside.
            double layoutFactor = 1.0d;
            if (_layoutDirection == MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection.Outside)
            {
                layoutFactor = -1.0d;
            }

            try
            {
                // Placement needs the family symbol to belong to the active UI document; otherwise
                // a message is shown and nothing is placed.
                if (!MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, oFamilySymbol.Document))
                {
                    UtilitiesVB.ShowMessage("message100");
                    return;
                }

                oDataRows = GetRows();
                if (oDataRows is null)
                {
                    return;
                }
            }
            catch (System.Exception ex)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                var err = ex;
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                return;
            }

            // With zero rows loopTo is -1, so the loop body never runs; the checked cast throws
            // rather than wrapping if the count cannot fit an int.
            int loopTo = checked((int)System.Math.Round(oDataRows.Count - 1.0d));
            for (int i = 0; i <= loopTo; i++)
            {
                try
                {
                    // Resetting both outputs here means the oFamilyInstance test near the end only
                    // sees an instance created for the current row.
                    boundaryLine = null;
                    oFamilyInstance = null;
                    var row = oDataRows[i];
                    var HostElement = GetElement(uiApp, row, false);
                    if (item is object)
                    {
                        HostElement = item.RelatedElement;
                    }

                    // Under BasedPoint, a row without a host is retried with GetElement(...,
                    // true). The related element found is wrapped as the item for the
                    // spatial-element variant, which then stops after its first row. All other
                    // host types simply skip the row.
                    if (HostElement is null)
                    {
                        if (hostType == MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.BasedPoint)
                        {
                            var iItems = new MilaTix.Revit.Extentions.Calculate.Heating.RadiatorParameters.InserRadiatorData();
                            iItems.RelatedElement = GetElement(uiApp, row, true);
                            if (iItems.RelatedElement is object)
                            {
                                // Linked-document information is gathered at most once per call,
                                // reused for later rows and returned to the caller through the ref
                                // parameter.
                                if (documentsInfo is null)
                                {
                                    documentsInfo = MilaTix.ElementExtentions.DocumentInfo.GetLinkedDocumentsInformation(oFamilySymbol.Document);
                                }

                                // A local line receives the spatial variant's boundary, so
                                // boundaryLine stays null for this row while oFamilyInstance is
                                // shared by ref.
                                Autodesk.Revit.DB.Line spatialBoundaryLine = null;
                                InsetElements2Wall4SpatialElement(uiApp, oElementSet, oFamilySymbol, HorizontalOffset, elevation, offset, _justification, hostType, _layoutDirection, iItems, ref oFamilyInstance, ref spatialBoundaryLine, documentsInfo);
                            }
                        }

                        continue;
                    }

                    // A host that is not a FamilyInstance throws InvalidCastException here, which
                    // the row's catch turns into a skipped row.
                    var HostFamilyInstance = (Autodesk.Revit.DB.FamilyInstance)HostElement;
                    if (HostFamilyInstance.Location is null)
                    {
                        continue;
                    }

                    var HostFamilyInstanceInfo = new MilaTix.ElementExtentions.ElementInfo(HostFamilyInstance, true);
                    if (HostFamilyInstanceInfo is null)
                    {
                        continue;
                    }

                    if (HostFamilyInstanceInfo.LevelObject is null)
                    {
                        continue;
                    }

                    // The insert's host is expected to be a wall; a non-wall host throws and is
                    // skipped by the row's catch, and a null host is skipped directly.
                    var pWall = (Autodesk.Revit.DB.Wall)HostFamilyInstanceInfo.HostElement;
                    if (pWall is null)
                    {
                        continue;
                    }

                    var oLocationPoint = (Autodesk.Revit.DB.LocationPoint)HostFamilyInstance.Location;
                    // The room or space adjoining the insert; inserts with none are skipped.
                    var pSpace = MilaTix.ElementExtentions.ElementInfoCS.GetSpatialElement(HostFamilyInstance, false);
                    if (pSpace is null)
                    {
                        continue;
                    }

                    var oRoomPoint = MilaTix.Geometry.LocationUtils.GetLocationPointPoint(pSpace);
                    var oMaxPoint = oLocationPoint.Point + HostFamilyInstance.FacingOrientation.Normalize() * (pWall.Width + 0.1d);
                    // The insert's plan position raised or lowered to the height of the space's
                    // location point; it is the base for both the boundary search and the final
                    // offset.
                    var oMidPoint = new Autodesk.Revit.DB.XYZ(oLocationPoint.Point.X, oLocationPoint.Point.Y, ((Autodesk.Revit.DB.LocationPoint)pSpace.Location).Point.Z);
                    var lines = MilaTix.Revit.Extentions.Common.Controls.RoomData.HellperClasses.RoomWalls.GetBoundaryCurves(pSpace, pWall);
                    if (lines is null)
                    {
                        continue;
                    }

                    if (lines.Count == 0)
                    {
                        continue;
                    }

                    // Takes the first boundary line whose projection of the insert point lies
                    // closer to oMidPoint than the wall width. Example: with a wall 0.8 wide, a
                    // projection 0.4 away is accepted. The distance is measured in 3D, so any
                    // height gap between the projection and oMidPoint counts toward it.
                    foreach (Autodesk.Revit.DB.Line baseLine in lines)
                    {
                        var oPoint = MilaTix.Geometry.ProjectionUtils.GetPointProjected(baseLine, oLocationPoint.Point);
                        if (oMidPoint.DistanceTo(oPoint) < pWall.Width)
                        {
                            boundaryLine = baseLine;
                            break;
                        }
                    }

                    if (boundaryLine is null)
                    {
                        continue;
                    }

                    var ieJustification = _justification;
                    double height = 0.0d;
                    double width = 0.0d;
                    // A width under 0.001 means no usable opening size, so justification falls
                    // back to Center and the instance sits at oMidPoint.
                    MilaTix.Revit.Extentions.Common.Controls.RoomData.HellperClasses.RoomWalls.GetWidthAndHeight(HostFamilyInstance, ref width, ref height);
                    if (width < 0.001d)
                    {
                        ieJustification = MilaTix.Revit.Extentions.InsertElements.InsertElements.Justification.Center;
                    }

                    Autodesk.Revit.DB.XYZ rotateXY = null;
                    Autodesk.Revit.DB.XYZ normalXY = null;
                    Autodesk.Revit.DB.XYZ translate = null;
                    translate = new Autodesk.Revit.DB.XYZ(boundaryLine.GetEndPoint(0).X, boundaryLine.GetEndPoint(0).Y, boundaryLine.GetEndPoint(0).Z);
                    // rotateXY is the unit direction from the boundary line's start point to its
                    // end point. Right shifts along it, Left against it and Center not at all; any
                    // other justification value skips the row.
                    rotateXY = (new Autodesk.Revit.DB.XYZ(boundaryLine.GetEndPoint(1).X, boundaryLine.GetEndPoint(1).Y, boundaryLine.GetEndPoint(1).Z) - translate).Normalize();
                    switch (ieJustification)
                    {
                        case MilaTix.Revit.Extentions.InsertElements.InsertElements.Justification.Right:
                            {
                                normalXY = rotateXY;
                                break;
                            }

                        case MilaTix.Revit.Extentions.InsertElements.InsertElements.Justification.Left:
                            {
                                normalXY = rotateXY * -1.0d;
                                break;
                            }

                        case MilaTix.Revit.Extentions.InsertElements.InsertElements.Justification.Center:
                            {
                                normalXY = null;
                                break;
                            }

                        default:
                            {
                                continue;
                            }
                    }

                    Autodesk.Revit.DB.XYZ location = null;
                    if (normalXY is object)
                    {
                        // Example: Right, width 3, HorizontalOffset 0.5, Inside gives location =
                        // oMidPoint + rotateXY * 2.0, i.e. 2.0 along the boundary line from the
                        // insert's centre.
                        location = oMidPoint + normalXY * (width / 2.0d + HorizontalOffset * layoutFactor);
                    }
                    else
                    {
                        location = oMidPoint;
                    }

                    if (location is null)
                    {
                        continue;
                    }

                    // Face, Wall, BasedPoint and Line each have their own placement; every other
                    // host type goes to the ceiling placement.
                    if (hostType == MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Face)
                    {
                        InsetElementFace(uiApp, oFamilySymbol, pWall, location, pSpace, elevation, boundaryLine, ref oFamilyInstance);
                    }
                    else if (hostType == MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Wall)
                    {
                        InsetElementWall(uiApp, oFamilySymbol, pWall, location, oRoomPoint, elevation, boundaryLine, MilaTix.ElementUtils.LevelUtils.Level(HostElement), ref oFamilyInstance, pSpace);
                    }
                    else if (hostType == MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.BasedPoint)
                    {
                        InsetElementPoint(uiApp, oFamilySymbol, location, HostFamilyInstance, pWall, pSpace, boundaryLine, offset, elevation, ref oFamilyInstance);
                    }
                    else if (hostType == MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Line)
                    {
                        // ptA and ptB lie symmetrically about location, each width/2 +
                        // HorizontalOffset away along the boundary line; layoutFactor is not
                        // applied to them.
                        var ptA = location + rotateXY * (width / 2.0d + HorizontalOffset);
                        var ptB = location + rotateXY * (width / 2.0d + HorizontalOffset) * -1.0d;
                        var ptC = ptA;
                        var ptD = ptB;
                        // For a positive width/2 + HorizontalOffset, ptD - ptC points against
                        // rotateXY, so angleToFam is π. Inside then keeps ptC = ptA and ptD = ptB.
                        // Outside fails the zero-angle test and swaps them, so the segment runs
                        // along rotateXY.
                        double angleToFam = (ptD - ptC).Normalize().AngleTo(rotateXY);
                        if (_layoutDirection == MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection.Inside && !(System.Math.Abs(angleToFam - System.Math.PI) < 0.001d))
                        {
                            ptC = ptB;
                            ptD = ptA;
                        }

                        if (_layoutDirection == MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection.Outside && !(System.Math.Abs(angleToFam) < 0.001d))
                        {
                            ptC = ptB;
                            ptD = ptA;
                        }

                        InsetElementLine(uiApp, oFamilySymbol, location, ptC, ptD, HostFamilyInstance, pWall, pSpace, boundaryLine, offset, elevation, ref oFamilyInstance);
                    }
                    else
                    {
                        InsetElementCeiling(uiApp, oFamilySymbol, location, HostFamilyInstance, pWall, pSpace, boundaryLine, offset, elevation, ref oFamilyInstance);
                    }

                    // The follow-up steps run only when a placement produced an instance; a
                    // failure while setting the creation phase from the new instance's own phase
                    // is ignored.
                    if (oFamilyInstance is object)
                    {
                        try
                        {
                            var ePhase = MilaTix.ElementUtils.PhaseUtils.GetPhase(oFamilyInstance);
                            oFamilyInstance.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.PHASE_CREATED).Set(ePhase.Id);
                        }
                        catch (System.Exception ex)
                        {
                            Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                            var err = ex;
                            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                        }

                        // The offset value goes into a parameter named "Offset " plus the
                        // translated host type, then host parameters are passed on through
                        // parameterChanger and _relatedElementsParametersChanged records that this
                        // happened.
                        string sParameterName = "Offset " + FamilyInstanceHost.TranslateHostTypesBased(hostType);
                        MilaTix.ElementUtils.ParameterUtilsAc.SetParameterValue(oFamilyInstance, sParameterName, offset);
                        parameterChanger.Change(HostElement, oFamilyInstance, true);
                        _relatedElementsParametersChanged = true;
                        try
                        {
                            // The model is regenerated after the parameter edits; a regeneration
                            // failure is ignored and the host/instance pair is still added to
                            // oElementSet.
                            uiApp.ActiveUIDocument.Document.Regenerate();
                        }
                        catch (System.Exception ex)
                        {
                            Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                            var err = ex;
                            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                        }

                        oElementSet.AddItem(HostElement, oFamilyInstance);
                    }

                    // With an explicit item every row would resolve to the same host, so only the
                    // first row is processed.
                    if (item is object)
                    {
                        break;
                    }
                }
                catch (System.Exception ex)
                {
                    Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                    var err = ex;
                    Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Same row walk as InsetElements2Wall, but the host may come from a linked document.
        /// documentsInfo feeds ElementInfo, the location lookup and
        /// HaveSpatialElementOnLocationPoint. Only the BasedPoint host type creates anything,
        /// through InsetElementPoint2SpatialElement. Parameters are copied from the host only when
        /// the host and the new instance share a document. The rows come from a fresh GetRows call,
        /// and a given item replaces every row's host, with the loop stopping after the first row.
        /// </summary>
        private void InsetElements2Wall4SpatialElement(Autodesk.Revit.UI.UIApplication uiApp, MilaTix.ElementExtentions.StorageClasses.InsertedElementData oElementSet, Autodesk.Revit.DB.FamilySymbol oFamilySymbol, double HorizontalOffset, double elevation, double offset, MilaTix.Revit.Extentions.InsertElements.InsertElements.Justification _justification, MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType, MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection _layoutDirection, [System.Runtime.InteropServices.Optional] [System.Runtime.InteropServices.DefaultParameterValue(null)] MilaTix.Revit.Extentions.Calculate.Heating.RadiatorParameters.InserRadiatorData item, [System.Runtime.InteropServices.Optional] [System.Runtime.InteropServices.DefaultParameterValue(null)] ref Autodesk.Revit.DB.FamilyInstance oFamilyInstance, [System.Runtime.InteropServices.Optional] [System.Runtime.InteropServices.DefaultParameterValue(null)] ref Autodesk.Revit.DB.Line boundaryLine, System.Collections.Generic.List<MilaTix.ElementExtentions.DocumentInfo> documentsInfo = null)
        {
            System.Collections.Generic.List<System.Data.DataRow> oDataRows = null;
            var parameterChanger = new ParameterChanger(_relatedElements1, true);
            var normalDirection = new Autodesk.Revit.DB.XYZ(0.0d, 0.0d, 1.0d);
            double layoutFactor = 1.0d;
            if (_layoutDirection == MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection.Outside)
            {
                layoutFactor = -1.0d;
            }

            try
            {
                if (!MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, oFamilySymbol.Document))
                {
                    UtilitiesVB.ShowMessage("message100");
                    return;
                }

                oDataRows = GetRows();
                if (oDataRows is null)
                {
                    return;
                }
            }
            catch (System.Exception ex)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                var err = ex;
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                return;
            }

            int loopTo = checked((int)System.Math.Round(oDataRows.Count - 1.0d));
            for (int i = 0; i <= loopTo; i++)
            {
                try
                {
                    boundaryLine = null;
                    oFamilyInstance = null;
                    var row = oDataRows[i];
                    var HostElement = GetElement(uiApp, row, false);
                    if (item is object)
                    {
                        HostElement = item.RelatedElement;
                    }

                    if (HostElement is null)
                    {
                        continue;
                    }

                    var HostFamilyInstance = (Autodesk.Revit.DB.FamilyInstance)HostElement;
                    if (HostFamilyInstance.Location is null)
                    {
                        continue;
                    }

                    // Unlike the caller, the element info is built with documentsInfo so hosts
                    // inside linked documents can be resolved.
                    var HostFamilyInstanceInfo = new MilaTix.ElementExtentions.ElementInfo(HostFamilyInstance, true, documentsInfo: documentsInfo);
                    if (HostFamilyInstanceInfo is null)
                    {
                        continue;
                    }

                    if (HostFamilyInstanceInfo.LevelObject is null)
                    {
                        continue;
                    }

                    Autodesk.Revit.DB.Wall pWall = null;
                    // The wall is the instance's own Host for category id -2000014, and the host
                    // of its SuperComponent for -2000151. Any other category leaves pWall null,
                    // and that row then ends in the catch when pWall is used below.
                    if (MilaTix.Utilities.Extensions.ElementIdExtensions.IntOrLong(HostFamilyInstance.Category.Id) == -2000014L)
                    {
                        pWall = (Autodesk.Revit.DB.Wall)HostFamilyInstance.Host;
                    }
                    else if (MilaTix.Utilities.Extensions.ElementIdExtensions.IntOrLong(HostFamilyInstance.Category.Id) == -2000151L)
                    {
                        pWall = (Autodesk.Revit.DB.Wall)((Autodesk.Revit.DB.FamilyInstance)HostFamilyInstance.SuperComponent).Host;
                    }

                    // The insert point is resolved through documentsInfo rather than read from
                    // Location directly, and is a plain XYZ rather than a LocationPoint.
                    var oLocationPoint = MilaTix.ElementExtentions.DocumentInfo.GetLocationPointPoint(HostFamilyInstance, documentsInfo);
                    Autodesk.Revit.DB.SpatialElement pSpace = null;
                    // The space is found from the insert's position, the wall's facing direction
                    // and its width. When no space is found the row is skipped, and pSpace is
                    // filled only through this ref.
                    if (!HaveSpatialElementOnLocationPoint(HostFamilyInstance, pWall.Orientation.Normalize(), pWall.Width, row, ref pSpace, documentsInfo))
                    {
                        continue;
                    }

                    var oOriginRoomPoint = ((Autodesk.Revit.DB.LocationPoint)pSpace.Location).Point;
                    var oMaxPoint = oLocationPoint + HostFamilyInstance.FacingOrientation.Normalize() * (pWall.Width + 0.1d);
                    var oMidPoint = new Autodesk.Revit.DB.XYZ(oLocationPoint.X, oLocationPoint.Y, ((Autodesk.Revit.DB.LocationPoint)pSpace.Location).Point.Z);
                    System.Collections.Generic.List<Autodesk.Revit.DB.Curve> baseLines = null;
                    // When the host belongs to the active document, the boundary overload that
                    // also takes the wall is used; otherwise the overload with only the space is
                    // used.
                    if (MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp.ActiveUIDocument.Document, HostFamilyInstance.Document))
                    {
                        baseLines = MilaTix.Revit.Extentions.Common.Controls.RoomData.HellperClasses.RoomWalls.GetBoundaryCurves(pSpace, pWall);
                    }
                    else
                    {
                        baseLines = MilaTix.Revit.Extentions.Common.Controls.RoomData.HellperClasses.RoomWalls.GetBoundaryCurves(pSpace);
                    }

                    if (baseLines is null)
                    {
                        continue;
                    }

                    if (baseLines.Count == 0)
                    {
                        continue;
                    }

                    // The boundary curves are typed as Curve, so a curve that is not a Line throws
                    // on this cast and the row is skipped by the catch.
                    foreach (Autodesk.Revit.DB.Line baseLine in baseLines)
                    {
                        var oPoint = MilaTix.Geometry.ProjectionUtils.GetPointProjected(baseLine, oLocationPoint);
                        if (oMidPoint.DistanceTo(oPoint) < pWall.Width)
                        {
                            boundaryLine = baseLine;
                            break;
                        }
                    }

                    if (boundaryLine is null)
                    {
                        continue;
                    }

                    var ieJustification = _justification;
                    double height = 0.0d;
                    double width = 0.0d;
                    // The first ref output lands in height here, and it is height that drives both
                    // the Center fallback and the half-size shift below.
                    MilaTix.Revit.Extentions.Common.Controls.RoomData.HellperClasses.RoomWalls.GetWidthAndHeight(HostFamilyInstance, ref height, ref width);
                    if (height < 0.001d)
                    {
                        ieJustification = MilaTix.Revit.Extentions.InsertElements.InsertElements.Justification.Center;
                    }

                    Autodesk.Revit.DB.XYZ rotateXY = null;
                    Autodesk.Revit.DB.XYZ normalXY = null;
                    Autodesk.Revit.DB.XYZ translate = null;
                    translate = new Autodesk.Revit.DB.XYZ(boundaryLine.GetEndPoint(0).X, boundaryLine.GetEndPoint(0).Y, boundaryLine.GetEndPoint(0).Z);
                    rotateXY = (new Autodesk.Revit.DB.XYZ(boundaryLine.GetEndPoint(1).X, boundaryLine.GetEndPoint(1).Y, boundaryLine.GetEndPoint(1).Z) - translate).Normalize();
                    switch (ieJustification)
                    {
                        case MilaTix.Revit.Extentions.InsertElements.InsertElements.Justification.Right:
                            {
                                normalXY = rotateXY;
                                break;
                            }

                        case MilaTix.Revit.Extentions.InsertElements.InsertElements.Justification.Left:
                            {
                                normalXY = rotateXY * -1.0d;
                                break;
                            }

                        case MilaTix.Revit.Extentions.InsertElements.InsertElements.Justification.Center:
                            {
                                normalXY = null;
                                break;
                            }

                        default:
                            {
                                continue;
                            }
                    }

                    Autodesk.Revit.DB.XYZ location = null;
                    if (normalXY is object)
                    {
                        location = oMidPoint + normalXY * (height / 2.0d + HorizontalOffset * layoutFactor);
                    }
                    else
                    {
                        location = oMidPoint;
                    }

                    if (location is null)
                    {
                        continue;
                    }

                    // Only BasedPoint places anything in this variant; Face and every other host
                    // type leave oFamilyInstance null, so nothing is recorded for the row.
                    if (hostType != MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Face)
                    {
                        if (hostType == MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.BasedPoint)
                        {
                            InsetElementPoint2SpatialElement(uiApp, oFamilySymbol, location, HostFamilyInstance, pWall, pSpace, boundaryLine, offset, elevation, ref oFamilyInstance);
                        }
                    }

                    if (oFamilyInstance is object)
                    {
                        try
                        {
                            // Here the creation phase is taken from the host insert, not from the
                            // new instance.
                            var ePhase = MilaTix.ElementUtils.PhaseUtils.GetPhase(HostFamilyInstance);
                            oFamilyInstance.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.PHASE_CREATED).Set(ePhase.Id);
                        }
                        catch (System.Exception ex)
                        {
                            Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                            var err = ex;
                            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                        }

                        string sParameterName = "Offset " + FamilyInstanceHost.TranslateHostTypesBased(hostType);
                        MilaTix.ElementUtils.ParameterUtilsAc.SetParameterValue(oFamilyInstance, sParameterName, offset);
                        // Parameter copying and the changed flag are limited to a host in the same
                        // document as the new instance; linked hosts only get the phase and
                        // offset.
                        if (MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(oFamilyInstance.Document, HostFamilyInstance.Document))
                        {
                            parameterChanger.Change(HostElement, oFamilyInstance, true);
                            _relatedElementsParametersChanged = true;
                        }

                        try
                        {
                            uiApp.ActiveUIDocument.Document.Regenerate();
                        }
                        catch (System.Exception ex)
                        {
                            Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                            var err = ex;
                            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                        }

                        oElementSet.AddItem(HostElement, oFamilyInstance);
                    }

                    if (item is object)
                    {
                        break;
                    }
                }
                catch (System.Exception ex)
                {
                    Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                    var err = ex;
                    Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Casts an unbounded line through the insertion point, raised by elevation, along the
        /// wall's orientation and collects where it crosses the wall's faces. The first crossing
        /// whose spatial element has the same UniqueId as room becomes the insertion point and host
        /// face. Creation goes through the face overload of InsetElementFace inside a
        /// sub-transaction that CheckIfInBoundery receives. With no matching crossing, or a
        /// sub-transaction that does not start, oFamilyInstance is left unchanged.
        /// </summary>
        private void InsetElementFace(Autodesk.Revit.UI.UIApplication uiApp, Autodesk.Revit.DB.FamilySymbol oFamilySymbol, Autodesk.Revit.DB.Wall wall, Autodesk.Revit.DB.XYZ oInsertionPoint, Autodesk.Revit.DB.SpatialElement room, double elevation, Autodesk.Revit.DB.Line line, ref Autodesk.Revit.DB.FamilyInstance oFamilyInstance)
        {
            Autodesk.Revit.DB.Face oFace = null;
            var unBoundLine = MilaTix.Geometry.LineUtils.NewLineUnbound(new Autodesk.Revit.DB.XYZ(oInsertionPoint.X, oInsertionPoint.Y, oInsertionPoint.Z + elevation), wall.Orientation);
            System.Collections.Generic.List<Autodesk.Revit.DB.Face> faces = null;
            var pointIntersections = MilaTix.Geometry.IntersectionUtils.GetIntersections(unBoundLine, wall, ref faces);
            // Intersection points and faces are read by the same index, so the code relies on
            // GetIntersections filling both lists in matching order.
            int loopTo = checked(pointIntersections.Count - 1);
            for (int i = 0; i <= loopTo; i++)
            {
                var phase = MilaTix.ElementUtils.PhaseUtils.GetPhase(wall);
                // The space lookup runs in the active document using the wall's phase, so a
                // crossing point is matched to the space that exists in that phase.
                var space = MilaTix.ElementUtils.SpatialElementUtils.GetSpatialElementAtPoint(uiApp.ActiveUIDocument.Document, phase, pointIntersections[i], false);
                if (space is object)
                {
                    // A binary comparison of UniqueId values; a result of 0 means the crossing
                    // point lies in the target room.
                    if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(space.UniqueId, room.UniqueId, false) == 0)
                    {
                        oInsertionPoint = pointIntersections[i];
                        oFace = faces[i];
                        break;
                    }
                }
            }

            if (oFace is object)
            {
                var t = new Autodesk.Revit.DB.SubTransaction(uiApp.ActiveUIDocument.Document);
                if (t.Start() == Autodesk.Revit.DB.TransactionStatus.Started)
                {
                    oFamilyInstance = InsetElementFace(uiApp, oInsertionPoint, oFace, oFamilySymbol);
                    // The open sub-transaction, the new instance and the boundary line are all
                    // handed to CheckIfInBoundery, and the transaction and instance are passed by
                    // ref so either may be changed there.
                    CheckIfInBoundery(uiApp, ref t, ref oFamilyInstance, line);
                }
            }
        }

        /// <summary>
        /// Casts the same unbounded line as InsetElementFace but keeps the wall face crossing
        /// nearest roomPoint; for example, crossings 2.1 and 2.9 away pick the 2.1 one. It then
        /// creates a non-structural instance hosted on the wall at the given level inside a
        /// sub-transaction. The instance is flipped toward spatialElement if NeedFlip says so, and
        /// finally handed to CheckIfInBoundery.
        /// </summary>
        private void InsetElementWall(Autodesk.Revit.UI.UIApplication uiApp, Autodesk.Revit.DB.FamilySymbol oFamilySymbol, Autodesk.Revit.DB.Wall wall, Autodesk.Revit.DB.XYZ oInsertionPoint, Autodesk.Revit.DB.XYZ roomPoint, double elevation, Autodesk.Revit.DB.Line line, Autodesk.Revit.DB.Level level, ref Autodesk.Revit.DB.FamilyInstance familyInstance, Autodesk.Revit.DB.SpatialElement spatialElement)
        {
            Autodesk.Revit.DB.Face oFace = null;
            var unBoundLine = MilaTix.Geometry.LineUtils.NewLineUnbound(new Autodesk.Revit.DB.XYZ(oInsertionPoint.X, oInsertionPoint.Y, oInsertionPoint.Z + elevation), wall.Orientation);
            System.Collections.Generic.List<Autodesk.Revit.DB.Face> faces = null;
            var pointIntersections = MilaTix.Geometry.IntersectionUtils.GetIntersections(unBoundLine, wall, ref faces);
            // Starting at MaxValue lets any finite distance win the first comparison; the strict
            // less-than keeps the earlier crossing when two distances tie.
            double minDistance = double.MaxValue;
            int loopTo = checked(pointIntersections.Count - 1);
            for (int i = 0; i <= loopTo; i++)
            {
                double distance = roomPoint.DistanceTo(pointIntersections[i]);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    oInsertionPoint = pointIntersections[i];
                    oFace = faces[i];
                }
            }

            if (oFace is object)
            {
                var t = new Autodesk.Revit.DB.SubTransaction(uiApp.ActiveUIDocument.Document);
                if (t.Start() == Autodesk.Revit.DB.TransactionStatus.Started)
                {
                    familyInstance = MilaTix.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, oInsertionPoint, oFamilySymbol, wall, level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                    try
                    {
                        // Regenerating before NeedFlip lets the new instance's FacingOrientation
                        // reflect its placed state; a failure here is ignored.
                        uiApp.ActiveUIDocument.Document.Regenerate();
                    }
                    catch (System.Exception ex)
                    {
                        Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                        var err = ex;
                        Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                    }

                    if (NeedFlip(familyInstance, familyInstance.FacingOrientation.Normalize(), wall.Width, spatialElement))
                    {
                        // Facing and hand are flipped together, which reverses the instance toward
                        // the space while turning its hand direction around with it.
                        familyInstance.flipFacing();
                        familyInstance.flipHand();
                    }

                    try
                    {
                        uiApp.ActiveUIDocument.Document.Regenerate();
                    }
                    catch (System.Exception ex)
                    {
                        Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                        var err = ex;
                        Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
                    }

                    // The sub-transaction is still open at this point; CheckIfInBoundery receives
                    // it together with the instance and the boundary line.
                    CheckIfInBoundery(uiApp, ref t, ref familyInstance, line);
                }
            }
        }
    }
}
