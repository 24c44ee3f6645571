/*
 * Keeps named copies of one working XML file in a folder under application data and lists them in
 * the combo box. Init stores the folder, the working file name and the controller, fills the list
 * through GetSavedConfigurations, sets the button states, and only then sets IsLoaded. After that,
 * choosing an entry copies that saved file over the working file. Save, Save As and Rename copy
 * the working file into the folder, and Delete removes a saved file. Most actions end with
 * CloseDataRefresh, which passes the refresh to the hosting form. Handlers catch and ignore
 * exceptions, so a failing step ends the action without a message.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MilaTix.Utilities;
using MilaTix.Revit.Extentions.Common.Interfaces;
using MilaTix.Revit.Extentions.Utilities;
using Ac.Mui;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    public partial class ControlMulticonfiguration : UserControl
    {
        /// <summary>
        /// Stays false until Init finishes, so the SelectedIndexChanged events raised while the
        /// list is bound and preselected do not copy any file.
        /// </summary>
        public bool IsLoaded;

        /// <summary>
        /// Folder, relative to application data, that holds the saved configurations; Init
        /// overwrites this default.
        /// </summary>
        public string MultiConfigurationFolder = "MC";

        /// <summary>
        /// Init does not set this. It filters which files are listed and is prepended to the name
        /// when Save As builds a path; empty matches every file.
        /// </summary>
        public string ConfigurationPrefix = "";

        /// <summary>
        /// Used only inside Init, as the start of SelectedItemFileName.
        /// </summary>
        public string SelectedItemPrefix = "";

        /// <summary>
        /// Name of the working file that the saved configurations are copied to and from. Init
        /// builds it as prefix + name + ".xml", e.g. "x_" and "Main" give "x_Main.xml".
        /// </summary>
        public string SelectedItemFileName;

        public IMulticonfigurationController MulticonfigurationController;

        /// <summary>
        /// Applied to the name dialog only when greater than 10, so the default 0 keeps the
        /// dialog's own size.
        /// </summary>
        public int FormGetValue_Width;

        public int FormGetValue_tbValue_Width;

        public ControlMulticonfiguration()
        {
            InitializeComponent();
        }

        private void buttonSaveAs_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileAs();
            }
            catch (Exception)
            {
            }
        }

        private void comboBoxSavedConfiguration_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (!IsLoaded)
                {
                    return;
                }

                // SelectedValue is the row itself while binding is incomplete and ValueMember is
                // not yet set.
                if (_comboBoxSavedConfiguration.SelectedValue is DataRowView)
                {
                    // nacitani probehne "na druhy pokus"
                    // aby se nemusel pri promene v combu zavolat comboBoxSavedConfiguration_SelectedIndexChanged znova
                    return;
                }

                // The placeholder row's Value is DBNull, whose ToString is empty, so it falls
                // through to the default-configuration check.
                if (!string.IsNullOrEmpty(_comboBoxSavedConfiguration.SelectedValue.ToString()))
                {
                    OpenConfiguration1(_comboBoxSavedConfiguration.SelectedValue.ToString());
                }
                else
                {
                    // Rows without a Value load only when flagged IsDefault, and they are opened
                    // by their full path.
                    if (_comboBoxSavedConfiguration.SelectedItem is DataRowView dataRowView && DataSetUtilities.GetValueBool(dataRowView.Row, "IsDefault"))
                    {
                        OpenConfiguration(dataRowView["FullPath"].ToString());
                    }
                }

                // Runs after any load so the Save, Rename and Delete buttons follow the newly
                // selected row.
                SetConfigurationControls();
            }
            catch (Exception)
            {
            }
        }

        private void SetSavedConfiguration()
        {
            try
            {
                // The DataSource must be cleared first, because WinForms does not let Items be
                // changed while a data source is bound.
                _comboBoxSavedConfiguration.DataSource = null;
                _comboBoxSavedConfiguration.Items.Clear();

                DataTable dataTable = GetSavedConfigurations(ConfigurationPrefix);
                if (dataTable != null)
                {
                    _comboBoxSavedConfiguration.DataSource = dataTable.DefaultView;
                    _comboBoxSavedConfiguration.DisplayMember = "Files";
                    _comboBoxSavedConfiguration.ValueMember = "Value";
                }

                // Without a controller the list is filled but nothing is preselected.
                if (MulticonfigurationController == null)
                {
                    return;
                }

                string configurationName = MulticonfigurationController.GetConfigurationName();

                // Preselects the row whose display text equals the controller's current
                // configuration name; no match leaves the default selection.
                for (int i = 0; i < _comboBoxSavedConfiguration.Items.Count; i++)
                {
                    if ((_comboBoxSavedConfiguration.Items[i] as DataRowView)[_comboBoxSavedConfiguration.DisplayMember].ToString() == configurationName)
                    {
                        _comboBoxSavedConfiguration.SelectedIndex = i;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private DataTable GetSavedConfigurations(string filePrefix)
        {
            try
            {
                // If the folder is missing or cannot be listed, files stays null and the table
                // holds only the placeholder and any default rows.
                string directory = MilaTix.Utilities.AppDomainUtils.ApplicationData.GetFileName(MultiConfigurationFolder);
                string[] files = null;
                try
                {
                    if (InputOutputUtilities.DirectoryExists(directory))
                    {
                        files = Directory.GetFiles(directory);
                    }
                }
                catch
                {
                }

                DataTable dataTable = new DataTable();
                dataTable.Columns.Add("FullPath");
                dataTable.Columns.Add("Files");
                dataTable.Columns.Add("Value");
                dataTable.Columns.Add("IsDefault", typeof(bool));

                string captionPleaseSelectConfiguration = Localization.GetString("globalCaptionPleaseSelectConfiguration");
                // The first row is a prompt with null FullPath and Value (stored as DBNull); the
                // other handlers treat a DBNull Value as "nothing saved selected".
                dataTable.Rows.Add(null, captionPleaseSelectConfiguration, null);

                if (MulticonfigurationController != null && MulticonfigurationController.DefaultConfiguration != null)
                {
                    MulticonfigurationController.DefaultConfiguration.AddDefaultConfigurations(ref dataTable);
                }

                if ((files == null || files.Length == 0) && dataTable.Rows.Count < 1)
                {
                    return null;
                }

                if (files != null)
                {
                    foreach (string fileFFN in files)
                    {
                        try
                        {
                            string fileName = Path.GetFileName(fileFFN);

                            // A file name shorter than the prefix makes Substring throw, and the
                            // inner catch skips that file. Example: prefix "cfg_" and file
                            // "cfg_Main.xml" give the item "Main".
                            if (fileName.Substring(0, filePrefix.Length) == filePrefix)
                            {
                                string item = Path.GetFileNameWithoutExtension(fileName).Substring(filePrefix.Length);

                                // The same stripped name is used for both display and value, so
                                // the value is the name without prefix or extension.
                                dataTable.Rows.Add(fileFFN, item, item);
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                GC.Collect();

                return dataTable;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Order matters: the fields must be set before SetSavedConfiguration reads them, and
        /// IsLoaded is set last so building the list does not load a configuration.
        /// </summary>
        public void Init(string MultiConfigurationFolder, string SelectedItemPrefix, string SelectedItemName, IMulticonfigurationController MulticonfigurationController)
        {
            this.MultiConfigurationFolder = MultiConfigurationFolder;
            this.SelectedItemPrefix = SelectedItemPrefix;
            this.SelectedItemFileName = SelectedItemPrefix + SelectedItemName + ".xml";
            this.MulticonfigurationController = MulticonfigurationController;

            SetSavedConfiguration();

            SetConfigurationControls();

            IsLoaded = true;
        }

        /// <summary>
        /// With no selected row the button states are left unchanged. Save As is never disabled
        /// here, so a new name can always be saved.
        /// </summary>
        private void SetConfigurationControls()
        {
            try
            {
                if (_comboBoxSavedConfiguration.SelectedItem is DataRowView dataRowView)
                {
                    if (dataRowView["Value"] is DBNull)
                    {
                        _buttonDelete.Enabled = false;
                        _buttonRename.Enabled = false;
                        _buttonSave.Enabled = false;
                    }
                    else
                    {
                        _buttonDelete.Enabled = true;
                        _buttonRename.Enabled = true;
                        _buttonSave.Enabled = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Quits silently when there is no controller, when the dialog is cancelled, or when
        /// IsFileNameValid rejects the name. Only a failed ValidateFileName shows a message.
        /// </summary>
        private void SaveFileAs()
        {
            if (MulticonfigurationController == null)
            {
                return;
            }

            string text = null;
            // SetSelectedValue prefills the dialog with the selected configuration name and
            // applies the width settings.
            FormGetValue formGetValue = new FormGetValue(this._buttonSaveAs.Text, typeof(string), Localization.GetString("messageEnterConfigurationName"));
            SetSelectedValue(ref formGetValue);

            if (formGetValue.ShowDialog() == DialogResult.OK && FileNameUtils.IsFileNameValid(formGetValue.ReturnValue, true))
            {
                if (InputOutputUtilities.ValidateFileName(formGetValue.ReturnValue))
                {
                    text = formGetValue.ReturnValue;
                }
                else
                {
                    MessageBoxUtilities.ShowText(Localization.GetString("messageNotAllowedConfigurationNames"), System.Windows.Forms.MessageBoxIcon.Exclamation);

                    return;
                }
            }

            if (!string.IsNullOrEmpty(text))
            {
                GetFiles(text, out string configurationFFN);

                // An existing name is never overwritten by Save As; the user is told and the
                // method stops.
                if (File.Exists(configurationFFN))
                {
                    MessageBoxUtilities.ShowText(Localization.GetString("messageConfiguration001", text), MessageBoxIcon.Exclamation);
                    return;
                }

                // The controller may refuse the new name, and then no file is written.
                if (!MulticonfigurationController.ChangeConfigurationName(text))
                {
                    return;
                }

                // Stores the current working file under the new name, then the host form refreshes
                // so the list shows it.
                InputOutputUtilities.CopyFile(MilaTix.Utilities.AppDomainUtils.ApplicationData.GetFileName(this.SelectedItemFileName), configurationFFN);

                CloseDataRefresh();
            }
        }

        /// <summary>
        /// Resolves MultiConfigurationFolder\ConfigurationPrefix + name + ".xml" under application
        /// data. If resolving throws, the out value stays null.
        /// </summary>
        private void GetFiles(string configurationName, out string dspFFN)
        {
            dspFFN = null;

            try
            {
                string fullFileName = Path.Combine(MultiConfigurationFolder, ConfigurationPrefix + configurationName + ".xml");
                dspFFN = MilaTix.Utilities.AppDomainUtils.ApplicationData.GetFileName(fullFileName);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Does nothing when the control is not on a form or the form does not implement
        /// IExitCodes.
        /// </summary>
        public void CloseDataRefresh()
        {
            (this.FindForm() as IExitCodes)?.CloseDataRefresh();
        }

        /// <summary>
        /// Loads a saved configuration by name: the file in the configuration folder is copied over
        /// the working file, with overwrite allowed.
        /// </summary>
        private void OpenConfiguration1(string configurationName)
        {
            string fileName = MilaTix.Utilities.AppDomainUtils.ApplicationData.GetFileName(Path.Combine(MultiConfigurationFolder, configurationName + ".xml"));

            string fileName2 = MilaTix.Utilities.AppDomainUtils.ApplicationData.GetFileName(SelectedItemFileName, MilaTix.Utilities.AppDomainUtils.ApplicationData.FileExistsAction.OverWrite);

            InputOutputUtilities.CopyFile(fileName, fileName2);

            CloseDataRefresh();
        }

        /// <summary>
        /// Same as OpenConfiguration1, but takes the full path from a default row's FullPath column
        /// instead of building it from a name.
        /// </summary>
        private void OpenConfiguration(string fullFileName)
        {
            string fileName = MilaTix.Utilities.AppDomainUtils.ApplicationData.GetFileName(fullFileName);

            string fileName2 = MilaTix.Utilities.AppDomainUtils.ApplicationData.GetFileName(SelectedItemFileName, MilaTix.Utilities.AppDomainUtils.ApplicationData.FileExistsAction.OverWrite);

            InputOutputUtilities.CopyFile(fileName, fileName2);

            CloseDataRefresh();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty list, or the placeholder row, turns Save into Save As, because there is
                // no saved name to overwrite.
                if (_comboBoxSavedConfiguration.Items.Count < 1)
                {
                    SaveFileAs();
                    return;
                }

                DataRowView dataRowView = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (dataRowView != null)
                {
                    if (dataRowView["Value"] is DBNull)
                    {
                        SaveFileAs();
                        return;
                    }

                    if (MulticonfigurationController == null)
                    {
                        return;
                    }

                    string text = dataRowView["Value"].ToString();

                    if (!MulticonfigurationController.ChangeConfigurationName(text))
                    {
                        return;
                    }

                    string selectedConfigurationFFN = MilaTix.Utilities.AppDomainUtils.ApplicationData.GetFileName(Path.Combine(MultiConfigurationFolder, text + ".xml"));

                    // Overwrites the saved file by deleting it and then copying the working file
                    // in its place. The set of names does not change, so the host is not
                    // refreshed.
                    InputOutputUtilities.DeleteFile(selectedConfigurationFFN);

                    InputOutputUtilities.CopyFile(MilaTix.Utilities.AppDomainUtils.ApplicationData.GetFileName(SelectedItemFileName), selectedConfigurationFFN);
                }
            }
            catch (Exception)
            {
            }
        }

        private void buttonRename_Click(object sender, EventArgs e)
        {
            try
            {
                if (_comboBoxSavedConfiguration.Items.Count < 1)
                {
                    return;
                }

                string text = null;

                // The old name is read before the dialog opens, so the old file can be removed
                // once the new one is written.
                DataRowView dataRowView = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (dataRowView["Value"] is DBNull)
                {
                    return;
                }

                text = dataRowView["Value"].ToString();

                string selectedText = null;
                FormGetValue formGetValue = new FormGetValue(this._buttonRename.Text, typeof(string), Localization.GetString("messageEnterConfigurationName"));
                SetSelectedValue(ref formGetValue);

                if (formGetValue.ShowDialog() == DialogResult.OK)
                {
                    selectedText = formGetValue.ReturnValue;
                }

                if (FileNameUtils.IsFileNameValid(selectedText, true))
                {
                    if (MulticonfigurationController == null)
                    {
                        return;
                    }

                    if (!MulticonfigurationController.ChangeConfigurationName(selectedText))
                    {
                        return;
                    }

                    string selectedConfigurationFFN = MilaTix.Utilities.AppDomainUtils.ApplicationData.GetFileName(Path.Combine(MultiConfigurationFolder, selectedText + ".xml"));

                    string selectedConfigurationFFN1 = MilaTix.Utilities.AppDomainUtils.ApplicationData.GetFileName(Path.Combine(MultiConfigurationFolder, text + ".xml"));

                    // The new file is copied from the working file and not from the old saved
                    // file, so a rename also stores the current working state under the new name.
                    InputOutputUtilities.DeleteFile(selectedConfigurationFFN1);

                    InputOutputUtilities.CopyFile(MilaTix.Utilities.AppDomainUtils.ApplicationData.GetFileName(SelectedItemFileName), selectedConfigurationFFN);

                    CloseDataRefresh();
                }
            }
            catch (Exception)
            {
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            try
            {
                DataRowView dataRowView = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (dataRowView != null)
                {
                    if (dataRowView["Value"] is DBNull)
                    {
                        return;
                    }
                }

                // The display text is captured before the selection moves, because after that the
                // text would be the first row's caption.
                string selectedText = this._comboBoxSavedConfiguration.Text;

                string selectedConfigurationFFN = MilaTix.Utilities.AppDomainUtils.ApplicationData.GetFileName(Path.Combine(MultiConfigurationFolder, selectedText + ".xml"));

                // Selecting the first row, which GetSavedConfigurations fills with the prompt,
                // raises SelectedIndexChanged before the file is deleted; for that row it only
                // updates the button states.
                this._comboBoxSavedConfiguration.SelectedIndex = 0;

                InputOutputUtilities.DeleteFile(selectedConfigurationFFN);

                CloseDataRefresh();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The form is passed by ref, but only its properties are changed; the reference itself is
        /// never replaced.
        /// </summary>
        protected void SetSelectedValue(ref FormGetValue form)
        {
            var selectedValue = GetSelectedValue();

            if (!string.IsNullOrEmpty(selectedValue))
            {
                form.SetDefaultValueString(selectedValue);
            }

            if (this.FormGetValue_Width > 10)
            {
                form.Width = this.FormGetValue_Width;
            }

            if (this.FormGetValue_tbValue_Width > 10)
            {
                form.tbValue.Width = this.FormGetValue_tbValue_Width;
            }
        }

        /// <summary>
        /// Returns null when SelectedValue is null, because the ToString call throws and the
        /// exception is caught; the placeholder row gives an empty string, so the dialog gets no
        /// default.
        /// </summary>
        protected string GetSelectedValue()
        {
            try
            {
                var dspKeyValue = this._comboBoxSavedConfiguration.SelectedValue.ToString();

                return dspKeyValue;
            }
            catch (Exception)
            {
            }

            return null;
        }
    }
}
