/*
 * Menu actions of the UcBidData control that read the elements selected in its data grid and
 * either show their data or write new parameter values: setting a material, showing room data,
 * calculating values with formulas, moving MEP spaces between zones, and recalculating elevations
 * and coordinates. Most click handlers only forward to a *_ClickTask method through
 * TaskExecutor.ExecuteTaskModalOrModless with ModelessDomainName. The editing methods switch
 * ExecuteUpdater off and open a transaction with StartTransaction. They call EndTransaction(false,
 * false) once something changed, and EndTransaction(true, false) on failure, when nothing changed,
 * or from a finally block. After a change they call RefreshDataLIGHT with the changed elements and
 * the affected parameter names, so only those grid cells are reloaded.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using System;
using Ac.Mui;
using MilaTix.Revit.Extentions.BIDGUI;
using MilaTix.Revit.Extentions.BIDGUI.UserControls;
using MilaTix.Revit.Extentions.BIDGUI.Utils;
using MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using MilaTix.Revit.Extentions.Common.Controls.RoomData.Forms;
using MilaTix.Revit.Extentions.Common.Controls.RoomData.HellperClasses;
using MilaTix.Revit.Extentions.Forms;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

#region Namespaces

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using System;
using Autodesk.Revit.DB.Lighting;
using MilaTix.CollectionExtensions;
using MilaTix.Common.Model;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.UI.Selection;
using MilaTix.ElementUtils;
using MilaTix.ElementUtils.ExtensionMethods;
using MilaTix.Utilities.Extensions;

#endregion

namespace MilaTix.Revit.Extentions.BIDGUI.UserControls
{
    public partial class UcBidData : UserControl
    {
        #region Change Parameter

        #region Change Material

        /// <summary>
        /// Lets the user pick a project material and writes its id into the named ElementId
        /// parameter of each element in elementsToChange. Elements whose parameter was set go into
        /// proceedElements. Returns the chosen material's name, or an empty string when the
        /// parameter is not a material reference, the project has no materials, or the user
        /// cancels.
        /// </summary>
        public string ChangeMaterial(string parameterName, List<MilaTix.ElementExtentions.StorageClasses.ElementAndParameterInfoList> elementsToChange, ref List<Element> proceedElements)
        {

            // Reset even on the early returns, so the caller never sees elements from an earlier
            // call.
            proceedElements = new List<Element>();

            string returnString = String.Empty;

            // One parameter taken from the list decides whether the action applies at all, before
            // any dialog is shown.
            var param = MilaTix.ElementExtentions.StorageClasses.ElementAndParameterInfoList.GetParameterFromList(elementsToChange, parameterName, StorageType.ElementId);

            if (param != null && param.StorageType == StorageType.ElementId && param.ParameterType == SpecTypeId.Reference.Material)
            {
                // Material elements of the current project document, kept only where
                // IsValidCategory(null) returns true.
                var materiasl = CollectorUtils.GetElementsOfCategory(this.DocumentHolder.CurrentProjectDocument, BuiltInCategory.OST_Materials).FindAll(material => material.IsValidCategory(null));

                // With nothing to offer, no picker is shown.
                if (materiasl.IsEmpty())
                    return returnString;

                // Each choice is keyed by the material id as a string and labelled with its name,
                // sorted by name; a null result means the picker was cancelled.
                var selectedMaterial = new MilaTix.CommonControls.UI.GetValueViews.SelectItemWithListViewShower<Element>(new MilaTix.Common.Model.SelectItemViewModel<Element>(materiasl.Select(x => x.ToDisplayModel(x.Id.IntOrLong().ToString(), x.Name)).OrderBy(x => x.Name).ToList()), Localization.GetString("globalCaptionChangedMaterial", "Change Material"), true).Show(100);

                if (selectedMaterial == null)
                    return returnString;

                foreach (var edits in elementsToChange)
                {

                    try
                    {
                        var p = edits.GetParameterFromList(parameterName, StorageType.ElementId);


                        if (p != null && param.P != null)
                        {
                            // An element counts as processed only if its parameter is writable,
                            // stores an ElementId, is a material reference, and Set returns true;
                            // otherwise it is left out of proceedElements.
                            if (!p.IsReadOnly &&
                           p.StorageType == StorageType.ElementId &&
                           p.ParameterType == SpecTypeId.Reference.Material &&
                               p.P.Set(selectedMaterial.Id))
                                proceedElements.Add(edits.Element);
                        }
                        // Set after the first element that gets through without an exception,
                        // whether or not its Set call succeeded, so the result is the material
                        // name once any element was handled.
                        if (string.IsNullOrWhiteSpace(returnString))
                            returnString = selectedMaterial.Name;
                    }
                    catch (Exception)
                    {
                        // An exception on one element skips only that element; the rest are still
                        // tried.
                        continue;

                    }
                }
            }
            return returnString;

        }
        #endregion
        #endregion

        #region Room Data

        /// <summary>
        /// Shows room data with walls measured by the LessWall method.
        /// </summary>
        public void menuItemShowRoomDataLessWall_Click(object sender, EventArgs e)
        {

            #region Const
            ShowRoomsData(WallCalculationMetod.LessWall);
            #endregion
        }

        /// <summary>
        /// Shows room data with walls measured by ceiling height.
        /// </summary>
        public void menuItemShowRoomsDataByCeilingHeight_Click(object sender, EventArgs e)
        {
            #region Const
            ShowRoomsData(WallCalculationMetod.CeilingHeight);
            #endregion
        }




        /// <summary>
        /// Collects room wall data for the grid selection into a DataSet and shows its RoomCurves
        /// table in a modal form. GetRoomsWalls fills the DataSet and may change the id map,
        /// because both are passed by ref.
        /// </summary>
        public void ShowRoomsData(WallCalculationMetod oWallCalculationMetod)
        {
            #region Body

            // Element ids of the selected cells, grouped by column name; null means there is
            // nothing to show.
            var columnNamesWithElementIds = BidDataUtils.GetSelectionIds(dataGridView);

            if (columnNamesWithElementIds != null)
            {
                var ds = new DataSet();

                if (columnNamesWithElementIds != null)
                {

                    if (!RoomWalls.GetRoomsWalls(this.DocumentHolder.UiApp, ref ds, ref columnNamesWithElementIds, oWallCalculationMetod, false, true, null, true))
                        return;

                    #region Show Form

                    // The form gets the RoomCurves table and the possibly updated id map;
                    // initTransaction4Modless follows IsModeless so the form knows how it is
                    // hosted.
                    var f = new FormShowRoomsData(ds.Tables["RoomCurves"], columnNamesWithElementIds, DocumentHolder.UiApp, "MultipleSegmentDataCompact") { initTransaction4Modless = IsModeless };
                    f.ShowDialog();
                    // Disposed explicitly, since a form shown with ShowDialog is not disposed when
                    // it closes.
                    f.Dispose();

                    #endregion

                }
                // Drops the RoomCurves table from the DataSet once the form has closed.
                if (ds.Tables.Contains("RoomCurves"))
                    ds.Tables.Remove("RoomCurves");
            }
            #endregion
        }


        #endregion


        #region Calculate Value

        /// <summary>
        /// Resolves the parameter of the selected grid column and its elements, then opens the
        /// formula-based calculation dialog. It runs through the task executor when the host form
        /// is modeless and directly when it is modal.
        /// </summary>
        public void menuItemCalculateValue_Click_WithFormulasPersistance(object sender, EventArgs e)
        {
            #region Body

            string paramNameToLookFor = null;
            Parameter param = null;
            List<Element> elements = null;
            Category category = null;
            // Fills the parameter name, parameter, elements and category from the grid; false
            // leaves the method without doing anything.
            if (ParameterSelectionUtils.GetParameterNameFrom(dataGridView, this.DocumentHolder.CurrentProjectDocument, ref paramNameToLookFor, ref param, ref elements, ref category))
            {
                // One selected element is widened to every element in the grid rows, so a single
                // selected cell calculates the whole column.
                if (elements.Count == 1)
                    elements = BidDataUtils.GetGridViewRowsElements(dataGridView, "");


                if (elements != null)
                {

                    try
                    {
                        bool isInstance = true;
                        // May change the element list and sets isInstance to say whether the
                        // parameter was found on instances or on types.
                        Parameter parameter = ParameterSelectionUtils.GetParameter(dataGridView, paramNameToLookFor, ref elements, ref isInstance);

                        var selectedParameterInfo = new ElementExtentions.ParameterInfo(parameter, isInstance);

                        if (parameter != null)
                        {
                            // A modeless host form runs the dialog inside the modeless domain, so
                            // document edits go through the task executor instead of running on
                            // the calling thread.
                            if (!this.FindForm().Modal)
                            {
                                MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
                                {
                                    CalculateValueWithFormulasForm(category, elements, selectedParameterInfo);
                                }, this.ModelessDomainName);
                            }
                            else
                            {
                                CalculateValueWithFormulasForm(category, elements, selectedParameterInfo);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The progress display is hidden first so the error box is not left behind
                        // it.
                        Revit.Extentions.Utilities.ProgressUtilities.Hide();
                        MessageBox.Show(ex.Message, Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Shows the CalculateValueWithFormulas dialog for the chosen parameter, writes the
        /// accepted results back to the model, and saves edited formulas. ExecuteUpdater stays off
        /// for the whole call and is switched back on in the finally block, even if the dialog or
        /// the write throws.
        /// </summary>
        private void CalculateValueWithFormulasForm(Category category, List<Element> elements, ElementExtentions.ParameterInfo selectedParameterInfo)
        {

            #region Body


            ExecuteUpdater = false;



            try
            {
            CalculateValue.ParameterFormulas parameterFormulas = null;

            // Stored formulas are looked up only when a configuration controller exists and holds
            // at least one formula; otherwise the dialog starts with null formulas.
            if (FormMultiConfigurationController != null &&
                FormMultiConfigurationController._formulasController != null &&
                FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.Formulas != null &&
                FormMultiConfigurationController._formulasController.AvailableFormulasForParameters.Formulas.Count > 0)
            {
                parameterFormulas = FormMultiConfigurationController._formulasController.GetFormulasForParameter(selectedParameterInfo);
            }

            // Picks the metric or imperial formula check family from LibraryLocation, based on the
            // document's display unit system.
            string formulaPath = System.IO.Path.Combine(LibraryLocation, DocumentHolder.DisplayUnitSystem == DisplayUnit.METRIC ? "M_FormulaCheckFamily.rfa" : "I_FormulaCheckFamily.rfa");


            // Only visible parameters of the category with the same storage type as the target are
            // offered as formula inputs.
            Dictionary<string, ElementExtentions.ParameterInfo> visibleParameterInfos = Common.Controls.SortMarkClasses.InstaceTextParametersGetter.GetAllVisibleParametersInfoForCalculateValue(this.DocumentHolder.CurrentProjectDocument, category, selectedParameterInfo.StorageType, true);

            CalculateValue.CalculateValueWithFormulas frm = new CalculateValue.CalculateValueWithFormulas(this.DocumentHolder.CurrentProjectDocument, visibleParameterInfos, elements, selectedParameterInfo, parameterFormulas);
            try
            {
                // A missing family file gives an empty path, and any error from the file check is
                // ignored, so the dialog opens either way.
                frm.PathForFormulaCheckFamily = System.IO.File.Exists(formulaPath) ? formulaPath : string.Empty;
            }
            catch { }

            // Values are written only when the user confirms and at least one element came out of
            // the calculation.
            if (frm.ShowDialog() == DialogResult.OK && frm.ElementsAfterCalculation != null && frm.ElementsAfterCalculation.Count > 0)
            {
                // Makes sure the target parameter is a grid column before its values are
                // refreshed.
                AddToSelectedAndAllParametersIfNotExist(selectedParameterInfo);

                var result = frm.SelectedCalculatedValues;

                // SelectedCalculatedValues must line up one-to-one with ElementsAfterCalculation,
                // because the write step indexes both by the same position.
                AssignCalculatedValuesAndRefreshDataGrid(selectedParameterInfo.Name, frm.ElementsAfterCalculation, result);
            }

            // Formula changes are saved whether the dialog ended with OK or not, as long as the
            // dialog marks them for update and a formulas controller exists.
            if (frm.UpdateFormulas && FormMultiConfigurationController != null && FormMultiConfigurationController._formulasController != null)
            {
                FormMultiConfigurationController._formulasController.AddUpdateFormulas(frm.FormulasForParameter);
                FormMultiConfigurationController.SaveFormulasByCurrentSelectedParametersFile();
            }
            }
            finally
            {
                ExecuteUpdater = true;
            }

            #endregion
        }

        /// <summary>
        /// Writes result[i] into parameterName of elements[i] in one transaction and refreshes only
        /// the elements whose value changed.
        /// </summary>
        private void AssignCalculatedValuesAndRefreshDataGrid(string parameterName, List<Element> elements, List<object> result)
        {
            #region Body

            StartTransaction(Localization.GetString("menuItemCalculateValue"));

            List<Element> changedElements = new List<Element>();

            // Counts every element, including ones without the parameter, so result stays aligned:
            // for elements A, B, C where B lacks the parameter, A gets result[0], C gets
            // result[2], and result[1] is not used.
            int i = 0;
            try
            {
            foreach (var e in elements)
            {
                Parameter parameter = e.GetParameter_InstanceOrType(parameterName);
                if (parameter != null)
                {
                    if (parameter.SetParameterValue(result[i]))
                        changedElements.Add(e);
                }
                i++;
            }
            }
            catch
            {
                // A failure ends the transaction with true and rethrows, so the caller's catch
                // reports the error.
                EndTransaction(true, false);
                throw;
            }

            if (changedElements != null && changedElements.Count > 0)
            {
                // Ends the transaction with false only when at least one value was set, and then
                // refreshes just those elements and that one column.
                EndTransaction(false, false);

                RefreshDataLIGHT(changedElements, new List<string> { parameterName }, false);
            }
            else
            {
                // Nothing changed, so the transaction is ended with true and the grid is left
                // alone.
                EndTransaction(true, false);
            }

            #endregion
        }
        #endregion






        #region Space
        /// <summary>
        /// Runs the zone assignment through the task executor in the modeless domain.
        /// </summary>
        public void menuItemSetZone_Click(object sender, EventArgs e)
        {
            MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemSetZone_ClickTask(sender, e);
            }, this.ModelessDomainName);
        }
        /// <summary>
        /// Asks the user for an existing zone, or for a new zone name, and moves the MEP spaces
        /// selected in the grid into it. The grid is updated only if at least one space was
        /// processed.
        /// </summary>
        public void menuItemSetZone_ClickTask(object sender, EventArgs e)
        {
            #region Set Zone

            ExecuteUpdater = false;

            try
            {
                // Only selected elements of the MEP Spaces category count; other selected rows are
                // ignored.
                var selectedSpaces = BidDataUtils.GetSelectedElementsOfCategory(this.dataGridView, (long)BuiltInCategory.OST_MEPSpaces).ConvertToSpaces();

                if (selectedSpaces != null && selectedSpaces.Count > 0)
                {
                    var zones = CollectorUtils.GetZones(this.DocumentHolder.CurrentProjectDocument);

                    var pairs = zones.Select(z => new KeyValuePair<string, object>(z.Name, z)).ToList();

                    pairs.Add(new KeyValuePair<string, object>("<" + Localization.GetString("globalCaptionNewZone") + ">", null));

                    var frm = new FormListSelector(pairs);

                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        // The transaction is opened before either branch, so both the move to an
                        // existing zone and the new-zone creation happen inside it.
                        this.StartTransaction(Localization.GetString("menuItemSetZone"));

                        List<Element> processedElements = new List<Element>();

                        if (frm.SelectedId != null)
                        {
                            var selectedZone = frm.SelectedId as Zone;
                            if (selectedZone != null)
                            {
                                // The list of zones is passed so that zones emptied by the move
                                // can also be taken out of it when they are deleted.
                                if (!ChangeSpaceZone(DocumentHolder.CurrentProjectDocument, selectedSpaces, selectedZone, zones, ref processedElements))
                                {
                                    MessageBox.Show(Localization.GetString("messageUnexpectedErrorTryAgain"), MilaTix.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                            }
                        }
                        else
                        {
                            #region Get New Zone Name & Create and Set

                            var f = new Common.Controls.FormGetValue(Localization.GetString("messageEnterNewZoneName"), typeof(string));

                            if (f.ShowDialog() == DialogResult.OK)
                            {
                                var newZoneName = f.ReturnValue as string;


                                // An empty name creates nothing, leaves processedElements empty,
                                // and so nothing is committed.
                                if (!string.IsNullOrEmpty(newZoneName))
                                {
                                    ChangeSpaceZone(DocumentHolder.CurrentProjectDocument, selectedSpaces, newZoneName, zones, ref processedElements);
                                }
                            }

                            #endregion
                        }

                        #region Update Data Grid
                        if (processedElements != null && processedElements.Count > 0)
                        {
                            // Ends the transaction with false once any space was processed; the
                            // EndTransaction(true, false) in finally also runs afterwards.
                            EndTransaction(false, false);


                            // Falls back to "Zone" when the label lookup fails or returns blank.
                            string zoneName = "Zone";
                            try
                            {
                                var z = LabelUtils.GetLabelFor(BuiltInParameter.SPACE_ASSOC_ZONE_NAME);

                                if (!string.IsNullOrWhiteSpace(z))
                                    zoneName = z;
                            }
                            catch { }


                            // Both the label-named column and the zone-name column are added if
                            // missing; the refresh gets the wider flag if either was newly added.
                            var availableForSpaceParameters = AddToSelectedAndAllParametersIfNotExist(zoneName, processedElements);
                            var availableForSpaceParameters1 = AddToSelectedAndAllParametersIfNotExist(ElementExtentions.ParameterInfo.GetZoneNameParameterInfo());


                            RefreshDataLIGHT(processedElements, new List<string> { "Zone Name", zoneName }, availableForSpaceParameters || availableForSpaceParameters1);
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally { EndTransaction(true, false); }



            #endregion


            ExecuteUpdater = true;
        }





        /// <summary>
        /// Moves the given spaces into zone and deletes every other zone left empty by the move.
        /// Each non-null space is first taken out of its current zone and its old zone is recorded
        /// once; then all spaces are added to the target together. Returns false when no space
        /// could be collected or AddSpaces throws InvalidOperationException, and true otherwise.
        /// </summary>
        internal static bool ChangeSpaceZone(Document document, List<Space> selectedSpaces, Zone zone, List<Zone> zones, ref List<Element> processedElements)
        {

            #region Body

            if (selectedSpaces != null && selectedSpaces.Count > 0)
            {
                // Replaced, not appended to, so the caller only sees the spaces from this call.
                processedElements = new List<Element>();
                List<Zone> affectedZones = new List<Zone>();

                SpaceSet selectedSet = new SpaceSet();

                foreach (var s in selectedSpaces)
                {
                    try
                    {
                        if (s != null)
                        {
                            var id = s.Id;
                            selectedSet.Insert(s);

                            processedElements.Add(s);

                            // Each space is removed from its own zone through a one-item set,
                            // because selected spaces can belong to different zones.
                            SpaceSet temp = new SpaceSet();
                            temp.Insert(s);

                            try
                            {
                                // ElementComparer keeps the list free of duplicates when several
                                // spaces share a zone.
                                if (!affectedZones.Contains(s.Zone, ElementComparer<Zone>.Instance))
                                    affectedZones.Add(s.Zone);
                                // Removal errors are ignored; the space is still added to the
                                // target zone below.
                                s.Zone.RemoveSpaces(temp);
                            }
                            catch { }
                        }
                    }
                    catch { }
                }


                // An empty set means every entry was null or threw, so the call reports false
                // without touching any zone.
                if (selectedSet != null && selectedSet.Size > 0)
                {
                    try
                    {
                        zone.AddSpaces(selectedSet);

                    }
                    catch (Autodesk.Revit.Exceptions.InvalidOperationException)
                    {
                        return false;
                    }
                }
                else
                    return false;

                foreach (var zn in affectedZones.Select(a => a))
                {
                    if (zn != null)
                    {
                        // The target zone is never deleted here, since it holds the added spaces;
                        // a zone that lost only some of its spaces also stays, as does the default
                        // zone.
                        if (zn.Spaces.Size == 0 && !zn.IsDefaultZone)
                        {
                            var localZ = zn;
                            // Single requires exactly one zone in zones with this id; otherwise it
                            // throws and the deletion does not run.
                            Zone affectedActual = zones.Where(zn2 => zn2.Id.IntOrLong() == localZ.Id.IntOrLong()).Single();
                            zones.Remove(affectedActual);
                            document.DeleteElement(zn);
                        }
                    }
                }

                return true;
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Creates a zone named newZoneName on the level and phase of the first non-null selected
        /// space, then moves all selected spaces into it through the other overload.
        /// </summary>
        internal static void ChangeSpaceZone(Document document, List<Space> selectedSpaces, string newZoneName, List<Zone> zones, ref List<Element> processedElements)
        {
            #region Body

            if (selectedSpaces != null && selectedSpaces.Count > 0)
            {
                ElementId levelId = null;
                Space selectedSpace = null;
                foreach (var s in selectedSpaces)
                {
                    try
                    {
                        if (s != null)
                        {
                            levelId = s.Id;
                            selectedSpace = s;

                            if (selectedSpace != null)
                                break;
                        }
                    }
                    catch { }
                }

                if (selectedSpace != null)
                {
                    // The phase comes from the space's ROOM_PHASE parameter, so the new zone is
                    // created in the same phase as that space.
                    levelId = selectedSpace.GetParameter(BuiltInParameter.ROOM_PHASE).AsElementId();

                    Phase phase = CollectorUtils.GetElement(document, levelId) as Phase;

                    Zone newZone = document.Create.NewZone(selectedSpace.Level(), phase);
                    newZone.Name = newZoneName;


                    // The new zone joins zones only when no zone already has that name, so an
                    // existing name keeps the list unchanged.
                    if (!zones.Any(x => x.Name == newZoneName))
                        zones.Add(newZone);

                    {

                        if (!ChangeSpaceZone(document, selectedSpaces, newZone, zones, ref processedElements))
                        {
                            // Hard-coded message, unlike the localized one used by the caller for
                            // the same failure.
                            MessageBox.Show("Unexpected Error Ocuured. Pleas try again.");
                        }
                    }
                }
            }
            #endregion
        }




        #endregion





        #region Calculate Elevations

        /// <summary>
        /// Runs the project-top elevation calculation through the task executor; each handler pair
        /// below does the same with its own code.
        /// </summary>
        public void menuItemCalculateElevationsProjectTop_Click(object sender, EventArgs e)
        {
            MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateElevationsProjectTop_ClickTask(sender, e);
            }, this.ModelessDomainName);

        }

        public void menuItemCalculateElevationsProjectTop_ClickTask(object sender, EventArgs e)
        {
            #region Body

            // Passes "PT", the code of the Project Top menu item, to RecalculateElevations.
            RecalculateElevations("PT");

            #endregion
        }






        public void menuItemCalculateElevationsProjectBottom_Click(object sender, EventArgs e)
        {
            MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateElevationsProjectBottom_ClickTask(sender, e);
            }, this.ModelessDomainName);
        }

        public void menuItemCalculateElevationsProjectBottom_ClickTask(object sender, EventArgs e)
        {
            #region Body

            // Passes "PB" for the Project Bottom menu item.
            RecalculateElevations("PB");

            #endregion
        }




        public void menuItemCalculateElevationsLevelTop_Click(object sender, EventArgs e)
        {
            MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateElevationsLevelTop_ClickTask(sender, e);
            }, this.ModelessDomainName);
        }

        public void menuItemCalculateElevationsLevelTop_ClickTask(object sender, EventArgs e)
        {
            #region Body

            // Passes "LT" for the Level Top menu item.
            RecalculateElevations("LT");

            #endregion
        }




        public void menuItemCalculateElevationsLevelBottom_Click(object sender, EventArgs e)
        {
            MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateElevationsLevelBottom_ClickTask(sender, e);
            }, this.ModelessDomainName);
        }

        public void menuItemCalculateElevationsLevelBottom_ClickTask(object sender, EventArgs e)
        {
            #region Body

            // Passes "LB" for the Level Bottom menu item.
            RecalculateElevations("LB");

            #endregion
        }




        public void menuItemCalculateElevationsSharedTop_Click(object sender, EventArgs e)
        {
            MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateElevationsSharedTop_ClickTask(sender, e);
            }, this.ModelessDomainName);
        }

        public void menuItemCalculateElevationsSharedTop_ClickTask(object sender, EventArgs e)
        {
            #region Body

            // Passes "T" for the Shared Top menu item.
            RecalculateElevations("T");

            #endregion
        }




        public void menuItemCalculateElevationsSharedBottom_Click(object sender, EventArgs e)
        {
            MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateElevationsSharedBottom_ClickTask(sender, e);
            }, this.ModelessDomainName);
        }

        public void menuItemCalculateElevationsSharedBottom_ClickTask(object sender, EventArgs e)
        {
            #region Body

            // Passes "B" for the Shared Bottom menu item.
            RecalculateElevations("B");

            #endregion
        }



        /// <summary>
        /// Writes elevations of the given kind into a Length parameter of the grid's elements, ends
        /// the transaction with false, adds the parameter column if missing, and refreshes those
        /// cells. Nothing runs unless the data grid yields the category, elements and a parameter
        /// name.
        /// </summary>
        public virtual void RecalculateElevations(string code)
        {

            #region Body

            ExecuteUpdater = false;

            string path = null;
            List<Element> elements = null;

            DataGridView gridView = this.dataGridView;

            bool t = false;
            Category category = null;

            // Fills t, category, path and elements from the grid, limited to Length parameters;
            // path holds the name of the target parameter.
            if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out t, ref category, ref path, ref elements, ref gridView, this.DocumentHolder.CurrentProjectDocument, SpecTypeId.Length, true, false))
            {
                try
                {
                    StartTransaction(Localization.GetString("menuItemCalculateElevations"));

                    // When t is set, the target parameter is looked up from the category's Length
                    // parameters instead of the grid selection.
                    if (t)
                        path = Common.Controls.SortMarkClasses.InstaceTextParametersGetter.GetParameter(DocumentHolder.CurrentProjectDocument, category, "", SpecTypeId.Length);

                    if (!string.IsNullOrWhiteSpace(path))
                    {
                        //Set to AllValidElemntsInProject under current Category in Bid Ogani Data.
                        if (elements.Count == 0)
                            elements = BidDataHolder.GetAllElementsAsElementsForCategory(category.Id.IntOrLong());


                        // A single selected element is treated like none, so the whole category is
                        // calculated.
                        if (elements.Count == 1)
                            elements = BidDataHolder.GetAllElementsAsElementsForCategory(category.Id.IntOrLong());


                        if (elements.Count > 0)
                        {
                            CalculateElevations.CalculateElevationss(code, elements, path, DocumentHolder.UiApp, true, null, false, false, null);


                            EndTransaction(false, false);

                            var availableForSharedParameters = AddToSelectedAndAllParametersIfNotExist(path, elements);

                            // Only the target column of the calculated elements is reloaded.
                            RefreshDataLIGHT(elements, new List<string> { path }, availableForSharedParameters);


                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Localization.GetString("messageBoxCaptionMessage"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally { EndTransaction(true, false); }
            }
            // Switched back on after the transaction is finished; errors inside are caught above,
            // so this line is still reached.
            ExecuteUpdater = true;

            #endregion
        }



        #endregion





        #region Calculate Coordinates


        /// <summary>
        /// Runs the shared start-point coordinate calculation through the task executor; the
        /// handler pairs below differ only in the point and the coordinate system.
        /// </summary>
        public void menuItemCalculateCoordinatesSharedByStartPoint_Click(object sender, EventArgs e)
        {
            MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateCoordinatesSharedByStartPoint_ClickTask(sender, e);
            }, this.ModelessDomainName);
        }

        public void menuItemCalculateCoordinatesSharedByStartPoint_ClickTask(object sender, EventArgs e)
        {
            #region Body

            // Shared coordinates taken at the curve start point.
            CalculateCoordinates(CurveCalculationtype.SharedStartPoint);

            #endregion
        }




        public void menuItemCalculateCoordinatesSharedByMiddlePoint_Click(object sender, EventArgs e)
        {
            MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateCoordinatesSharedByMiddlePoint_ClickTask(sender, e);
            }, this.ModelessDomainName);
        }

        public void menuItemCalculateCoordinatesSharedByMiddlePoint_ClickTask(object sender, EventArgs e)
        {
            #region Body

            // Shared coordinates taken at the curve middle point.
            CalculateCoordinates(CurveCalculationtype.SharedMiddlePoint);

            #endregion
        }





        public void menuItemCalculateCoordinatesSharedByEndPoint_Click(object sender, EventArgs e)
        {
            MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateCoordinatesSharedByEndPoint_ClickTask(sender, e);
            }, this.ModelessDomainName);
        }

        public void menuItemCalculateCoordinatesSharedByEndPoint_ClickTask(object sender, EventArgs e)
        {
            #region Body

            // Shared coordinates taken at the curve end point.
            CalculateCoordinates(CurveCalculationtype.SharedEndPoint);

            #endregion
        }




        public void menuItemCalculateCoordinatesProjectByStartPoint_Click(object sender, EventArgs e)
        {
            MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateCoordinatesProjectByStartPoint_ClickTask(sender, e);
            }, this.ModelessDomainName);
        }

        public void menuItemCalculateCoordinatesProjectByStartPoint_ClickTask(object sender, EventArgs e)
        {
            #region Body

            // Project coordinates taken at the curve start point.
            CalculateCoordinates(CurveCalculationtype.ProjectStartPoint);

            #endregion
        }




        public void menuItemCalculateCoordinatesProjectByMiddlePoint_Click(object sender, EventArgs e)
        {
            MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                menuItemCalculateCoordinatesProjectByMiddlePoint_ClickTask(sender, e);
            }, this.ModelessDomainName);
        }

        public void menuItemCalculateCoordinatesProjectByMiddlePoint_ClickTask(object sender, EventArgs e)
        {
            #region Body

            // Project coordinates taken at the curve middle point.
            CalculateCoordinates(CurveCalculationtype.ProjectMiddlePoint);

            #endregion
        }
        #endregion
    }
}
