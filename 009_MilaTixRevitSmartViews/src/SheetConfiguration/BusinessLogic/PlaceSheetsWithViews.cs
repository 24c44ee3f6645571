/*
 * Lays out the checked views of a sheet configuration onto newly created Revit sheets in one
 * transaction. PlaceSheets first settles the first sheet number and the title block type, then
 * fills in filter and sort settings if none are set, and then calls CreateAllSheets.
 * CreateAllSheets places each view at a running point, measures its size, and then repositions it.
 * It opens a new row when the view's far X edge crosses the side margins, and a new sheet when its
 * far Y edge crosses the top or bottom margin or the sheet already holds 100 views. The row and
 * sheet state (running point, row start, row height, counts) lives in locals that the helpers
 * update through ref parameters.
 */
using System.Collections.Generic;
using System.Linq;
using MilaTix.Revit.FramingDimensioning.Common.Messaging;
using Autodesk.Revit.DB;
using MilaTix.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig;
using MilaTix.Revit.SmartViews.SheetConfiguration.DataModels;
using MilaTix.Utilities.Extensions;
using MilaTix.ElementUtils;
using MilaTix.CollectionExtensions;


namespace MilaTix.Revit.SmartViews.SheetConfiguration.BusinessLogic
{
    public class PlaceSheetsWithViews
    {
        /// <summary>
        /// Order matters: the sheet number is made unique before any sheet is created, and the
        /// title block must resolve before anything is placed. Otherwise an error is shown and the
        /// method returns without touching the document.
        /// </summary>
        public void PlaceSheets(Document doc, SheetConfigurationWorkShopManager sheetConfig)
        {
            SetNonExistingSheetNumber(doc, sheetConfig);

            //set titleblock symbol
            ElementId titleblockid = SetTitleblock(doc, sheetConfig);
            // SetTitleblock returns InvalidElementId when neither the stored id nor the name finds
            // a title block, so the -1 test catches that case.
            if (titleblockid == null || titleblockid.IntOrLong() == -1)
            {
                new DefaultMessenger().ShowError(Ac.Mui.Localization.GetString("messageCannotCreateSheetsWithNoTitleblocks"), Ac.Mui.Localization.GetString("messageCannotCreateSheetsWithNoTitleblocksCaption"));
                return;
            }

            // Filter and sort settings are only derived from the document when no filter has been
            // set yet, so a filter the user has already set is kept.
            if (sheetConfig.SelectedViews.SheetFilterParams == null)
            {
                sheetConfig.SelectedViews.SetSheetFilterByAvailableParams(doc);
                sheetConfig.SelectedViews.SetSortByAvailableParams(doc);
            }

            CreateAllSheets(doc, sheetConfig, titleblockid);
        }

