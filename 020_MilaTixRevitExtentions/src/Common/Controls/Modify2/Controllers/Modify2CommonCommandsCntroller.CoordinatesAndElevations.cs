/*
 * Builds and handles the grid context-menu commands that write computed values into element
 * parameters: coordinates by start, middle or end point for shared or project values, top and
 * bottom elevations, framing location marks and host-element marks. It also handles a wall explode
 * command. Each click handler hands its work to TaskExecutor. Most tasks then follow one pattern:
 * CopyHostElementMarkGetDataFromDataGridREFACTORED picks the category, target parameter and
 * elements from the grid, a modeless transaction starts, a set of zero or one element is widened,
 * values are written, and the browser is told to show the parameter. The Set...Menu methods
 * null-check every field, so they can run before the Initalize methods have built the items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;

using MilaTix.Common.Excecutors.AppDomainBasedStatic;
using MilaTix.ElementUtils;
using MilaTix.ElementExtentions;
using static MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.CopyHostElementMarkCommand;

using MilaTix.Utilities.Extensions;
using Autodesk.Revit.DB.Structure;
using MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses;
using MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using MilaTix.Revit.Extentions.Utilities;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    public partial class Modify2CommonCommandsCntroller : ElementInfoControlerModify2, Common.Interfaces.IModifyElementsController2
    {

        #region CalculateCoordinates

        /// <summary>
        /// Creates the six coordinate sub-items, each with a localized caption and its own click
        /// handler. It groups them under one parent item and inserts that parent into the grid
        /// context menu at position index. Each Name string is also the localization key for the
        /// item's caption. Calling this again inserts another parent item and repoints the fields
        /// to the new items.
        /// </summary>
        public void InitalizeCalculateCoordinatesMenuItem(int index)
        {
            menuItemCalculateCoordinatesSharedByStartPoint = new ToolStripMenuItem();
            menuItemCalculateCoordinatesSharedByStartPoint.Name = "menuItemSharedByStartPoint";
            menuItemCalculateCoordinatesSharedByStartPoint.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateCoordinatesSharedByStartPoint.Text = Ac.Mui.Localization.GetString("menuItemSharedByStartPoint");
            menuItemCalculateCoordinatesSharedByStartPoint.Click += new System.EventHandler(menuItemCalculateCoordinatesSharedByStartPoint_Click);
            
            menuItemCalculateCoordinatesSharedByMiddlePoint = new ToolStripMenuItem();
            menuItemCalculateCoordinatesSharedByMiddlePoint.Name = "menuItemSharedByMiddlePoint";
            menuItemCalculateCoordinatesSharedByMiddlePoint.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateCoordinatesSharedByMiddlePoint.Text = Ac.Mui.Localization.GetString("menuItemSharedByMiddlePoint");
            menuItemCalculateCoordinatesSharedByMiddlePoint.Click += new System.EventHandler(menuItemCalculateCoordinatesSharedByMiddlePoint_Click);

            menuItemCalculateCoordinatesSharedByEndPoint = new ToolStripMenuItem();
            menuItemCalculateCoordinatesSharedByEndPoint.Name = "menuItemSharedByEndPoint";
            menuItemCalculateCoordinatesSharedByEndPoint.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateCoordinatesSharedByEndPoint.Text = Ac.Mui.Localization.GetString("menuItemSharedByEndPoint");
            menuItemCalculateCoordinatesSharedByEndPoint.Click += new System.EventHandler(menuItemCalculateCoordinatesSharedByEndPoint_Click);

            menuItemCalculateCoordinatesProjectByStartPoint = new ToolStripMenuItem();
            menuItemCalculateCoordinatesProjectByStartPoint.Name = "menuItemProjectByStartPoint";
            menuItemCalculateCoordinatesProjectByStartPoint.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateCoordinatesProjectByStartPoint.Text = Ac.Mui.Localization.GetString("menuItemProjectByStartPoint");
            menuItemCalculateCoordinatesProjectByStartPoint.Click += new System.EventHandler(menuItemCalculateCoordinatesProjectByStartPoint_Click);

            menuItemCalculateCoordinatesProjectByMiddlePoint = new ToolStripMenuItem();
            menuItemCalculateCoordinatesProjectByMiddlePoint.Name = "menuItemProjectByMiddlePoint";
            menuItemCalculateCoordinatesProjectByMiddlePoint.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateCoordinatesProjectByMiddlePoint.Text = Ac.Mui.Localization.GetString("menuItemProjectByMiddlePoint");
            menuItemCalculateCoordinatesProjectByMiddlePoint.Click += new System.EventHandler(menuItemCalculateCoordinatesProjectByMiddlePoint_Click);

            menuItemCalculateCoordinatesProjectByEndPoint = new ToolStripMenuItem();
            menuItemCalculateCoordinatesProjectByEndPoint.Name = "menuItemProjectByEndPoint";
            menuItemCalculateCoordinatesProjectByEndPoint.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateCoordinatesProjectByEndPoint.Text = Ac.Mui.Localization.GetString("menuItemProjectByEndPoint");
            menuItemCalculateCoordinatesProjectByEndPoint.Click += new System.EventHandler(menuItemCalculateCoordinatesProjectByEndPoint_Click);

            // The parent has no click handler of its own; it only opens the dropdown, and the
            // order given to AddRange is the order the user sees.
            menuItemCalculateCoordinates = new ToolStripMenuItem();
            menuItemCalculateCoordinates.DropDownItems.AddRange(new ToolStripItem[] {
                menuItemCalculateCoordinatesSharedByStartPoint,
                menuItemCalculateCoordinatesSharedByMiddlePoint,
                menuItemCalculateCoordinatesSharedByEndPoint,
                menuItemCalculateCoordinatesProjectByStartPoint,
                menuItemCalculateCoordinatesProjectByMiddlePoint,
                menuItemCalculateCoordinatesProjectByEndPoint
                });
            menuItemCalculateCoordinates.Name = "menuItemCalculateCoordinates";
            menuItemCalculateCoordinates.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateCoordinates.Text = Ac.Mui.Localization.GetString("menuItemCalculateCoordinates");

            // ToolStripItemCollection.Insert pushes the item at index and those after it down by
            // one; index must be between 0 and the current item count or Insert throws.
            GridContextMenu.Items.Insert(index, menuItemCalculateCoordinates);



        }

        #endregion
        #region CalculateElevations

        /// <summary>
        /// Builds the six elevation items the same way as the coordinate menu. Each item's handler
        /// ends in RecalculateElevations with its own code.
        /// </summary>
        public void InitalizeCalculateElevationsMenuItem(int index)
        {
            menuItemCalculateElevationsProjectTop = new ToolStripMenuItem();
            menuItemCalculateElevationsProjectTop.Name = "menuItemCalculateElevationsProjectTop";
            menuItemCalculateElevationsProjectTop.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateElevationsProjectTop.Text = Ac.Mui.Localization.GetString("menuItemCalculateElevationsProjectTop");
            menuItemCalculateElevationsProjectTop.Click += new System.EventHandler(menuItemCalculateElevationsProjectTop_Click);

            menuItemCalculateElevationsProjectBottom = new ToolStripMenuItem();
            menuItemCalculateElevationsProjectBottom.Name = "menuItemCalculateElevationsProjectBottom";
            menuItemCalculateElevationsProjectBottom.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateElevationsProjectBottom.Text = Ac.Mui.Localization.GetString("menuItemCalculateElevationsProjectBottom");
            menuItemCalculateElevationsProjectBottom.Click += new System.EventHandler(menuItemCalculateElevationsProjectBottom_Click);

            menuItemCalculateElevationsSharedTop = new ToolStripMenuItem();
            menuItemCalculateElevationsSharedTop.Name = "menuItemCalculateElevationsSharedTop";
            menuItemCalculateElevationsSharedTop.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateElevationsSharedTop.Text = Ac.Mui.Localization.GetString("menuItemCalculateElevationsSharedTop");
            menuItemCalculateElevationsSharedTop.Click += new System.EventHandler(menuItemCalculateElevationsSharedTop_Click);

            menuItemCalculateElevationsSharedBottom = new ToolStripMenuItem();
            menuItemCalculateElevationsSharedBottom.Name = "menuItemCalculateElevationsSharedBottom";
            menuItemCalculateElevationsSharedBottom.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateElevationsSharedBottom.Text = Ac.Mui.Localization.GetString("menuItemCalculateElevationsSharedBottom");
            menuItemCalculateElevationsSharedBottom.Click += new System.EventHandler(menuItemCalculateElevationsSharedBottom_Click);

            menuItemCalculateElevationsLevelTop = new ToolStripMenuItem();
            menuItemCalculateElevationsLevelTop.Name = "menuItemCalculateElevationsLevelTop";
            menuItemCalculateElevationsLevelTop.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateElevationsLevelTop.Text = Ac.Mui.Localization.GetString("menuItemCalculateElevationsLevelTop");
            menuItemCalculateElevationsLevelTop.Click += new System.EventHandler(menuItemCalculateElevationsLevelTop_Click);

            menuItemCalculateElevationsLevelBottom = new ToolStripMenuItem();
            menuItemCalculateElevationsLevelBottom.Name = "menuItemCalculateElevationsLevelBottom";
            menuItemCalculateElevationsLevelBottom.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateElevationsLevelBottom.Text = Ac.Mui.Localization.GetString("menuItemCalculateElevationsLevelBottom");
            menuItemCalculateElevationsLevelBottom.Click += new System.EventHandler(menuItemCalculateElevationsLevelBottom_Click);

            menuItemCalculateElevations = new ToolStripMenuItem();
            // The dropdown lists shared, then project, then level items, which is not the order in
            // which they are built above.
            menuItemCalculateElevations.DropDownItems.AddRange(new ToolStripItem[] {
                menuItemCalculateElevationsSharedTop,
                menuItemCalculateElevationsSharedBottom,
                menuItemCalculateElevationsProjectTop,
                menuItemCalculateElevationsProjectBottom,
                menuItemCalculateElevationsLevelTop,
                menuItemCalculateElevationsLevelBottom
                });
            menuItemCalculateElevations.Name = "menuItemCalculateElevations";
            menuItemCalculateElevations.Size = new System.Drawing.Size(203, 22);
            menuItemCalculateElevations.Text = Ac.Mui.Localization.GetString("menuItemCalculateElevations");

            GridContextMenu.Items.Insert(index, menuItemCalculateElevations);
        }

        #endregion
        #region ExplodeWall
        /// <summary>
        /// Hands the explode work to TaskExecutor instead of running it inside the click event.
        /// </summary>
        private void menuItemExplodeWall_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemExplodeWall_ClickTask(sender, e); }, "");
        }

        /// <summary>
        /// Explodes the walls selected in the browser. It then rebuilds the browser list from the
        /// wall instances found in the model once the explode has run.
        /// </summary>
        private void menuItemExplodeWall_ClickTask(object sender, EventArgs e)
        {
            ExplodeWall.CommandRunner explodeWallCommand = new ExplodeWall.CommandRunner(_uiApp);
            // The selected browser rows are passed to the explode command without any filtering
            // here.
            List<Element> elementsForMark = _elementBrowser.GetSelectedElements();

            explodeWallCommand.Explode(elementsForMark);


            // refresh information about elements

            List<ElementInfoCS> listNew = new List<ElementInfoCS>() { };

            // Walks every document that GetAllDocuments returns for the active document, so walls
            // from each of them go into the new list.
            foreach (var doc in MilaTix.ElementUtils.DocumentUtils.GetAllDocuments(_uiApp.ActiveUIDocument.Document))
            {
                // Collects wall instances only; WhereElementIsNotElementType leaves out wall
                // types.
                List<Element> wallListNew = new FilteredElementCollector(doc).
                    OfCategory(BuiltInCategory.OST_Walls)
                    .WhereElementIsNotElementType()
                    .ToElements()
                    .ToList();

                foreach (var element in wallListNew)
                {
                    var elementInfo_new = new MilaTix.ElementExtentions.ElementInfoCS(element,true);

                    // A row whose document PathName differs from the active document's PathName is
                    // marked ReadOnly.
                    if (_uiApp.ActiveUIDocument.Document.PathName != doc.PathName)
                    {
                        elementInfo_new.ReadOnly = true;
                    }

                    listNew.Add(elementInfo_new);
                }
            }

            // listNew holds only wall rows, drawn from all documents, and it is handed over as the
            // complete element list.
            _elementBrowser.SetAllElememts(listNew);
            // The list mixes documents: each row is read from the element its own ElementInfoCS
            // carries.
            _elementBrowser.RefreshDataHEAVY(true, false);
        }
        #endregion

        #region CopyHostElementMark

        /// <summary>
        /// Hands the host-mark task to TaskExecutor.
        /// </summary>
        private void menuItemCopyHostElementMark_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemCopyHostElementMark_ClickTask(sender, e); }, "");
        }

        /// <summary>
        /// Copies host element marks into a text parameter of the chosen elements. The grid helper
        /// is asked for a String-stored target. If the helper returns false, nothing else happens
        /// and no transaction is started.
        /// </summary>
        private void menuItemCopyHostElementMark_ClickTask(object sender, EventArgs e)
        {
            string parameter = null;
            List<Element> elementsForMark = null;
            DataGridView dataGrid = this._elementBrowser.bidBrowser.DataGridView;
            bool setParameterManually = false;
            Category category = null;

            if (CopyHostElementMarkGetDataFromDataGridREFACTORED(out setParameterManually, ref category, ref parameter,
                ref elementsForMark, ref dataGrid, _uiApp.ActiveUIDocument.Document, StorageType.String))
            {
                try
                {
                    // The transaction starts inside try. Because of this, every exit below reaches
                    // CommitModelessTransaction in finally: the blank-parameter return, the normal
                    // return and a caught exception.
                    StartTransactionForModeless(Ac.Mui.Localization.GetString("menuItemCopyHostElementMark"));

                    if (setParameterManually)
                    {
                        // When the helper reports manual choice, the parameter is picked from text
                        // parameters of the category; a blank result stops the command on the next
                        // line.
                        parameter = InstaceTextParametersGetter.GetParameter(_uiApp.ActiveUIDocument.Document, category, "", SpecTypeId.String.Text);
                    }

                    if (String.IsNullOrWhiteSpace(parameter)) { return; }

                    // Element rules, applied in this order: if the grid gave no elements, the
                    // browser's selection in the category is used; if exactly one element remains,
                    // from the grid or from that selection, it is widened to every element the
                    // browser holds for the category. Example: an empty grid result and one
                    // selected element give all elements of that category.
                    if (elementsForMark.Count == 0)
                    {
                        // Relies on the helper having set category; a null category throws here
                        // and ends in the catch.
                        elementsForMark = _elementBrowser.GetSelectedElementsCategory(category.Id.IntOrLong());
                    }

                    if (elementsForMark.Count == 1)
                    {
                        elementsForMark= _elementBrowser.GetAllElementsAsElementsForCategory(category.Id.IntOrLong());
                    }

                    // The browser is updated only when CopyHostElementMark returns true. The
                    // transaction is committed either way.
                    if (CopyHostElementMark(parameter, elementsForMark))
                    {
                        _elementBrowser.AddToAllParametersIfNeeded(parameter, elementsForMark);
                        // Registers the parameter with the browser, selects it and refreshes it so
                        // the written values appear.
                        _elementBrowser.AddToSelectedParameters(parameter);
                        _elementBrowser.RefreshDataLIGHT(parameter);
                    }

                    return;
                }
                catch (Exception ex)
                {
                    // Any failure is shown in a message box and goes no further. The finally block
                    // still commits.
                    MessageBox.Show(ex.Message, Ac.Mui.Localization.GetString("menuItemCopyHostElementMark"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    CommitModelessTransaction(false);
                }
            }
        }
        #endregion

        /// <summary>
        /// Writes elevations into a length parameter of the chosen elements. code picks the variant
        /// and is passed unchanged to CalculateElevations.CalculateElevationss; the handlers below
        /// pass PT, PB, LT, LB, T and B. Unlike the text commands, it asks the helper for a
        /// SpecTypeId.Length target and adds a true argument. It is virtual, so a derived
        /// controller can replace it.
        /// </summary>
        public virtual void RecalculateElevations(string code)
        {
            string parameter = null;
            List<Element> filteredElements = null;
            DataGridView dataGrid = this._elementBrowser.bidBrowser.DataGridView;
            bool setParameterManually = false;
            Category category = null;
           

            if (CopyHostElementMarkGetDataFromDataGridREFACTORED(out setParameterManually, ref category, ref parameter,
                ref filteredElements, ref dataGrid, _uiApp.ActiveUIDocument.Document, SpecTypeId.Length,true))
            {
                try
                {
                    // Started inside try so that the blank-parameter return, the normal return and
                    // any caught exception all reach the commit in finally.
                    StartTransactionForModeless(Ac.Mui.Localization.GetString("menuItemCalculateElevations"));

                    if (setParameterManually)
                    {
                        // The manual prompt offers length parameters only, matching the target
                        // type requested from the helper.
                        parameter = InstaceTextParametersGetter.GetParameter(_uiApp.ActiveUIDocument.Document, category, "", SpecTypeId.Length);
                    }

                    if (String.IsNullOrWhiteSpace(parameter)) { return; }

                    // Same widening as the other commands: no elements means the browser selection
                    // in the category, and exactly one element means all elements of the category.
                    if (filteredElements.Count == 0)
                    {
                        filteredElements = _elementBrowser.GetSelectedElementsCategory(category.Id.IntOrLong());
                    }

                    if (filteredElements.Count == 1)
                    {
                        filteredElements = _elementBrowser.GetAllElementsAsElementsForCategory(category.Id.IntOrLong());
                    }


                    // Runs over the element set left after the widening. The browser is then
                    // refreshed without checking a result.
                    CalculateElevations.CalculateElevationss(code,filteredElements, parameter, _uiApp, true);

                    _elementBrowser.AddToAllParametersIfNeeded(parameter, filteredElements);
                    _elementBrowser.AddToSelectedParameters(parameter);
                    _elementBrowser.RefreshDataLIGHT(parameter);

                    return;
                }
                catch (Exception ex)
                {
                    // Shows the error under the elevations caption; the finally block still
                    // commits.
                    MessageBox.Show(ex.Message, Ac.Mui.Localization.GetString("menuItemCalculateElevations"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    CommitModelessTransaction(false);
                }
            }
        }

        #region CalculateCoordinates

        /// <summary>
        /// Shows or hides the coordinate parent item and all six sub-items. Each field is
        /// null-checked, so the call does not throw before InitalizeCalculateCoordinatesMenuItem
        /// has run.
        /// </summary>
        private void SetRecalculateSharedCoordinatesMenu(bool visible)
        {
            if (menuItemCalculateCoordinates != null)
            {
                menuItemCalculateCoordinates.Visible = visible;
            }
            if (menuItemCalculateCoordinatesSharedByStartPoint != null)
            {
                menuItemCalculateCoordinatesSharedByStartPoint.Visible = visible;
            }
            if (menuItemCalculateCoordinatesSharedByMiddlePoint != null)
            {
                menuItemCalculateCoordinatesSharedByMiddlePoint.Visible = visible;
            }
            if (menuItemCalculateCoordinatesSharedByEndPoint != null)
            {
                menuItemCalculateCoordinatesSharedByEndPoint.Visible = visible;
            }
            if (menuItemCalculateCoordinatesProjectByStartPoint != null)
            {
                menuItemCalculateCoordinatesProjectByStartPoint.Visible = visible;
            }
            if (menuItemCalculateCoordinatesProjectByMiddlePoint != null)
            {
                menuItemCalculateCoordinatesProjectByMiddlePoint.Visible = visible;
            }
            if (menuItemCalculateCoordinatesProjectByEndPoint != null)
            {
                menuItemCalculateCoordinatesProjectByEndPoint.Visible = visible;
            }


        }
        #endregion
        #region CalculateElevations


        /// <summary>
        /// Shows or hides the elevation parent item and the shared and project items, null-checking
        /// each one. Only these five fields are toggled; the two level items keep whatever Visible
        /// value they already have.
        /// </summary>
        private void SetCalculateElevationsMenu(bool visible)
        {

            if (menuItemCalculateElevations != null)
            {
                menuItemCalculateElevations.Visible = visible;
            }
            if (menuItemCalculateElevationsProjectTop != null)
            {
                menuItemCalculateElevationsProjectTop.Visible = visible;
            }
            if (menuItemCalculateElevationsProjectBottom != null)
            {
                menuItemCalculateElevationsProjectBottom.Visible = visible;
            }
            if (menuItemCalculateElevationsSharedTop != null)
            {
                menuItemCalculateElevationsSharedTop.Visible = visible;
            }
            if (menuItemCalculateElevationsSharedBottom != null)
            {
                menuItemCalculateElevationsSharedBottom.Visible = visible;
            }


        }

        /// <summary>
        /// Each elevation handler passes its task to TaskExecutor. Each task calls
        /// RecalculateElevations with one code: ProjectTop PT, ProjectBottom PB, LevelTop LT,
        /// LevelBottom LB, SharedTop T, SharedBottom B.
        /// </summary>
        private void menuItemCalculateElevationsProjectTop_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemCalculateElevationsProjectTop_ClickTask(sender, e); }, "");
        }

        /// <summary>
        /// Project top elevation.
        /// </summary>
        private void menuItemCalculateElevationsProjectTop_ClickTask(object sender, EventArgs e)
        {
            RecalculateElevations("PT");
        }

        private void menuItemCalculateElevationsProjectBottom_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemCalculateElevationsProjectBottom_ClickTask(sender, e); }, "");
        }

        /// <summary>
        /// Project bottom elevation.
        /// </summary>
        private void menuItemCalculateElevationsProjectBottom_ClickTask(object sender, EventArgs e)
        {
            RecalculateElevations("PB");
        }

        private void menuItemCalculateElevationsLevelTop_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemCalculateElevationsLevelTop_ClickTask(sender, e); }, "");
        }

        /// <summary>
        /// Level top elevation.
        /// </summary>
        private void menuItemCalculateElevationsLevelTop_ClickTask(object sender, EventArgs e)
        {
            RecalculateElevations("LT");
        }

        private void menuItemCalculateElevationsLevelBottom_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemCalculateElevationsLevelBottom_ClickTask(sender, e); }, "");
        }

        /// <summary>
        /// Level bottom elevation.
        /// </summary>
        private void menuItemCalculateElevationsLevelBottom_ClickTask(object sender, EventArgs e)
        {
            RecalculateElevations("LB");
        }

        private void menuItemCalculateElevationsSharedTop_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemCalculateElevationsSharedTop_ClickTask(sender, e); }, "");
        }

        /// <summary>
        /// Shared top elevation.
        /// </summary>
        private void menuItemCalculateElevationsSharedTop_ClickTask(object sender, EventArgs e)
        {
            RecalculateElevations("T");
        }

        private void menuItemCalculateElevationsSharedBottom_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemCalculateElevationsSharedBottom_ClickTask(sender, e); }, "");
        }

        /// <summary>
        /// Shared bottom elevation.
        /// </summary>
        private void menuItemCalculateElevationsSharedBottom_ClickTask(object sender, EventArgs e)
        {
            RecalculateElevations("B");
        }

        #endregion
        #region CalculateCoordinates


        /// <summary>
        /// Coordinate handlers use the same two steps as the elevation handlers; each task passes
        /// one CurveCalculationtype value to CalculateCoordinates.
        /// </summary>
        private void menuItemCalculateCoordinatesSharedByStartPoint_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemCalculateCoordinatesSharedByStartPoint_ClickTask(sender, e); }, "");
        }

        /// <summary>
        /// Shared coordinates taken at the start point.
        /// </summary>
        private void menuItemCalculateCoordinatesSharedByStartPoint_ClickTask(object sender, EventArgs e)
        {
            CalculateCoordinates(CurveCalculationtype.SharedStartPoint);
        }

        private void menuItemCalculateCoordinatesSharedByMiddlePoint_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemCalculateCoordinatesSharedByMiddlePoint_ClickTask(sender, e); }, "");
        }

        private void menuItemCalculateCoordinatesSharedByMiddlePoint_ClickTask(object sender, EventArgs e)
        {
            CalculateCoordinates(CurveCalculationtype.SharedMiddlePoint);
        }


        private void menuItemCalculateCoordinatesSharedByEndPoint_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemCalculateCoordinatesSharedByEndPoint_ClickTask(sender, e); }, "");
        }

        /// <summary>
        /// Shared coordinates taken at the end point.
        /// </summary>
        private void menuItemCalculateCoordinatesSharedByEndPoint_ClickTask(object sender, EventArgs e)
        {
            CalculateCoordinates(CurveCalculationtype.SharedEndPoint);
        }

        private void menuItemCalculateCoordinatesProjectByStartPoint_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemCalculateCoordinatesProjectByStartPoint_ClickTask(sender, e); }, "");
        }

        /// <summary>
        /// Project coordinates taken at the start point.
        /// </summary>
        private void menuItemCalculateCoordinatesProjectByStartPoint_ClickTask(object sender, EventArgs e)
        {
            CalculateCoordinates(CurveCalculationtype.ProjectStartPoint);
        }

        private void menuItemCalculateCoordinatesProjectByMiddlePoint_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemCalculateCoordinatesProjectByMiddlePoint_ClickTask(sender, e); }, "");
        }

        private void menuItemCalculateCoordinatesProjectByMiddlePoint_ClickTask(object sender, EventArgs e)
        {
            CalculateCoordinates(CurveCalculationtype.ProjectMiddlePoint);
        }

        private void menuItemCalculateCoordinatesProjectByEndPoint_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemCalculateCoordinatesProjectByEndPoint_ClickTask(sender, e); }, "");
        }

        /// <summary>
        /// Project coordinates taken at the end point.
        /// </summary>
        private void menuItemCalculateCoordinatesProjectByEndPoint_ClickTask(object sender, EventArgs e)
        {
            CalculateCoordinates(CurveCalculationtype.ProjectEndPoint);
        }

        #endregion

        #region SetFramingLocationMark

        /// <summary>
        /// Framing mark handlers pass StartLocationMark, LocationMark or EndLocationMark to
        /// SetFramingLocationMarkClick through TaskExecutor.
        /// </summary>
        private void menuItemSetFramingLocationMarkStart_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemSetFramingLocationMarkStart_ClickTask(sender, e); }, "");
        }
        private void menuItemSetFramingLocationMarkStart_ClickTask(object sender, EventArgs e)
        {
            this.SetFramingLocationMarkClick(StructuralFramingGrids.LocationMarkType.StartLocationMark);
        }

        private void menuItemSetFramingLocationMark_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemSetFramingLocationMark_ClickTask(sender, e); }, "");
        }
        private void menuItemSetFramingLocationMark_ClickTask(object sender, EventArgs e)
        {
            this.SetFramingLocationMarkClick(StructuralFramingGrids.LocationMarkType.LocationMark);
        }

        private void menuItemSetFramingLocationMarkEnd_Click(object sender, EventArgs e)
        {
            TaskExecutor.ExecuteTaskModalOrModless(() => { menuItemSetFramingLocationMarkEnd_ClickTask(sender, e); }, "");
        }
        private void menuItemSetFramingLocationMarkEnd_ClickTask(object sender, EventArgs e)
        {
            this.SetFramingLocationMarkClick(StructuralFramingGrids.LocationMarkType.EndLocationMark);
        }

        /// <summary>
        /// Writes location marks of the given type into a text parameter of the chosen elements
        /// through StructuralFramingGrids.SetLocationMarks. Parameter choice, element widening and
        /// commit follow the same rules as the host mark command. Here, though, the browser is
        /// refreshed whenever SetLocationMarks returns without throwing.
        /// </summary>
        private void SetFramingLocationMarkClick(StructuralFramingGrids.LocationMarkType locationMarkType)
        {
            string parameter = null;
            List<Element> elementsForMark = null;
            DataGridView dataGrid = this._elementBrowser.bidBrowser.DataGridView;
            bool setParameterManually = false;
            Category category = null;

            if (CopyHostElementMarkGetDataFromDataGridREFACTORED(out setParameterManually, ref category, ref parameter,
                ref elementsForMark, ref dataGrid, _uiApp.ActiveUIDocument.Document, StorageType.String))
            {
                try
                {
                    StartTransactionForModeless(Ac.Mui.Localization.GetString("menuItemSetFramingLocationMark"));

                    if (setParameterManually)
                    {
                        parameter = InstaceTextParametersGetter.GetParameter(_uiApp.ActiveUIDocument.Document, category, "", SpecTypeId.String.Text);
                    }

                    if (String.IsNullOrWhiteSpace(parameter)) { return; }

                    // No elements from the grid means the browser selection in the category is
                    // used. Then, if exactly one element remains, it is widened to all elements of
                    // the category.
                    if (elementsForMark.Count == 0)
                    {
                        elementsForMark = _elementBrowser.GetSelectedElementsCategory(category.Id.IntOrLong());
                    }

                    if (elementsForMark.Count == 1)
                    {
                        elementsForMark = _elementBrowser.GetAllElementsAsElementsForCategory(category.Id.IntOrLong());
                    }

                    // A new StructuralFramingGrids is built on each run from _uiApp. The false
                    // argument is passed through to SetLocationMarks unchanged.
                    StructuralFramingGrids structuralFramingGrids = new StructuralFramingGrids(_uiApp);

                    structuralFramingGrids.SetLocationMarks(elementsForMark, parameter, locationMarkType, false);

                    _elementBrowser.AddToAllParametersIfNeeded(parameter, elementsForMark);
                    _elementBrowser.AddToSelectedParameters(parameter);
                    _elementBrowser.RefreshDataLIGHT(parameter);

                    return;
                }
                catch (Exception ex)
                {
                    // Errors are reported under the framing mark caption and go no further; the
                    // transaction is still committed in finally.
                    MessageBox.Show(ex.Message, Ac.Mui.Localization.GetString("menuItemSetFramingLocationMark"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    CommitModelessTransaction(false);
                }
            }
        }

        #endregion

        /// <summary>
        /// Writes a computed coordinate string into a text parameter of each chosen element.
        /// pointType picks start, middle or end point, for shared or project values, and is passed
        /// unchanged to CalculateCoordinatess for every element.
        /// </summary>
        private void CalculateCoordinates(MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.CurveCalculationtype pointType)
        {
            string parameter = null;
            List<Element> filteredElements = null;
            DataGridView dataGrid = this._elementBrowser.bidBrowser.DataGridView;
            bool setParameterManually = false;
            Category category = null;


            if (CopyHostElementMarkGetDataFromDataGridREFACTORED(out setParameterManually, ref category, ref parameter,
                ref filteredElements, ref dataGrid, _uiApp.ActiveUIDocument.Document, StorageType.String))
            {
                try
                {
                    // Started inside try, so every exit below, early or not, passes through
                    // CommitModelessTransaction in finally.
                    StartTransactionForModeless(Ac.Mui.Localization.GetString("menuItemCalculateCoordinates"));

                    if (setParameterManually)
                    {
                        parameter = InstaceTextParametersGetter.GetParameter(_uiApp.ActiveUIDocument.Document, category, "", SpecTypeId.String.Text);
                    }

                    if (String.IsNullOrWhiteSpace(parameter)) { return; }


                    // Widening rules: an empty set becomes the browser selection in the category,
                    // and a set of exactly one becomes every element of that category.
                    if (filteredElements.Count == 0)
                    {
                        filteredElements = _elementBrowser.GetSelectedElementsCategory(category.Id.IntOrLong());
                    }

                    if (filteredElements.Count == 1)
                    {
                        filteredElements = _elementBrowser.GetAllElementsAsElementsForCategory(category.Id.IntOrLong());
                    }


                    // Inside this method, the local named CalculateCoordinates refers to this
                    // calculator object, not to the method itself. One instance serves all the
                    // elements.
                    CalculateCoordinates CalculateCoordinates = new CalculateCoordinates(_uiApp,true);

                    // Elements are written one at a time. An exception on any element jumps to the
                    // catch, and the values already set stay in the transaction that finally
                    // commits.
                    foreach (var element in filteredElements)
                    {
                        // The parameter is looked up on each element by name, so elements of one
                        // category can differ in whether they have it.
                        Parameter parameter2 = ParameterUtilsAc.GetParameter(element, parameter);

                        // Silently skips elements that lack the parameter or whose parameter is
                        // not a text type, so a mixed set is written only where it can hold a
                        // string.
                        if (parameter2 == null || parameter2.Definition.GetDataType() != SpecTypeId.String.Text)
                        {
                            continue;
                        }


                        string coordinate = CalculateCoordinates.CalculateCoordinatess(element, pointType);

                        parameter2.Set(coordinate);
                    }

                    Dictionary<string, SharedParameters.Definition> listOfParameters = new Dictionary<string, SharedParameters.Definition>() { };


                    SharedParameters.CreateSharedParametersNew(_uiApp.ActiveUIDocument.Document, InstaceTextParametersGetter.tools4RevitSharedFile, "", listOfParameters, false, true);



                    // Registers, selects and refreshes the parameter in the browser, even when
                    // every element was skipped.
                    _elementBrowser.AddToAllParametersIfNeeded(parameter, filteredElements);
                    _elementBrowser.AddToSelectedParameters(parameter);
                    _elementBrowser.RefreshDataLIGHT(parameter);

                    return;
                }
                catch (Exception ex)
                {
                    // Shows the error under the coordinates caption instead of passing it on.
                    MessageBox.Show(ex.Message, Ac.Mui.Localization.GetString("menuItemCalculateCoordinates"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    CommitModelessTransaction(false);
                }
            }
        }


    }
}
