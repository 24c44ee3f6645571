/*
 * Adapts the saved-configuration controller for the interference browser. Choosing a saved entry
 * loads it, Save As copies the current parameter and grouping files under a new name, and a close
 * reloads the browser's parameters. Save As ends by calling CloseDataRefresh. So on both of these
 * paths SortFilterController.FromSelection is cleared before
 * _elementBrowser.ReloadSelectedParameterAndRefreshBidBrowser runs.
 */
using MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers;
using MilaTix.Revit.ElementBrowser2.Common.Controls;
using System.IO;
using MilaTix.Revit.Extentions.Common.Controls.DataSerializations;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Utilities;
using MilaTix.Revit.Extentions.Common.Utilities.AppDomainUtils;
using MilaTix.Utilities.AppDomainUtils;
using System.Data;

namespace MilaTix.Revit.Extentions.Utilities
{
    public class Modify2MultiConfigurationControllerForInterference : MultiConfigurationController2
    {
        public Modify2MultiConfigurationControllerForInterference(string ConfigurationFolder)
            : base(ConfigurationFolder)
        {

        }

        /// <summary>
        /// Does nothing until IsLoaded is true. If the value is a DataRowView, the method returns
        /// without loading anything or updating controls. A non-empty value string is opened as a
        /// configuration. An empty one opens the default only when the selected row's IsDefault
        /// column is true, taking the path from its FullPath column. SetConfigurationControls runs
        /// in both of these cases.
        /// </summary>
        public override void comboBoxSavedConfiguration_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (IsLoaded)
                {
                    if (_comboBoxSavedConfiguration.SelectedValue is System.Data.DataRowView)
                    {
                        return;
                    }
                    // A null SelectedValue throws here, and the catch reports the error.
                    if (!string.IsNullOrEmpty(_comboBoxSavedConfiguration.SelectedValue.ToString()))
                    {
                        this.OpenConfiguration1(_comboBoxSavedConfiguration.SelectedValue.ToString());
                    }
                    else
                    {
                        DataRowView drv = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                        if (drv != null && global::MilaTix.Utilities.DataSetUtilities.GetValueBool(drv.Row, "IsDefault"))
                            this.OpenConfigurationDefault(drv["FullPath"].ToString());
                    }
                    this.SetConfigurationControls();
                }
            }
            catch (System.Exception ex)
            {
                MessageBoxUtilities.ShowText(ex.Message, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// If the dialog is not confirmed, the name stays null and is passed as such to
        /// IsFileNameValid. An existing parameters file for that name stops the save with a
        /// warning, so no configuration is overwritten; the grouping target file is not checked.
        /// </summary>
        public override void SaveFileAs()
        {
            string newConfigurationname = null;
            FormGetValue fgv = new FormGetValue(_buttonSaveAs.Text, typeof(string), Ac.Mui.Localization.GetString("messageEnterConfigurationName"));
            SetSelectedValue(ref fgv);
            if (fgv.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                newConfigurationname = fgv.ReturnValue;
            }
            if (MilaTix.Utilities.FileNameUtils.IsFileNameValid(newConfigurationname, true))
            {
                string selectedConfigurationParametersFileName;
                string selectedConfigurationGroupingFileName;
                GetFiles(newConfigurationname, out selectedConfigurationParametersFileName, out selectedConfigurationGroupingFileName);
                if (File.Exists(selectedConfigurationParametersFileName))
                {
                    MessageBoxUtilities.ShowText(Ac.Mui.Localization.GetString("messageConfiguration001", new string[] { newConfigurationname }), System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return;
                }
                string selectedParametersFileName = MilaTix.Utilities.AppDomainUtils.ApplicationData.GetFileName(_selectedParametersFileName, MilaTix.Utilities.AppDomainUtils.ApplicationData.FileExistsAction.None);
                string groupingFileName = MilaTix.Utilities.AppDomainUtils.ApplicationData.GetFileName(_groupingFileName, MilaTix.Utilities.AppDomainUtils.ApplicationData.FileExistsAction.None);
                // The new configuration name is written into the working grouping file before that
                // file is copied, so the copy carries the new name.
                ElementFilterSelected.SetConfigurationName(groupingFileName, newConfigurationname);
                InputOutputUtilities.CopyFile(selectedParametersFileName, selectedConfigurationParametersFileName);
                InputOutputUtilities.CopyFile(groupingFileName, selectedConfigurationGroupingFileName);
                SerializeSortFilterController(newConfigurationname);
                if (SortFilterController != null)
                {
                    SortFilterController.FromSelection = false;
                }
                CloseDataRefresh();
            }
        }

        /// <summary>
        /// Clears FromSelection before the browser reloads its selected parameters.
        /// </summary>
        public override void CloseDataRefresh()
        {
            if (SortFilterController != null)
            {
                SortFilterController.FromSelection = false;
            }
            _elementBrowser.ReloadSelectedParameterAndRefreshBidBrowser();
        }
    }
}