        /// <summary>
        /// Every sheet and viewport is created inside one transaction. A missing viewport type, or
        /// any exception in the try block, rolls back the whole batch, including the first sheet.
        /// </summary>
        private void CreateAllSheets(Document doc, SheetConfigurationWorkShopManager defaultConfig, ElementId titleblockId)
        {
            List<string> createdSheetNames = new List<string>();
            //place views on sheets
            using (Transaction t = new Transaction(doc, Ac.Mui.Localization.GetString("MappingViewsOnSheet")))
            {
                t.Start();

                try
                {
                    ViewSheet sheet = null;
                    // The first sheet gets no suffix. Later sheets get "-1", "-2" and so on from
                    // sheetId.
                    sheet = CreateSheet(doc, defaultConfig, titleblockId);
                    createdSheetNames.Add(sheet.SheetNumber + " - " + sheet.Name);

                    // This runs after the first sheet exists, so if no viewport type resolves, the
                    // rollback on the next lines also removes that sheet.
                    Element vp = GetViewport(doc, defaultConfig);
                    if (vp == null)
                    {
                        t.RollBack();
                        return;
                    }

                    XYZ upperLeft;
                    XYZ upperRight;
                    XYZ lowerRight;
                    XYZ lowerLeft;

                    // The margin corners are measured once on the first sheet and reused for every
                    // later sheet, since all of them share the same title block type.
                    GetTitleblockCoordinates(doc, defaultConfig, sheet,
                        out upperLeft, out upperRight, out lowerRight, out lowerLeft);

                    //viewportPlaceDirection
                    XYZ viewInSheetTempPst = XYZ.Zero;
                    XYZ placeDirectionX = XYZ.Zero;
                    XYZ placeDirectionY = XYZ.Zero;
                    XYZ sheetViewsSpawnerCornerPst = XYZ.Zero;
                    // Returns the corner where placing starts and sets the unit step directions.
                    // For example, direction Right and Down starts at (lowerRight.X, upperLeft.Y)
                    // and steps by (-1, -1).
                    sheetViewsSpawnerCornerPst = SetPlacementStartPstInSheetAndDirection(defaultConfig,
                        out placeDirectionX, out placeDirectionY,
                        upperLeft, lowerRight, lowerLeft, sheetViewsSpawnerCornerPst);
                    viewInSheetTempPst = sheetViewsSpawnerCornerPst;


                    // Runs before the loop, which reads each config's ViewInProject.
                    defaultConfig.SelectedViews.AttachDocViewsToConfig(doc, true, true);


                    //save 1st point in row
                    XYZ viewInSheetStartPstForCurrentRow = sheetViewsSpawnerCornerPst;

                    // hasViewIn1stRow is 0 or 1. It is used as a multiplier on the horizontal gap
                    // and is reset to 0 whenever a new row or sheet starts.
                    int hasViewIn1stRow = 0;
                    double maxHeightInRow = 0;
                    int sheetId = 0;
                    int numbOfViewsInSheet = 0;
                    // The loop index can be stepped back inside CheckIfNewSheetHasToBeCreated, so
                    // that a view which overflowed is placed again on the next sheet.
                    for (int i = 0; i < defaultConfig.SelectedViews.SheetViewConfigs.Count; i++)
                    {
                        SheetViewConfig view = defaultConfig.SelectedViews.SheetViewConfigs[i];

                        //if not available (Family Type by Database type) or is not checked or filter criria hit
                        if (!view.IsAvailable || !view.IsChecked || !defaultConfig.SelectedViews.ViewFamilyTypePassesFilter(view))
                            continue;

                        //check if max number of views per sheet hit
                        //100 is the number of views per sheet policy
                        if (numbOfViewsInSheet == 100)
                        {
                            // The 100-view cap only resets the layout state to the start corner
                            // and opens a sheet with the next suffix. The current view then goes
                            // on that new sheet.
                            numbOfViewsInSheet = 0;
                            maxHeightInRow = 0;
                            hasViewIn1stRow = 0;
                            viewInSheetTempPst = sheetViewsSpawnerCornerPst;
                            viewInSheetStartPstForCurrentRow = sheetViewsSpawnerCornerPst;
                            sheet = CreateSheet(doc, defaultConfig, titleblockId, ++sheetId);
                            createdSheetNames.Add(sheet.SheetNumber + " - " + sheet.Name);
                        }

                        XYZ viewInSheetStartPst2 = viewInSheetTempPst;
                        // The view is first dropped at the running point only so that it can be
                        // measured. Its final position is set later by SetViewportPopsitionInSheet
                        // or CheckIfNewSheetHasToBeCreated.
                        Element viewElement = MoveViewOnSheetAndChangeType(view.ViewInProject, sheet, vp, doc, viewInSheetStartPst2);
                     

                        Viewport viewport = viewElement as Viewport;
                        ScheduleSheetInstance schedule = viewElement as ScheduleSheetInstance;

                        // A null element means the view could not be placed, for example because
                        // Viewport.CanAddViewToSheet refused it. Such a view is skipped and does
                        // not count toward the sheet.
                        if (viewElement != null)
                        {
                            UV viewportUV = new UV();

                            if (viewport != null)
                            {
                                // Viewport size comes from its box outline. Schedule size comes
                                // from its bounding box in the sheet. Either way, U is the width
                                // and V is the height in sheet units.
                                Outline outline = viewport.GetBoxOutline();

                                viewportUV = new UV(outline.MaximumPoint.X - outline.MinimumPoint.X, outline.MaximumPoint.Y - outline.MinimumPoint.Y);
                            }
                            else if (schedule != null)
                            {
                                BoundingBoxXYZ bb = schedule.get_BoundingBox(sheet);
                                viewportUV = new UV(bb.Max.X - bb.Min.X, bb.Max.Y - bb.Min.Y);
                            }


                            //check if view is not going out of the sheet boundries
                            XYZ viewPointPstLastInRow = viewInSheetTempPst + 
                                new XYZ(viewportUV.U * placeDirectionX.X, 0, 0);

                            // The probe point is the far edge of this view; the gap before it is
                            // already in the running point. If that edge leaves the margins, a new
                            // row starts before placing. For example, with X at 2.0, width 0.5 and
                            // direction -1, the probe is at X 1.5.
                            PreparationForNewRowInSheet(defaultConfig, upperLeft, upperRight, placeDirectionY,
                                ref viewInSheetTempPst, ref viewInSheetStartPstForCurrentRow,
                                ref hasViewIn1stRow, ref maxHeightInRow, viewPointPstLastInRow);


                            // A true result means a new sheet was opened. The view was then either
                            // left on the previous sheet (when it was that sheet's first view) or
                            // deleted for a retry, so no row bookkeeping is done here.
                            if (!CheckIfNewSheetHasToBeCreated(doc, defaultConfig, titleblockId, createdSheetNames,
                                ref sheet, upperLeft, lowerLeft, placeDirectionX, placeDirectionY,
                                ref viewInSheetTempPst, ref viewInSheetStartPstForCurrentRow, sheetViewsSpawnerCornerPst,
                                ref hasViewIn1stRow, ref maxHeightInRow, ref sheetId, ref numbOfViewsInSheet, ref i,
                                viewport, schedule, viewportUV))
                            {
                                // The tallest view in a row sets how far the next row moves
                                // vertically.
                                if (viewportUV.V > maxHeightInRow)
                                {
                                    maxHeightInRow = viewportUV.V;
                                }

                                SetViewportPopsitionInSheet(placeDirectionX, placeDirectionY, viewInSheetTempPst, viewport, schedule, viewportUV);

                                hasViewIn1stRow = 1; //placed first 

                                numbOfViewsInSheet++;

                                //next point for new view
                                viewInSheetTempPst += new XYZ((viewportUV.U + defaultConfig.LayoutRules.DistanceHorizontal * hasViewIn1stRow) * placeDirectionX.X, 0, 0);
                            }
                        }
                    }

                    //in case that views do not match criteria and new sheet has been created, but left blank
                    //so the blank one needs to be remove
                    if (numbOfViewsInSheet == 0)
                    {
                        //remove sheet from list
                        createdSheetNames.Remove(sheet.SheetNumber + " - " + sheet.Name);

                        //remove empty sheet
                        doc.Delete(sheet.Id);
                    }

                    // If the last sheet got no views, it was deleted just above, before the
                    // commit.
                    t.Commit();
                }
                catch
                {
                    t.RollBack();
                }
            }
        }

