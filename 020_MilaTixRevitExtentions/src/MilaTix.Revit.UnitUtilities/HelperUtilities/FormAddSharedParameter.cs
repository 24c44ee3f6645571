/*
 * Collects one new shared parameter's name, kind of value, group, binding and source file in a
 * modal dialog. The constructor lays the controls out top to bottom, fills the two pick lists with
 * label–id pairs and preselects Text and Data. buttonOK_Click checks the name against the given
 * parameters, then fills ParameterForCreation and Settings and closes with OK; Cancel closes
 * through its own DialogResult. Callers should read both properties only after ShowDialog returns
 * OK, as ParameterForCreation stays null and Settings keeps its defaults otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.ElementExtentions;
using MilaTix.ElementUtils;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.Revit.UnitUtilities.HelperUtilities
{
    /// <summary>
    /// Asks for one shared parameter to create: its name (not one the document has already), kind of value, group,
    /// instance or type, and the shared-parameter file and group to take it from (the program's own when "general").
    /// </summary>
    public class FormAddSharedParameter : Form
    {
        /// <summary>The file and group of the shared-parameter file the user chose.</summary>
        public class AddSharedParameterSettings
        {
            public bool UseGeneral { get; set; } = true;
            public string File { get; set; } = "";
            public string Group { get; set; } = "";
        }

        /// <summary>
        /// Names the document has already; the duplicate check uses this dictionary's own key
        /// comparer, so whether "width" clashes with "Width" depends on how the caller built it.
        /// </summary>
        private readonly Dictionary<string, ForgeTypeId> _existingParameters;

        public TextBox textBoxName = new TextBox { Name = "textBoxName" };
        /// <summary>
        /// DropDownList allows only listed items, so a selected item is always a label–id pair and
        /// the casts in buttonOK_Click hold.
        /// </summary>
        public ComboBox comboBoxParameterType = new ComboBox { Name = "comboBoxParameterType", DropDownStyle = ComboBoxStyle.DropDownList };
        public ComboBox comboBoxParameterGroup = new ComboBox { Name = "comboBoxParameterGroup", DropDownStyle = ComboBoxStyle.DropDownList };
        public RadioButton radioButtonInstance = new RadioButton { Name = "radioButtonInstance", Text = "Instance", Checked = true };
        public RadioButton radioButtonType = new RadioButton { Name = "radioButtonType", Text = "Type" };
        public CheckBox checkBoxUseGeneral = new CheckBox { Name = "checkBoxUseGeneral", Text = "General", Checked = true };
        public TextBox textBoxFile = new TextBox { Name = "textBoxFile" };
        public TextBox textBoxGroup = new TextBox { Name = "textBoxGroup" };
        /// <summary>
        /// No DialogResult here, unlike Cancel: the form stays open until buttonOK_Click accepts
        /// the input.
        /// </summary>
        public Button buttonOK = new Button { Name = "buttonOK", Text = "OK" };
        public Button buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };

        /// <summary>The parameter to create (set by OK).</summary>
        public ParameterInfo ParameterForCreation { get; private set; }
        public AddSharedParameterSettings Settings { get; private set; } = new AddSharedParameterSettings();

        /// <param name="existingParameters">The document's shared parameters by name.</param>
        /// <param name="parameterTypes">The kinds of value to choose from, by group.</param>
        public FormAddSharedParameter(Document document, Dictionary<string, ForgeTypeId> existingParameters, Dictionary<string, List<ForgeTypeId>> parameterTypes)
        {
            // A null dictionary becomes empty so the ContainsKey check never meets null.
            _existingParameters = existingParameters ?? new Dictionary<string, ForgeTypeId>();
            Name = "FormAddSharedParameter";
            Text = Ac.Mui.Localization.GetString("menuItemCreateSharedParameters");
            StartPosition = FormStartPosition.CenterParent;
            var layout = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            layout.Controls.AddRange(new Control[] { textBoxName, comboBoxParameterType, comboBoxParameterGroup, radioButtonInstance, radioButtonType,
                checkBoxUseGeneral, textBoxFile, textBoxGroup, buttonOK, buttonCancel });
            Controls.Add(layout);
            // Each item pairs a shown label with its spec id, e.g. group "Common" and spec label
            // "Text" give "Common: Text".
            foreach (var group in parameterTypes ?? new Dictionary<string, List<ForgeTypeId>>())
                foreach (var type in group.Value)
                    comboBoxParameterType.Items.Add(new KeyValuePair<string, ForgeTypeId>(group.Key + ": " + LabelUtils.GetLabelForSpec(type), type));
            comboBoxParameterType.DisplayMember = "Key";
            // Selects the Text spec; when no item holds it, FirstOrDefault yields 0 and the first
            // item is chosen.
            comboBoxParameterType.SelectedIndex = Enumerable.Range(0, comboBoxParameterType.Items.Count)
                .FirstOrDefault(i => ((KeyValuePair<string, ForgeTypeId>)comboBoxParameterType.Items[i]).Value == SpecTypeId.String.Text);
            foreach (var group in ParameterUtilsAc.GetListOfStandardGroupes())
                comboBoxParameterGroup.Items.Add(new KeyValuePair<string, ForgeTypeId>(LabelUtils.GetLabelForGroup(group), group));
            comboBoxParameterGroup.DisplayMember = "Key";
            // Same search for the Data group, again falling back to the first item.
            comboBoxParameterGroup.SelectedIndex = Enumerable.Range(0, comboBoxParameterGroup.Items.Count)
                .FirstOrDefault(i => ((KeyValuePair<string, ForgeTypeId>)comboBoxParameterGroup.Items[i]).Value == GroupTypeId.Data);
            // Enter runs the OK check and Esc cancels.
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            buttonOK.Click += buttonOK_Click;
        }

        /// <summary>Refuses an empty name, one the document has already and an unchosen kind of value; else closes with OK.</summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Trimmed before both the check and storing, so " Width " counts as the existing
            // "Width".
            var name = textBoxName.Text.Trim();
            if (string.IsNullOrEmpty(name) || _existingParameters.ContainsKey(name) || comboBoxParameterType.SelectedItem == null)
            {
                MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageParameterNameNotValid", "The parameter name \"{0}\" is empty or exists already."), name),
                    ConfigAppDomain.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Returning without a DialogResult keeps the dialog and its input open for
                // correction.
                return;
            }
            // Built only after the checks pass; the group falls back to Data when none is chosen,
            // and the parameter is always marked shared.
            ParameterForCreation = new ParameterInfo
            {
                Name = name,
                ParameterType = ((KeyValuePair<string, ForgeTypeId>)comboBoxParameterType.SelectedItem).Value,
                ParameterGroup = comboBoxParameterGroup.SelectedItem == null ? GroupTypeId.Data : ((KeyValuePair<string, ForgeTypeId>)comboBoxParameterGroup.SelectedItem).Value,
                Instance = radioButtonInstance.Checked,
                IsShared = true
            };
            // File and group are kept even while General is checked; the caller decides which
            // applies.
            Settings = new AddSharedParameterSettings { UseGeneral = checkBoxUseGeneral.Checked, File = textBoxFile.Text.Trim(), Group = textBoxGroup.Text.Trim() };
            // Setting DialogResult on the modal form closes it, and ShowDialog returns OK.
            DialogResult = DialogResult.OK;
        }
    }
}
