/*
 * Places family instances in the active Revit document for three kinds of insertion rule, each
 * walking a list of rows and handling every row inside its own try/catch so that one failing row
 * does not stop the others. The split routine reads the _relatedElements1 table. It cuts each
 * matching linear MEP element at computed points, adds a union fitting at each cut inside a
 * sub-transaction, records element/fitting pairs in the inserted-element set, and reconnects side
 * elements at the end. The plinth routine passes each room row to MyBid.AddPlintus. The door
 * routine places one instance beside each matching door on the room side of its host wall, then
 * sets its phase, level offset and orientation.
 */
#pragma warning disable CS0108
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualBasic.CompilerServices;

namespace MilaTix.Revit.Extentions.VB
{
    public partial class ElementInserRules : MilaTix.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
    {
        /// <summary>
        /// Reads the layout rule, spacing or count, justification and offsets from the rule
        /// parameters and converts the lengths once. For each qualifying line-based element it asks
        /// GetPointsOnLineByRuleParameters for cut points and splits the element at each point in
        /// turn. At each cut it tries to add a union fitting of oFamilySymbol's type, and each cut
        /// that gets a fitting is added to oElementSet. Parsing errors in LayoutRule or
        /// Justification happen before the row loop, so they are not caught here.
        /// </summary>
        private void InsetElementsSplit(Autodesk.Revit.UI.UIApplication uiApp, MilaTix.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet oRuleParameterSet, Autodesk.Revit.DB.FamilySymbol oFamilySymbol, MilaTix.ElementExtentions.StorageClasses.InsertedElementData oElementSet)
        {
            Autodesk.Revit.DB.Document Document = uiApp.ActiveUIDocument.Document;
            ParameterChanger pChanger = new ParameterChanger(_relatedElements1, true);
            double offset = oRuleParameterSet.GetValueDouble("Offset");
            double elevation = oRuleParameterSet.GetValueDouble("Elevation");
            double layoutDirection = oRuleParameterSet.GetValueDouble("LayoutDirection");
            double se_cutlenght = oRuleParameterSet.GetValueDouble("SEExtension");
            string dLayoutRule = oRuleParameterSet.GetValueString("LayoutRule");
            string LayoutValue = oRuleParameterSet.GetValueString("LayoutRuleValue");
            string aaa = oRuleParameterSet.GetValueString("Justification");
            // LayoutRule and Justification are stored as numeric strings; Conversions.ToInteger
            // parses them before they are cast to their enums, so non-numeric text throws.
            MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule dAxisLocationListRef = (MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule)Conversions.ToInteger(dLayoutRule);

            MilaTix.Revit.Extentions.InsertElements.InsertElements.Justification dTangentLocation = (MilaTix.Revit.Extentions.InsertElements.InsertElements.Justification)Conversions.ToInteger(aaa);

            int layoutValueInt = checked((int)Math.Round(layoutDirection));

            // Any layout rule other than the two handled below leaves spacing 0, max elements 0
            // and fill false, and these values are passed unchanged to the point calculation.
            double dSpacing = 0;
            int dMaxElements = 0;
            bool dFillPattern = false;
            // The whole split runs only when SEExtension is at most 0.0001; for example 0
            // proceeds, while 0.5 leaves the method with nothing done.
            if (se_cutlenght <= 0.0001)
            {
                switch (dAxisLocationListRef)
                {
                    case MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.FixedDistance: // Fixed Distance
                        dSpacing = Conversions.ToDouble(LayoutValue);
                        break;

                    case MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.MaxNumber:// Maximum number
                        dMaxElements = Conversions.ToInteger(LayoutValue);
                        dFillPattern = true;
                        break;
                }

                // Both the maximum length and the axis offset take the SEExtension value, so
                // inside this branch they are never above 0.0001 in document units.
                double pMaxLenght = se_cutlenght;
                double pOffestIfPossible = se_cutlenght;

                // Lengths are converted from document units to API units once, before the loop,
                // and shared by every row.
                var ldFTmaxInitial = MilaTix.Revit.UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(pMaxLenght, uiApp.ActiveUIDocument.Document);
                var lfftOffestIfPossible = MilaTix.Revit.UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(pOffestIfPossible, uiApp.ActiveUIDocument.Document);
                var dFTdSpacing = MilaTix.Revit.UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(dSpacing, uiApp.ActiveUIDocument.Document);
                MilaTix.Revit.UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(elevation, uiApp.ActiveUIDocument.Document);
                var lAnotherOffset = MilaTix.Revit.UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(offset, uiApp.ActiveUIDocument.Document);
                // Each row's ElementObject column must hold a Revit Element; a failed cast falls
                // into the row's catch and the row is skipped.
                foreach(System.Data.DataRow el in _relatedElements1.Rows)
                {
                    try
                    {
                        Autodesk.Revit.DB.Element dElement = (Autodesk.Revit.DB.Element)el["ElementObject"];

                        // The element is processed only when the family symbol's category and the
                        // element's category form one of four fixed id pairs; any other pairing is
                        // skipped by the continue below.
                        bool lOverride = false;
                        if (MilaTix.Utilities.Extensions.ElementIdExtensions.IntOrLong(((Autodesk.Revit.DB.Element)oFamilySymbol).Category.Id) == -2008010L && MilaTix.Utilities.Extensions.ElementIdExtensions.IntOrLong(dElement.Category.Id) == -2008000L)
                        {
                            lOverride = true;
                        }

                        if (MilaTix.Utilities.Extensions.ElementIdExtensions.IntOrLong(((Autodesk.Revit.DB.Element)oFamilySymbol).Category.Id) == -2008049L && MilaTix.Utilities.Extensions.ElementIdExtensions.IntOrLong(dElement.Category.Id) == -2008044L)
                        {
                            lOverride = true;
                        }

                        if (MilaTix.Utilities.Extensions.ElementIdExtensions.IntOrLong(((Autodesk.Revit.DB.Element)oFamilySymbol).Category.Id) == -2008126L && MilaTix.Utilities.Extensions.ElementIdExtensions.IntOrLong(dElement.Category.Id) == -2008130L)
                        {
                            lOverride = true;
                        }

                        if (MilaTix.Utilities.Extensions.ElementIdExtensions.IntOrLong(((Autodesk.Revit.DB.Element)oFamilySymbol).Category.Id) == -2008128L && MilaTix.Utilities.Extensions.ElementIdExtensions.IntOrLong(dElement.Category.Id) == -2008132L)
                        {
                            lOverride = true;
                        }

                        if (lOverride == false)
                            continue;
                        var thisElement = new MilaTix.Revit.Extentions.ElementInfo(dElement, true);
                        thisElement.SetLevelObjectByName();
                        var pLevel1 = thisElement.LevelObject;
                        // The second built-in parameter is read only when the first one returns
                        // null.
                        var pLevel1Elevation = MilaTix.ElementUtils.ParameterUtilsAc.GetParameterValue(dElement, (Autodesk.Revit.DB.BuiltInParameter)(-1001364));
                        if ((pLevel1Elevation == null))
                            pLevel1Elevation = MilaTix.ElementUtils.ParameterUtilsAc.GetParameterValue(dElement, (Autodesk.Revit.DB.BuiltInParameter)(-1114132));
                        if ((pLevel1Elevation != null))
                            Conversions.ToDouble(pLevel1Elevation);
                        // Only elements in the active document whose location is a curve, and
                        // whose recalculated curve is a straight Line, go on; arcs and
                        // point-located elements are skipped.
                        if (MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, dElement.Document) == false)
                            continue;
                        if (dElement.Location == null)
                            continue;
                        if ((!(dElement.Location is Autodesk.Revit.DB.LocationCurve)))
                            continue;
                        // Cloning gives an independent curve, so the endpoints and direction taken
                        // from it describe the element as it was before any split in this loop.
                        var defaultElementCurve1 = MilaTix.ElementUtils.GeometryUtils.LocationExtensionUtils.GetLocationCurveCurveRecalculated(dElement).Clone();
                        if ((!(defaultElementCurve1 is Autodesk.Revit.DB.Line)))
                            continue;
                        MilaTix.Geometry.LineUtils.IsLineVertical((Autodesk.Revit.DB.Line)defaultElementCurve1);

                        Autodesk.Revit.DB.XYZ mpPoint01 = MilaTix.Geometry.CurveUtils.GetEndPoint(defaultElementCurve1, 0);
                        Autodesk.Revit.DB.XYZ mpPoint02 = MilaTix.Geometry.CurveUtils.GetEndPoint(defaultElementCurve1, 1);
                        Autodesk.Revit.DB.XYZ endPointDir = ((MilaTix.Geometry.CurveUtils.GetEndPoint(defaultElementCurve1, 1) - MilaTix.Geometry.CurveUtils.GetEndPoint(defaultElementCurve1, 0))
                                    .Normalize());
                        // Crossing the line direction with the Z axis gives a horizontal
                        // perpendicular; for direction (1,0,0) the result is (0,-1,0).
                        Autodesk.Revit.DB.XYZ endPointSetbackDir = endPointDir.CrossProduct(new Autodesk.Revit.DB.XYZ(0, 0, 1)).Normalize();
                        Autodesk.Revit.DB.Element pHost = dElement;
                        Autodesk.Revit.DB.Curve dCurve = defaultElementCurve1;
                        double dMaxLenght = ldFTmaxInitial;
                        double pOffestFromAxis =  lfftOffestIfPossible;
                        bool pLayoutFillPattern = dFillPattern;
                        int layoutValueInt1 = dMaxElements;
                        double dist = dFTdSpacing;
                        MilaTix.Revit.Extentions.InsertElements.InsertElements.Justification pLayoutJustification = dTangentLocation;
                        double b =  0;
                        double width =  0;
                        // Either the spacing or the maximum count with the fill flag drives the
                        // point calculation, depending on which layout rule set them; a null
                        // result skips the element.
                        var plistPointAtLine = GetPointsOnLineByRuleParameters(pHost, dCurve, dMaxLenght, pOffestFromAxis, pLayoutFillPattern, layoutValueInt1, dist, pLayoutJustification, ref b, ref width);

                        if (plistPointAtLine is null)
                            continue;
                        // Points are ordered by rising distance from the start point, so the cuts
                        // run in sequence along the line, and each kept cut continues from the
                        // piece it created.
                        var plistPointAtLine1 = System.Linq.Enumerable.OrderBy(plistPointAtLine.Select(c => new { item = c, d = c.DistanceTo(mpPoint01) }), c => c.d);
                        List<Autodesk.Revit.DB.XYZ> lstPoints = plistPointAtLine1.Select(c => c.item).ToList();

                        var lstEle = new List<Autodesk.Revit.DB.Element>();
                        // The cast to MEPCurve throws for other element types, and the row's catch
                        // then skips that element.
                        var lstVl = MilaTix.MepUtils.MepCurveUtils.GetMepCurvesSideElementsWithInCurveConnectorType((Autodesk.Revit.DB.MEPCurve)dElement);
                        if (MilaTix.Utilities.CollectionUtils.IsNullOrEmptyIList(lstVl) is false)
                        {
                            // When side elements exist, only points within 0.1 of a side element
                            // origin are kept, and the start point is dropped; with origins at 3
                            // and 7 and points at 0, 3, 5 and 7 along the line, only 3 and 7
                            // remain.
                            lstPoints.RemoveAll(c => MilaTix.Utilities.PointUtils.IsPointInJsonPointsCollection(c, lstVl.Select(l => l.Origin).ToList(), .1) is false || c.Equals(mpPoint01));
                            // The side elements are disconnected before splitting and reconnected
                            // by Reconnect after all splits. lstEle collects the original element
                            // and every piece a kept split created, so Reconnect can match them.
                            foreach(var thisJsonPoint in lstVl)
                            {
                                thisJsonPoint.Disconect();
                            }
                            lstEle.Add(dElement);
                        }

                        foreach(var thisPoint in lstPoints)
                        {
                            // Each cut point is shifted sideways by the converted Offset; point
                            // (5,0,0) on an X-direction line with offset 0.2 becomes (5,-0.2,0).
                            var p = thisPoint + endPointSetbackDir * lAnotherOffset;

                            Autodesk.Revit.DB.FamilyInstance createdFamilyInstance = null;
                            Autodesk.Revit.DB.Element created = null;
                            System.Collections.Generic.List<Autodesk.Revit.DB.Connector> connectorLinkPlenum = null;
                            // The document is regenerated before each cut so that connector
                            // positions reflect the cuts already made.
                            MilaTix.ElementUtils.DocumentRefreshUtils.RegenerateDocument(Document);
                            connectorLinkPlenum = null;
                            // Each point gets its own sub-transaction, so a failed point can be
                            // rolled back without undoing earlier committed cuts; a Revit
                            // sub-transaction needs an already open transaction in the caller.
                            var st = new Autodesk.Revit.DB.SubTransaction(Document);
                            bool unionConnected = true;

                            st.Start();
                            try
                            {

                                created = MilaTix.ElementUtils.GeometryUtils.LocationExtensionUtils.SplitElement(dElement, p);

                                // The new piece is collected for reconnection only when side
                                // elements were found.
                                if (dElement is object && created is object)
                                {
                                    if (MilaTix.Utilities.CollectionUtils.IsNullOrEmptyIList(lstVl) is false)
                                        lstEle.Add(created);
                                }

                                MilaTix.ElementUtils.DocumentRefreshUtils.RegenerateDocument(Document);
                                var list = MilaTix.MepUtils.ConnectorUtils.GetConnectorsAtPoint(Document, p);
                                // A union is attempted only when exactly two connectors meet at
                                // the point. With 0, 1 or 3 connectors unionConnected stays true,
                                // so the split is committed without a fitting.
                                if (list is object && list.Count == 2)
                                {
                                    createdFamilyInstance = MilaTix.MepUtils.FittingUtils.NewUnionFitting(Document, list.First(), list.Last(), endPointDir);

                                    MilaTix.ElementUtils.DocumentRefreshUtils.RegenerateDocument(Document);


                                    // If CheckUnionConnectors rejects the fitting, unionConnected
                                    // stays false and the sub-transaction is rolled back below. The
                                    // fitting reference is cleared, so nothing is recorded for this
                                    // point.
                                    if (MilaTix.MepUtils.MepCurveUtils.CheckUnionConnectors(ref createdFamilyInstance, (Autodesk.Revit.DB.MEPCurve)dElement, ref connectorLinkPlenum) is false)
                                    {
                                        MilaTix.ElementUtils.DocumentRefreshUtils.RegenerateDocument(uiApp);
                                        createdFamilyInstance = null;
                                        unionConnected = false;
                                    }
                                    else if (createdFamilyInstance is object)
                                    {
                                        // The fitting is switched to the rule's family symbol and
                                        // the document is regenerated so that the new type is
                                        // applied before the fitting is recorded.
                                        MilaTix.ElementUtils.ElementInfoUtils.ChangeTypeId(ref createdFamilyInstance, oFamilySymbol.Id);
                                        Autodesk.Revit.DB.ElementTransformUtils.MoveElement(Document, createdFamilyInstance.Id, Autodesk.Revit.DB.XYZ.Zero);
                                        MilaTix.ElementUtils.DocumentRefreshUtils.RegenerateDocument(Document);
                                    }


                                }

                                // Commit keeps the cut and the fitting; rollback removes both the
                                // split and any fitting created in this sub-transaction.
                                if (unionConnected)
                                    st.Commit();
                                else
                                    st.RollBack();
                            }
                            catch (Exception ex)
                            {
                                var exception = ex;
                                // Any exception from splitting or fitting creation rolls back this
                                // point only; the loop goes on with the next point on the same
                                // element.
                                st.RollBack();
                            }

                            MilaTix.ElementUtils.DocumentRefreshUtils.RegenerateDocument(uiApp);
                            // A rolled-back point leaves no piece or fitting to record, reconnect or
                            // continue from.
                            if (st.GetStatus() != Autodesk.Revit.DB.TransactionStatus.Committed)
                            {
                                // Removing a null or absent piece from lstEle leaves the list
                                // unchanged.
                                lstEle.Remove(created);
                                created = null;
                                createdFamilyInstance = null;
                            }

                            // The pair is recorded against the element that was cut, before
                            // dElement moves on to the new piece, and carries the connectors
                            // returned by CheckUnionConnectors.
                            if (createdFamilyInstance is object)
                            {
                                MilaTix.ElementUtils.DocumentRefreshUtils.RegenerateDocument(uiApp);
                                oElementSet.AddItem(dElement, (Autodesk.Revit.DB.Element)createdFamilyInstance).Connectors = connectorLinkPlenum;

                                try
                                {
                                    dElement = created;
                                }
                                catch (Exception ex)
                                {
                                    var exception = ex;
                                }

                                // The fitting is passed on with the original unsplit curve, not
                                // the current piece.
                                ProceedConnect2Category(ref createdFamilyInstance, oRuleParameterSet, defaultElementCurve1);
                            }
                            else if (created is object)
                                dElement = created;
                        }
                        // After all cuts, connectors at the two original endpoints are connected
                        // again, and side elements are reconnected only when both lists are
                        // non-empty.
                        MilaTix.MepUtils.ConnectorUtils.ConnectAtPoint(Document, mpPoint01);
                        MilaTix.MepUtils.ConnectorUtils.ConnectAtPoint(Document, mpPoint02);
                        if (MilaTix.Utilities.CollectionUtils.IsNullOrEmptyIList(lstEle) is false && MilaTix.Utilities.CollectionUtils.IsNullOrEmptyIList(lstVl) is false)
                        {
                            MilaTix.MepUtils.ConnectorConnectedToElementConnector.Reconnect(lstVl, lstEle);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions for one element are swallowed, so the next row is still
                        // processed.
                        var exception = ex;
                    }

                };
            }
        }