        /// <summary>
        /// For a viewport, the box center is the corner point plus half the size in each step
        /// direction. For example, point (2.9, 1.9), size 0.5 x 0.4 and directions (-1, -1) give
        /// center (2.65, 1.7). A schedule is instead shifted from its current Point by its full
        /// width when placing leftwards and by its full height when placing upwards.
        /// </summary>
        private static void SetViewportPopsitionInSheet(XYZ placeDirectionX, XYZ placeDirectionY, XYZ viewInSheetTempPst, Viewport viewport, ScheduleSheetInstance schedule, UV viewportUV)
        {
            XYZ newVpPs = viewInSheetTempPst + new XYZ(viewportUV.U / 2 * placeDirectionX.X, viewportUV.V / 2 * placeDirectionY.Y, 0);
            if (viewport != null)
            {
                viewport.SetBoxCenter(newVpPs);
            }
            else
            {
                if (placeDirectionX.X == -1)
                {
                    schedule.Point = new XYZ(schedule.Point.X - viewportUV.U, schedule.Point.Y, schedule.Point.Z);
                }

                if (placeDirectionY.Y == 1)
                {
                    schedule.Point = new XYZ(schedule.Point.X, schedule.Point.Y + viewportUV.V, schedule.Point.Z);
                }
            }
        }

        /// <summary>
        /// Starts a new row when the probe X falls outside the side margins. The row start moves
        /// vertically by the row height plus the vertical gap, and the running point returns to it.
        /// For example, row start Y 1.9, height 0.4, gap 0.1 and direction -1 give a new row Y of
        /// 1.4.
        /// </summary>
        private static void PreparationForNewRowInSheet(SheetConfigurationWorkShopManager defaultConfig,
            XYZ upperLeft, XYZ upperRight, 
            XYZ placeDirectionY,
            ref XYZ viewInSheetTempPst,
            ref XYZ viewInSheetStartPstForCurrentRow,
            ref int hasViewIn1stRow,
            ref double maxHeightInRow,
            XYZ viewInSheetStartPst2)
        {
            if ((viewInSheetStartPst2.X < upperLeft.X || viewInSheetStartPst2.X > upperRight.X))
            {
                viewInSheetStartPstForCurrentRow = viewInSheetStartPstForCurrentRow + new XYZ(0, 
                    placeDirectionY.Y * (maxHeightInRow + defaultConfig.LayoutRules.DistanceVertical), 0);                                                                          

                viewInSheetTempPst = viewInSheetStartPstForCurrentRow;
                maxHeightInRow = 0;
                hasViewIn1stRow = 0;
            }
        }

