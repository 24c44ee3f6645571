/*
 * Specializes the multi-configuration controller for the interference browser. Choosing a saved
 * configuration in the combo box opens it by its value, or opens the default one by its FullPath.
 * Saving copies the browser's current parameter and grouping settings files into files for the new
 * name, serializes the sort-filter state, resets FromSelection, reloads the browser and refreshes
 * the list of saved configurations.
 */
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Controls.DataSerializations;
using MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Utilities;
using MilaTix.Utilities.AppDomainUtils;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Common.InterferenceCheck.WithTable
{
    public class Modify2MultiConfigurationControllerForInterference : MultiConfigurationController2
    {
        public Modify2MultiConfigurationControllerForInterference(string ConfigurationFolder)
            : base(ConfigurationFolder)
        {
        }

        /// <summary>
        /// Ignores the change until IsLoaded is true, and also while SelectedValue is still a
        /// DataRowView. An empty value falls back to the selected row, which is opened only when
        /// its IsDefault column is true. SetConfigurationControls runs after either path, even when
        /// nothing was opened.
        /// </summary>
        public override void comboBoxSavedConfiguration_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.IsLoaded)
                {
                    if (this._comboBoxSavedConfiguration.SelectedValue is DataRowView)
                    {
                        return;
                    }

                    // A null SelectedValue throws here and the handler's catch reports the error.
                    if (!string.IsNullOrEmpty(this._comboBoxSavedConfiguration.SelectedValue.ToString()))
                    {
                        this.OpenConfiguration1(this._comboBoxSavedConfiguration.SelectedValue.ToString());
                    }
                    else
                    {
                        var drv = this._comboBoxSavedConfiguration.SelectedItem as DataRowView;

                        if (drv != null)
                        {
                            if (drv.Row.GetValueBool("IsDefault"))
                            {
                                this.OpenConfigurationDefault(drv["FullPath"].ToString());
                            }
                        }
                    }

                    this.SetConfigurationControls();
                }
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowText(ex.Message, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Stops with a warning instead of overwriting when the filter file for that name already
        /// exists. A cancelled dialog leaves the name null, and what happens next then depends on
        /// IsFileNameValid.
        /// </summary>
        public override void SaveFileAs()
        {
            string configurationName = null;

            FormGetValue fgv = new FormGetValue(this._buttonSaveAs.Text, typeof(string), Ac.Mui.Localization.GetString("messageEnterConfigurationName"));
            SetSelectedValue(ref fgv);

            if (fgv.ShowDialog() == DialogResult.OK)
            {
                configurationName = fgv.ReturnValue as string;
            }

            if (configurationName.IsFileNameValid(true))
            {
                string elementFiltersFileName = null;
                string sortFilterGroupingFileName = null;

                GetFiles(configurationName, out elementFiltersFileName, out sortFilterGroupingFileName);

                if (File.Exists(elementFiltersFileName))
                {
                    MessageBoxUtilities.ShowText(Ac.Mui.Localization.GetString("messageConfiguration001", configurationName), MessageBoxIcon.Exclamation);
                    return;
                }

                // Both sources are the browser's live settings files. The name is written into the
                // live grouping file itself before copying, so the copy carries it and the live
                // file keeps it afterwards.
                string activeFilterAscParFile = ApplicationData.GetFileName(_selectedParametersFileName);
                string groupFilterAscParFile = ApplicationData.GetFileName(_groupingFileName);

                /* set name */

                ElementFilterSelected.SetConfigurationName(groupFilterAscParFile, configurationName);

                /* save active fitler file */

                InputOutputUtilities.CopyFile(activeFilterAscParFile, elementFiltersFileName);
                InputOutputUtilities.CopyFile(groupFilterAscParFile, sortFilterGroupingFileName);
                if (!File.Exists(activeFilterAscParFile)) // the browser has no settings file yet: it names no columns (shows them all), and so does the configuration
                    ApplicationData.SerializeXml(new List<ParameterInfo>(), elementFiltersFileName);
                this.SerializeSortFilterController(configurationName);

                if (this.SortFilterController != null)
                {
                    this.SortFilterController.FromSelection = false;
                }

                this.CloseDataRefresh();
                SetSavedConfiguration();
            }
        }

        /// <summary>
        /// Resets FromSelection first, so the flag is already false when the browser reloads its
        /// selected parameters.
        /// </summary>
        public override void CloseDataRefresh()
        {
            if (this.SortFilterController != null)
            {
                this.SortFilterController.FromSelection = false;
            }

            this._elementBrowser.ReloadSelectedParameterAndRefreshBidBrowser();
        }
    }
}
