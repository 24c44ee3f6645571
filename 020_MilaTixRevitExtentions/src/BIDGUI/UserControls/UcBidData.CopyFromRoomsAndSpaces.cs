/*
 * Copies a parameter value from each table row's associated room or space onto that row's element,
 * as two parallel menu handlers on the bid data control. Each handler reads the selected column's
 * parameter and rows from the grid, lists the visible parameters of the rooms or spaces that share
 * that parameter's storage type, and asks the user to pick one. Inside one transaction, it copies
 * the picked value onto each unlinked element and then refreshes the changed rows for that column.
 * The updater is switched off for the whole run and switched back on in the finally block, which
 * also closes the transaction on every path, including early returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using MilaTix.CollectionExtensions;
using MilaTix.Common;
using MilaTix.Common.Model;
using MilaTix.CommonControls.UI.GetValueViews;
using MilaTix.ElementExtentions;
using MilaTix.ElementUtils;
using MilaTix.ElementUtils.ExtensionMethods;
using MilaTix.Revit.Extentions.BIDGUI.Utils;
using MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses;

namespace MilaTix.Revit.Extentions.BIDGUI.UserControls
{
    public partial class UcBidData : UserControl
    {
        public void menuItemCopyValueFromRoom_ClickTask(object sender, EventArgs e)
        {
            // Suspended so the copy does not trigger the control's updater; the finally block
            // turns it back on even if the copy throws.
            ExecuteUpdater = false;
            try
            {
                string parameterName = null;
                Autodesk.Revit.DB.Parameter firstPrameter = null;
                List<ElementInfoCS> selectedElementInfos = null;
                Autodesk.Revit.DB.Category category = null;

                // The ref arguments are filled from the grid's current selection: the column's
                // parameter name, a sample parameter whose storage type filters the candidates,
                // the selected row infos, and the category.
                if (ParameterSelectionUtils.GetParameterNameFrom(dataGridView, DocumentHolder.CurrentProjectDocument, ref parameterName, ref firstPrameter, ref selectedElementInfos, ref category))
                {
                    if (selectedElementInfos != null && selectedElementInfos.Count > 0 && !String.IsNullOrWhiteSpace(parameterName) && firstPrameter != null)
                    {
                        // With a single selected row, the row list is replaced by what
                        // BidDataUtils builds from the grid's rows, so one selected cell works on
                        // the rows it returns rather than just one element.
                        if (selectedElementInfos.Count == 1)
                        {
                            selectedElementInfos = BidDataUtils.GetGridViewRowsElementInfos(dataGridView);
                        }

                        // Only rows that have a room supply candidate parameters; rows without one
                        // are skipped again in the copy loop below.
                        var elements = selectedElementInfos
                            .Where(element => element.Room != null)
                            .Select<ElementInfoCS, Autodesk.Revit.DB.Element>(element => element.Room)
                            .ToList();

                        if (elements.IsEmpty()) { return; }

                        // Only parameters whose storage type matches the target column's parameter
                        // are offered, so the copy writes a compatible kind of value.
                        var parametersOfSpaces = InstaceTextParametersGetter
                            .GetAllVisibleParametersInfoForCalculateValue(elements.ToList(), firstPrameter.StorageType, true);

                        if (!MilaTix.Utilities.CollectionUtils.IsEmpty(parametersOfSpaces))
                        {
                            // Each candidate is shown by name and sorted by name, with nothing
                            // preselected; a null result means the dialog was cancelled.
                            Autodesk.Revit.DB.Parameter selectedParameter = new SelectItemWithListViewShower<Autodesk.Revit.DB.Parameter>(new SelectItemViewModel<Autodesk.Revit.DB.Parameter>(
                                (parametersOfSpaces.Select(x => x.Value.P.ToDisplayModel(((ParameterInfoBase)x.Value).Name, ((ParameterInfoBase)x.Value).Name)).OrderBy(x => ((DisplayModel)x).Name).ToList()), (DisplayModel<Autodesk.Revit.DB.Parameter>)null)
                                , Localization.GetString("globalCaptionSelectToWhatToCopy"), true).Show(100);

                            if (selectedParameter == null) { return; }

                            List<Autodesk.Revit.DB.Element> elementsToRefresh = new List<Autodesk.Revit.DB.Element>();

                            // Opened only after the user has picked a parameter, so a cancel
                            // leaves nothing to roll back beyond the finally call.
                            this.StartTransaction(Localization.GetString("menuItemCopyValue"));
                            // For example, with three rows where one has no room and one is
                            // linked, only the third is tried, and it is added for refresh only if
                            // the copy call returns true.
                            foreach (var elementInfo in selectedElementInfos)
                            {
                                try
                                {
                                    // Rows whose element belongs to a linked model are left alone.
                                    // The copy call takes the grid column's parameter name, the
                                    // row's room and the picked parameter's definition name.
                                    if (elementInfo != null && 
                                        elementInfo.Element != null && 
                                        elementInfo.Room != null && 
                                        !elementInfo.Element.IsElementLinked(DocumentHolder.CurrentProjectDocument) &&
                                        elementInfo.Element.CopyParameterInstanceOrType(parameterName, elementInfo.Room, selectedParameter.Definition.Name))
                                    {
                                        elementsToRefresh.Add(elementInfo.Element);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failure on one element is dropped so the rest of the rows
                                    // are still processed.
                                    continue;
                                }
                            }

                            if (elementsToRefresh.Count > 0)
                            {
                                // Closed with false before the refresh so the refresh sees the
                                // copied values. When nothing changed, only the finally call
                                // closes the transaction.
                                this.EndTransaction(false, false);
                                // Only the rows that were changed and the one edited column are
                                // reloaded.
                                this.RefreshDataLIGHT(elementsToRefresh, new List<String>() { parameterName }, false);
                            }
                        }
                    }
                }
                // Reached when the selection produced no rows. Early returns (no rooms, no
                // candidates, cancelled dialog) skip this message.
                if (selectedElementInfos == null || (selectedElementInfos != null && selectedElementInfos.Count == 0))
                {
                    MessageBox.Show(Localization.GetString("messageNoSelectedElementsInTable"), sender.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Any error outside the per-element loop, including one from the selection helper
                // or the dialog, ends the run with an error box.
                MessageBox.Show(ex.Message, Localization.GetString("menuItemCopyValue"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on every exit path, so the transaction opened above is always ended; here
                // it is called with true as its first argument.
                this.EndTransaction(true, false);
                ExecuteUpdater = true;
            }
        }

        public void menuItemCopyValueFromSpace_Click(object sender, EventArgs e)
        {
            // The space copy is run through the task executor in the control's modeless domain
            // instead of directly on the click.
            MilaTix.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.ExecuteTaskModalOrModless(() =>
            {
                this.menuItemCopyValueFromSpace_ClickTask(sender, e);
            }, ModelessDomainName);
        }

        /// <summary>
        /// Same flow as the room handler, but it reads each row's Space instead of its Room.
        /// </summary>
        public void menuItemCopyValueFromSpace_ClickTask(object sender, EventArgs e)
        {
            ExecuteUpdater = false;
            try
            {
                string parameterName = null;
                Autodesk.Revit.DB.Parameter firstPrameter = null;
                List<ElementInfoCS> selectedElementInfos = null;
                Autodesk.Revit.DB.Category category = null;

                if (ParameterSelectionUtils.GetParameterNameFrom(dataGridView, DocumentHolder.CurrentProjectDocument, ref parameterName, ref firstPrameter, ref selectedElementInfos, ref category))
                {
                    if (selectedElementInfos != null && selectedElementInfos.Count > 0 && !String.IsNullOrWhiteSpace(parameterName) && firstPrameter != null)
                    {
                        // A single selected row is replaced by the grid-derived row list, exactly
                        // as in the room handler.
                        if (selectedElementInfos.Count == 1)
                        {
                            selectedElementInfos = BidDataUtils.GetGridViewRowsElementInfos(dataGridView);
                        }

                        var elements = selectedElementInfos
                            .Where(element => element.Space != null)
                            .Select<ElementInfoCS, Autodesk.Revit.DB.Element>(element => element.Space).ToList();

                        // Without any spaces on the rows there is nothing to copy from, so the run
                        // ends here and the finally block still runs.
                        if (elements.IsEmpty()) { return; }

                        var parametersOfSpaces = InstaceTextParametersGetter
                            .GetAllVisibleParametersInfoForCalculateValue(elements, firstPrameter.StorageType, true);

                        if (!MilaTix.Utilities.CollectionUtils.IsEmpty(parametersOfSpaces))
                        {
                            Autodesk.Revit.DB.Parameter selectedParameter = new SelectItemWithListViewShower<Autodesk.Revit.DB.Parameter>(new SelectItemViewModel<Autodesk.Revit.DB.Parameter>(
                                (parametersOfSpaces.Select(x => x.Value.P.ToDisplayModel(((ParameterInfoBase)x.Value).Name, ((ParameterInfoBase)x.Value).Name)).OrderBy(x => ((DisplayModel)x).Name).ToList()), (DisplayModel<Autodesk.Revit.DB.Parameter>)null)
                                , Localization.GetString("globalCaptionSelectToWhatToCopy"), true).Show(100);

                            if (selectedParameter == null) { return; }

                            List<Autodesk.Revit.DB.Element> elementsToRefresh = new List<Autodesk.Revit.DB.Element>();

                            this.StartTransaction(Localization.GetString("menuItemCopyValue"));
                            foreach (var elementInfo in selectedElementInfos)
                            {
                                try
                                {
                                    // Uses the row's Space as the source; linked elements and rows
                                    // without a space are skipped.
                                    if (elementInfo != null && 
                                        elementInfo.Element != null && 
                                        elementInfo.Space != null &&
                                        !elementInfo.Element.IsElementLinked(DocumentHolder.CurrentProjectDocument) && 
                                        elementInfo.Element.CopyParameterInstanceOrType(parameterName, elementInfo.Space, selectedParameter.Definition.Name))
                                    {
                                        elementsToRefresh.Add(elementInfo.Element);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Per-element errors are ignored so one bad row does not stop
                                    // the rest.
                                    continue;
                                }
                            }

                            if (elementsToRefresh.Count > 0)
                            {
                                // The transaction is ended here only when at least one element
                                // changed, before its rows are reloaded.
                                this.EndTransaction(false, false);
                                this.RefreshDataLIGHT(elementsToRefresh, new List<String>() { parameterName }, false);
                            }
                        }
                    }
                }
                // Shown only when the selection yielded no rows, with the sender's text as
                // caption.
                if (selectedElementInfos == null || (selectedElementInfos != null && selectedElementInfos.Count == 0))
                {
                    MessageBox.Show(Localization.GetString("messageNoSelectedElementsInTable"), sender.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Localization.GetString("menuItemCopyValue"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Always ends the transaction and re-enables the updater, whichever way the method
                // leaves.
                this.EndTransaction(true, false);
                ExecuteUpdater = true;
            }
        }
    }
}