        /// <summary>
        /// Checks whether the view's far Y edge leaves the band between the bottom and top margins.
        /// If it does, a new sheet is always created and true is returned. Otherwise nothing
        /// changes and false is returned.
        /// </summary>
        private bool CheckIfNewSheetHasToBeCreated(Document doc, SheetConfigurationWorkShopManager defaultConfig, ElementId titleblockid,
            List<string> createdSheetNames,
            ref ViewSheet sheet, 
            XYZ upperLeft, XYZ lowerLeft, 
            XYZ placeDirectionX, XYZ placeDirectionY, 
            ref XYZ viewInSheetTempPst, ref XYZ viewInSheetStartPstForCurrentRow, XYZ sheetViewsSpawnerCornerPst,
            ref int hasViewIn1stRow, ref double maxHeightInRow,
            ref int sheetId, ref int numbOfViewsInSheet, 
            ref int i,
            Viewport viewport, ScheduleSheetInstance schedule, UV viewportUV)
        {
            // Example: running Y 0.5, height 0.6 and direction -1 put the far edge at -0.1. That
            // is below a lowerLeft.Y of 0.1, so the view does not fit.
            if (viewInSheetTempPst.Y + viewportUV.V * placeDirectionY.Y < lowerLeft.Y || viewInSheetTempPst.Y + viewportUV.V * placeDirectionY.Y > upperLeft.Y)
            {
                //if it was not a perfect fit then move or remove the view
                //this is new sheet and view does not fit, will be set in beginning of new sheet
                if (numbOfViewsInSheet == 0) //something wrong happened with the first view in the sheet
                                             //it is considering the sheet size
                {
                    //lets move the view back in order and continue placing in the sheet
                    XYZ newVpPs = viewInSheetTempPst + new XYZ(viewportUV.U / 2 * placeDirectionX.X, viewportUV.V / 2 * placeDirectionY.Y, 0);
                    // When the view is the sheet's first, it would not fit on an empty sheet
                    // either. It is positioned and left on this sheet, and the next view starts on
                    // a fresh one.
                    if (viewport != null)
                    {
                        viewport.SetBoxCenter(newVpPs);
                    }
                    else
                    {
                        if (placeDirectionX.X == -1) schedule.Point = new XYZ(schedule.Point.X - viewportUV.U, schedule.Point.Y, schedule.Point.Z);
                        if (placeDirectionY.Y == 1) schedule.Point = new XYZ(schedule.Point.X, schedule.Point.Y + viewportUV.V, schedule.Point.Z);
                    }
                    
                }
                else //the view is from different next type or doesn't fit in the sheet
                {
                    //remove current solution and repeat again (for the same view) in new sheet 
                    i--;
                    //remove the view
                    if (viewport != null)
                    {
                        // Otherwise the view is removed, and the decremented index makes the
                        // loop's i++ land on the same view again, now on the new sheet.
                        sheet.DeleteViewport(viewport);
                    }
                    else
                    {
                        doc.Delete(schedule.Id);
                    }
                   
                }

                // Every layout value is reset to the start corner, so the new sheet begins like
                // the first one.
                numbOfViewsInSheet = 0;
                maxHeightInRow = 0;
                hasViewIn1stRow = 0;
                hasViewIn1stRow = 0;
                viewInSheetTempPst = sheetViewsSpawnerCornerPst;
                viewInSheetStartPstForCurrentRow = sheetViewsSpawnerCornerPst;

                //renew sheet
                sheet = CreateSheet(doc, defaultConfig, titleblockid, ++sheetId);
                createdSheetNames.Add(sheet.SheetNumber + " - " + sheet.Name);

                return true;
            }

            return false;
        }