        /// <summary>
        /// Converts Elevation and the negated Offset from document length units for every room row
        /// and lets MyBid.AddPlintus place and record the elements. For example, Offset 10 is
        /// passed as -10 before conversion.
        /// </summary>
        private void InsetElementsPlintus_new(Autodesk.Revit.UI.UIApplication uiApp, MilaTix.ElementExtentions.StorageClasses.InsertedElementData oElementSet, Autodesk.Revit.DB.FamilySymbol oFamilySymbol, MilaTix.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet oRuleParameterSet)
        {
            double elevation = oRuleParameterSet.GetValueDouble("Elevation");
            double offset = oRuleParameterSet.GetValueDouble("Offset") * checked((double)(-1));

            foreach(System.Data.DataRow el in _relatedElements1.Rows)
            {
                try
                {
                    // Each row must hold a SpatialElement; other objects throw on the cast and are
                    // skipped.
                    Autodesk.Revit.DB.SpatialElement room = (Autodesk.Revit.DB.SpatialElement)el["ElementObject"];

                    // The active-document check uses the _uiApp field rather than the uiApp
                    // argument.
                    if (MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(_uiApp, ((Autodesk.Revit.DB.Element)room).Document) is false)
                        continue;
                    MyBid.AddPlintus(uiApp, room, oFamilySymbol, MilaTix.Revit.UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(elevation, uiApp.ActiveUIDocument.Document), MilaTix.Revit.UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(offset, uiApp.ActiveUIDocument.Document), oElementSet, oRuleParameterSet);

                }
                catch (Exception ex)
                {
                    var exception = ex;
                }
            };
        }