        /// <summary>
        /// The horizontal choice Left means views are placed left to right, starting at the left
        /// margin. Otherwise they go right to left from the right margin. Up starts at the bottom
        /// margin and steps +Y, and otherwise placing starts at the top margin and steps -Y. The
        /// incoming point only supplies the Y or X value that the first branch leaves unchanged.
        /// </summary>
        private static XYZ SetPlacementStartPstInSheetAndDirection(SheetConfigurationWorkShopManager defaultConfig,
            out XYZ placeDirectionX, out XYZ placeDirectionY,
            XYZ upperLeft, XYZ lowerRight, XYZ lowerLeft, XYZ viewInSheetTempPst)
        {
            if (defaultConfig.LayoutRules.LayoutDirectionHorizontalHolder.SelectedValue.ValueEnum == SmartViewSheetViewEnums.SheetViewLayoutRuleDirectionHorizontal.Left)
            {
                placeDirectionX = XYZ.BasisX;
                viewInSheetTempPst = new XYZ(lowerLeft.X, viewInSheetTempPst.Y, 0);
            }
            else
            {
                placeDirectionX = -XYZ.BasisX;
                viewInSheetTempPst = new XYZ(lowerRight.X, viewInSheetTempPst.Y, 0);
            }

            if (defaultConfig.LayoutRules.LayoutDirectionVerticalHolder.SelectedValue.ValueEnum == SmartViewSheetViewEnums.SheetViewLayoutRuleDirectionVertical.Up)
            {
                placeDirectionY = XYZ.BasisY;
                viewInSheetTempPst = new XYZ(viewInSheetTempPst.X, lowerLeft.Y, 0);
            }
            else
            {
                placeDirectionY = -XYZ.BasisY;
                viewInSheetTempPst = new XYZ(viewInSheetTempPst.X, upperLeft.Y, 0);
            }

            return viewInSheetTempPst;
        }

        /// <summary>
        /// Takes the first title block owned by the sheet, uses its bounding box in sheet
        /// coordinates, and moves each corner inward by the layout offsets. For example, with a box
        /// from (0, 0) to (3, 2) and every offset 0.1, upperLeft is (0.1, 1.9) and lowerRight is
        /// (2.9, 0.1).
        /// </summary>
        private static void GetTitleblockCoordinates(Document doc, SheetConfigurationWorkShopManager defaultConfig, ViewSheet sheet,
            out XYZ upperLeft, out XYZ upperRight, out XYZ lowerRight, out XYZ lowerLeft)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfCategory(BuiltInCategory.OST_TitleBlocks);
            collector.OwnedByView(sheet.Id);
            BoundingBoxXYZ bb = collector.FirstElement().get_BoundingBox(sheet);
            upperLeft = new XYZ(bb.Min.X, bb.Max.Y, bb.Min.Z);
            upperLeft += new XYZ(defaultConfig.LayoutRules.OffsetLeft,
                                        -defaultConfig.LayoutRules.OffsetTop, 0);

            upperRight = new XYZ(bb.Max.X, bb.Max.Y, bb.Min.Z);
            upperRight += new XYZ(-defaultConfig.LayoutRules.OffsetRight,
                -defaultConfig.LayoutRules.OffsetTop, 0);

            lowerRight = new XYZ(bb.Max.X, bb.Min.Y, bb.Min.Z);
            lowerRight += new XYZ(-defaultConfig.LayoutRules.OffsetRight,
                defaultConfig.LayoutRules.OffsetBottom, 0);

            lowerLeft = new XYZ(bb.Min.X, bb.Min.Y, bb.Min.Z);
            lowerLeft += new XYZ(defaultConfig.LayoutRules.OffsetLeft,
                defaultConfig.LayoutRules.OffsetBottom, 0);
        }

        /// <summary>
        /// The selected viewport type is looked up by its stored id string. "-1" stands in when
        /// nothing is selected, and the name search below handles a failed lookup.
        /// </summary>
        private static Element GetViewport(Document doc, SheetConfigurationWorkShopManager defaultConfig)
        {
            Element vp = doc.GetElement(defaultConfig.LayoutRules.ViewportType.SelectedGUID?.GUID ?? "-1");

            if (vp == null)
            {
                // If no viewport types are returned, types are searched by the element type
                // category names listed. The match is always made by the selected name, and the
                // result is null when nothing matches.
                var viewports = ViewUtils.GetViewPortTypes(doc);
                if (viewports.Count() == 0)
                {
                    viewports = ViewUtils.GetAllViewportsByElementTypeCategoryName(doc,
                        new[] { "Finestra", "Rzutnia", "Výřez", "Видовой экран" }).ToList();
                }
                vp = viewports.FirstOrDefault(x => x.Name == defaultConfig.LayoutRules.ViewportType.SelectedGUID?.Name);
            }
            return vp;
        }

        /// <summary>
        /// Resolution order: the stored id first, then a title block with the same name.
        /// InvalidElementId is returned when no title block is selected or neither lookup succeeds.
        /// </summary>
        private static ElementId SetTitleblock(Document doc, SheetConfigurationWorkShopManager defaultConfig)
        {
            ElementId titleblockId = ElementId.InvalidElementId;
            var titleblockGUID = defaultConfig.LayoutRules.Titleblock.SelectedGUID?.GUID ?? "-1";

            if (titleblockGUID != "-1")
            {
                Element titleblock = doc.GetElement(titleblockGUID);
                if (titleblock != null)
                {
                    titleblockId = titleblock.Id;
                }
                else //fall to backup plan catching title block by the name
                {
                    titleblock = LayoutRules.GetAllTitleblocks(doc).FirstOrDefault(x => x.Name == defaultConfig.LayoutRules.Titleblock.SelectedGUID.Name);
                    if (titleblock != null)
                    {
                        titleblockId = titleblock.Id;
                    }
                }
            }

            return titleblockId;

        }

        /// <summary>
        /// Changes the configuration itself when the first sheet number is already used, so
        /// CreateSheet and every suffixed number build on the replacement.
        /// </summary>
        private static void SetNonExistingSheetNumber(Document doc, SheetConfigurationWorkShopManager defaultConfig)
        {
            // Placeholder sheets are included, since a number used by a placeholder is taken too.
            IEnumerable<ViewSheet> sheets = new FilteredElementCollector(doc)
                .OfClass(typeof(ViewSheet))
                .OfCategory(BuiltInCategory.OST_Sheets)
                .Cast<ViewSheet>();
            //in case that sheet already exists then take the next available sheetNumber
            if (sheets.Any(x => x.SheetNumber == defaultConfig.LayoutRules.FirstSheetNumber))
            {
                // The search looks at all existing sheets, starting from the taken number.
                string newSheetNumber = LayoutRules.FindNewNonExistingSheetNumber(sheets, defaultConfig.LayoutRules.FirstSheetNumber);
                defaultConfig.LayoutRules.FirstSheetNumber = newSheetNumber;
            }
        }

        /// <summary>
        /// The sheet number is FirstSheetNumber for index 0 and FirstSheetNumber plus "-N"
        /// otherwise. For example, "A100" gives "A100-2" for the third sheet. If assigning the
        /// number throws, the error is swallowed and the sheet keeps the number it was created
        /// with.
        /// </summary>
        private ViewSheet CreateSheet(Document doc, SheetConfigurationWorkShopManager defaultConfig, ElementId titleblockid, int sheetNumbAddIfNot1st = 0)
        {
            ViewSheet sheet = ViewSheet.Create(doc, titleblockid);
            sheet.Name = defaultConfig.LayoutRules.SheetName;

            try
            {
                //in case that easyview is more times clicked then there is an exception 
                sheet.SheetNumber = defaultConfig.LayoutRules.FirstSheetNumber + (sheetNumbAddIfNot1st == 0 ? "" : "-" + sheetNumbAddIfNot1st.ToString());
            }
            catch (System.Exception)
            {
            }

            return sheet;
        }

        /// <summary>
        /// Schedules are placed as schedule sheet instances and keep their own type. Other views
        /// get a viewport only when Revit allows it, and that viewport takes the chosen viewport
        /// type. The method returns null when the view is refused or anything throws, and the
        /// caller treats null as "skip this view".
        /// </summary>
        public Element MoveViewOnSheetAndChangeType(View view, ViewSheet revitSheet, Element vp, Document doc, XYZ viewPstInSheet)
        {
            try
            {
                if (view is ViewSchedule)
                {
                    // The point passed here is only the measuring position. The caller moves the
                    // schedule afterwards.
                    return ScheduleSheetInstance.Create(doc, revitSheet.Id, view.Id, viewPstInSheet);
                }
                else
                {
                    if (Viewport.CanAddViewToSheet(doc, revitSheet.Id, view.Id))
                    {
                        Viewport vpit = Viewport.Create(doc, revitSheet.Id, view.Id, viewPstInSheet);
                        vpit.ChangeTypeId(vp.Id);
                        
                        return vpit;
                    }
                }
            }
            catch
            {
                return null;
            }

            return null;
        }
    }
}