        // this is for doors
        private void InsetElementsNearDoors_new(Autodesk.Revit.UI.UIApplication uiApp, MilaTix.ElementExtentions.StorageClasses.InsertedElementData oElementSet, Autodesk.Revit.DB.FamilySymbol oFamilySymbol, MilaTix.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet oRuleParameterSet)
        {
            // 50 mm in API units, used as extra look-ahead past the placement point when checking
            // that it still lies on the wall segment.
            double hostOffset = MilaTix.Revit.UnitUtilities.UnitsToApiConversionExtensionMethods.DUT_MILLIMETERS_ToApi(50.0);
            List<System.Data.DataRow> unsortedRows = null;
            try
            {
                // A family symbol from a non-active document stops the whole method with a
                // message; any exception while getting the rows also ends the method silently.
                if (MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, ((Autodesk.Revit.DB.Element)oFamilySymbol).Document) is false)
                {
                    UtilitiesVB.ShowMessage("message100");
                    return;
                }
                unsortedRows = GetRows();
                if (unsortedRows is null)
                    return;
            }
            catch (Exception ex)
            {
                var exception = ex;
                return;
            }
            // The checked bound is -1 for an empty row list, so the loop body never runs.
            var loopTo = checked(unsortedRows.Count - 1);
            for (int i = 0; i <= loopTo; i++)
            {
                try
                {
                    var row = unsortedRows[i];
                    Autodesk.Revit.DB.Element element = GetElement(uiApp, row, false);
                    if (element is null)
                        continue;
                    // Rows whose element is not a FamilyInstance throw here and are skipped by the
                    // row's catch, as are hosts that are not walls.
                    var dElementFamily = (Autodesk.Revit.DB.FamilyInstance)element;
                    // Only family instances of one fixed category id are handled; others are
                    // skipped.
                    if (MilaTix.Utilities.Extensions.ElementIdExtensions.IntOrLong(((Autodesk.Revit.DB.Element)dElementFamily).Category.Id) != -2000023L)
                        continue;
                    Autodesk.Revit.DB.Wall doorHost = (Autodesk.Revit.DB.Wall)dElementFamily.Host;
                    Autodesk.Revit.DB.XYZ locationPoint = MilaTix.Geometry.LocationUtils.GetLocationPointPoint((Autodesk.Revit.DB.Element)dElementFamily);
                    // Doors with no room found for them are skipped.
                    Autodesk.Revit.DB.SpatialElement pSpatialElement = MilaTix.ElementExtentions.ElementInfoCS.GetSpatialElement(new MilaTix.ElementExtentions.ElementInfoCS((Autodesk.Revit.DB.Element)dElementFamily, true), false);
                    if (pSpatialElement is null)
                        continue;
                    Autodesk.Revit.DB.FamilyInstance dCreatedElement = null;
                    // Offset is read and converted again for each door and is added to half the
                    // door width below.
                    double offsetDoor = oRuleParameterSet.GetValueDouble("Offset");
                    offsetDoor = MilaTix.Revit.UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(offsetDoor, uiApp.ActiveUIDocument.Document);
                    double doorWidth = 0;
                    double doorheight = 0;
                    // GetWidthAndHeight fills both values through ref; width stays 0 if it sets
                    // nothing.
                    MilaTix.Revit.Extentions.Common.Controls.RoomData.HellperClasses.RoomWalls.GetWidthAndHeight(dElementFamily, ref doorWidth, ref doorheight);
                    Autodesk.Revit.DB.XYZ doorDirection = null;
                    Autodesk.Revit.DB.XYZ newPoint = null;

                    // The room's boundary line along the door's host wall defines where placement
                    // is allowed; no such line skips the door.
                    var pWallLine = MilaTix.Revit.Extentions.Common.Controls.RoomData.HellperClasses.RoomWalls.GetBoundaryLineFull(pSpatialElement, doorHost);
                    if (pWallLine is null)
                        continue;
                    newPoint = new Autodesk.Revit.DB.XYZ(MilaTix.Geometry.CurveUtils.GetEndPoint(pWallLine, 0).X, MilaTix.Geometry.CurveUtils.GetEndPoint(pWallLine, 0).Y, MilaTix.Geometry.CurveUtils.GetEndPoint(pWallLine, 0).Z);
                    var newPoint2 = new Autodesk.Revit.DB.XYZ(MilaTix.Geometry.CurveUtils.GetEndPoint(pWallLine, 1).X, MilaTix.Geometry.CurveUtils.GetEndPoint(pWallLine, 1).Y, MilaTix.Geometry.CurveUtils.GetEndPoint(pWallLine, 1).Z);
                    var direction = (newPoint2 - newPoint).Normalize();
                    // The placement point lies along the reversed hand direction; a 3 ft wide door
                    // with a 0.5 ft offset puts it 2 ft from the door's location point.
                    doorDirection = dElementFamily.HandOrientation.Normalize() * (-1);
                    var offsetPoint = locationPoint + doorDirection * ((doorWidth / 2d) + offsetDoor);
                    // The door location is projected onto the boundary line. Placement happens
                    // only when that projection is inside the room and the placement point plus 50
                    // mm still lies within the line's bounds.
                    var offsetDoor1 = MilaTix.Geometry.ProjectionUtils.GetPointProjected(pWallLine, locationPoint);
                    var pHostingBehavior = MilaTix.ElementUtils.HostUtils.GetFamilyHostingBehavior(oFamilySymbol);
                    if (MilaTix.ElementUtils.SpatialElementUtils.IsPointInSpatialElement(pSpatialElement, offsetDoor1))
                    {

                        if (MilaTix.Geometry.PointUtils.IsPointInBoundLimits(offsetPoint + doorDirection * hostOffset, pWallLine))
                        {
                            // Face-hosted families are placed through InsetElementFace with the
                            // converted Elevation; all other families are created on the wall at
                            // the room's level.
                            if ((pHostingBehavior == Autodesk.Revit.DB.FamilyHostingBehavior.Face))
                            {
                                double plevel = oRuleParameterSet.GetValueDouble("Elevation");
                                plevel = MilaTix.Revit.UnitUtilities.UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(plevel, uiApp.ActiveUIDocument.Document);
                                InsetElementFace(uiApp, oFamilySymbol, doorHost, offsetPoint, pSpatialElement, plevel, pWallLine, ref dCreatedElement);
                            }
                            else
                            {
                                dCreatedElement = MilaTix.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, offsetPoint, oFamilySymbol, (Autodesk.Revit.DB.Element)doorHost, MilaTix.ElementUtils.LevelUtils.Level((Autodesk.Revit.DB.Element)pSpatialElement));
                            }

                            try
                            {
                                // Regeneration failures are ignored here and at the later
                                // regenerations.
                                uiApp.ActiveUIDocument.Document.Regenerate();
                            }
                            catch
                            {
                            }

                        }


                    }
                    // Phase, level offset, flipping and recording all run only when an instance
                    // was created.
                    if (dCreatedElement is object)
                    {
                        try
                        {
                            var pDoorPhase2 = MilaTix.ElementUtils.PhaseUtils.GetPhase(dElementFamily);
                            // The new instance takes the door's phase id through a built-in
                            // parameter; any failure, such as a missing parameter, is ignored.
                            dCreatedElement.get_Parameter((Autodesk.Revit.DB.BuiltInParameter)(-1012100)).Set(pDoorPhase2.Id);
                        }
                        catch
                        {
                        }

                        MilaTix.ElementUtils.DocumentRefreshUtils.RegenerateDocument(uiApp);
                        // The created instance is recorded against the door it was placed beside.
                        oElementSet.AddItem((Autodesk.Revit.DB.Element)dElementFamily, (Autodesk.Revit.DB.Element)dCreatedElement);


                        // Non-face families get their level offset parameter set from Elevation,
                        // converted using that parameter's own units, and only when it stores a
                        // double.
                        if (pHostingBehavior != Autodesk.Revit.DB.FamilyHostingBehavior.Face)
                        {
                            var pLevelOffsetPara = dCreatedElement.get_Parameter((Autodesk.Revit.DB.BuiltInParameter)(-1001360));
                            if (pLevelOffsetPara is object && pLevelOffsetPara.StorageType == Autodesk.Revit.DB.StorageType.Double)
                            {
                                double plevel = oRuleParameterSet.GetValueDouble("Elevation");
                                plevel = MilaTix.Revit.UnitUtilities.UnitsToApiConversionExtensionMethods.Parameter_DUT_ToApi(plevel, pLevelOffsetPara);
                                pLevelOffsetPara.Set(plevel);
                            }
                        }

                        MilaTix.ElementUtils.DocumentRefreshUtils.RegenerateDocument(uiApp);

                        if (pHostingBehavior == Autodesk.Revit.DB.FamilyHostingBehavior.Wall)
                        {
                            // Wall-hosted instances go through FlipIfNeeded with the host wall's
                            // width before the facing test below.
                            FlipIfNeeded(dCreatedElement, pSpatialElement, doorHost.Width);
                        }

                        try
                        {
                            uiApp.ActiveUIDocument.Document.Regenerate();
                        }
                        catch
                        {
                        }

                        // A point 1 ft (one Revit internal unit) in front of the instance is
                        // tested. If it falls outside the room, both facing and hand are flipped
                        // so that the instance faces into the room.
                        locationPoint = MilaTix.Geometry.LocationUtils.GetLocationPointPoint((Autodesk.Revit.DB.Element)dCreatedElement);
                        var testPoint = locationPoint + dCreatedElement.FacingOrientation * 1;
                        if (!MilaTix.ElementUtils.SpatialElementUtils.IsPointInSpatialElement(pSpatialElement, testPoint))
                        {
                            dCreatedElement.flipFacing();
                            dCreatedElement.flipHand();
                        }

                        try
                        {
                            uiApp.ActiveUIDocument.Document.Regenerate();
                        }
                        catch
                        {
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions for one door are swallowed, so the loop continues with the next
                    // row.
                    var exception = ex;
                }
            } // End For
        }
    }
}
