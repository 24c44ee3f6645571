/*
 * Lets the user build an ordered list of parameter names, each with an editable prefix and
 * postfix, and saves that list to the configuration file as XML. The caller sets AllParameters and
 * then calls InitializeData before showing the form. That call fills the list box and restores the
 * saved rows. On OK, Accept turns the grid rows, in their order, into ParameterInfoRename objects,
 * saves them and closes the form. On Cancel, SelectedParametersForNumbering stays unassigned.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using MilaTix.Utilities.AppDomainUtils;
using MilaTix.Utilities.NumberingConfiguration;

namespace MilaTix.Revit.Extentions.BIDGUI.Forms.NamingConfiguration
{
    /// <summary>
    /// Picks, in order, the parameters a name is composed of, each with a prefix and a postfix. The choice is kept in the
    /// configuration file and offered again next time.
    /// </summary>
    public class FormNamingConfiguration : Form
    {
        private readonly string _configurationFile;
        internal ListBox listBoxAvailable;
        internal DataGridView dataGridViewSelected;
        internal Button buttonAdd;
        internal Button buttonRemove;
        internal Button buttonOK;
        internal Button buttonCancel;

        /// <summary>The parameters that may be chosen (their prefixes and postfixes are ignored).</summary>
        public List<ParameterInfoRename> AllParameters { get; set; } = new List<ParameterInfoRename>();

        /// <summary>The chosen parameters in their order, after OK.</summary>
        public List<ParameterInfoRename> SelectedParametersForNumbering { get; private set; }

        public FormNamingConfiguration(string configurationFile)
        {
            _configurationFile = configurationFile;
            Text = Localization.GetString("menuItemRenameTypeNameByConfiguration", "Type naming configuration");
            Width = 700;
            Height = 450;
            StartPosition = FormStartPosition.CenterParent;

            listBoxAvailable = new ListBox { Name = "listBoxAvailable", Dock = DockStyle.Left, Width = 220 };
            dataGridViewSelected = new DataGridView { Name = "dataGridViewSelected", Dock = DockStyle.Fill, AllowUserToAddRows = false, RowHeadersVisible = false };
            dataGridViewSelected.Columns.Add("Prefix", Localization.GetString("columnPrefix", "Prefix"));
            dataGridViewSelected.Columns.Add("Parameter", Localization.GetString("columnParameter", "Parameter"));
            dataGridViewSelected.Columns.Add("Postfix", Localization.GetString("columnPostfix", "Postfix"));
            // Only Prefix and Postfix can be edited, so every row keeps a name that Accept can
            // match against AllParameters.
            dataGridViewSelected.Columns["Parameter"].ReadOnly = true;
            buttonAdd = new Button { Name = "buttonAdd", Text = ">", Dock = DockStyle.Top };
            buttonRemove = new Button { Name = "buttonRemove", Text = "<", Dock = DockStyle.Top };
            buttonOK = new Button { Name = "buttonOK", Text = "OK", Dock = DockStyle.Right };
            buttonCancel = new Button { Name = "buttonCancel", Text = Localization.GetString("buttonCancel", "Cancel"), Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            var middle = new Panel { Dock = DockStyle.Left, Width = 40 };
            middle.Controls.Add(buttonRemove);
            middle.Controls.Add(buttonAdd);
            var bottom = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            bottom.Controls.Add(buttonOK);
            bottom.Controls.Add(buttonCancel);
            // WinForms docks the controls added last first. The bottom panel therefore takes the
            // full width, then the list box and the button panel take the left side, and the grid
            // fills the rest. Inside the button panel the same rule puts ">" above "<".
            Controls.Add(dataGridViewSelected);
            Controls.Add(middle);
            Controls.Add(listBoxAvailable);
            Controls.Add(bottom);
            CancelButton = buttonCancel;

            // Nothing checks for duplicates, so each click appends a new row with an empty prefix
            // and postfix, even if that name is already in the grid.
            buttonAdd.Click += (s, e) => { if (listBoxAvailable.SelectedItem is string name) AddSelected(name, "", ""); };
            buttonRemove.Click += (s, e) =>
            {
                // The distinct owning rows are collected into a list first, so a row with several
                // selected cells is removed once and the selection is not read while rows are
                // being removed.
                foreach (var row in dataGridViewSelected.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow).Distinct().ToList())
                    dataGridViewSelected.Rows.Remove(row);
            };
            buttonOK.Click += (s, e) => Accept();
        }

        /// <summary>Lists the parameters and takes up the saved choice (those of its parameters still offered).</summary>
        public void InitializeData()
        {
            listBoxAvailable.Items.Clear();
            listBoxAvailable.Items.AddRange(AllParameters.Select(p => (object)p.ParameterInfo.Name).ToArray());
            dataGridViewSelected.Rows.Clear();
            // Saved entries keep their file order. An entry is dropped when it has no
            // ParameterInfo or when its name is no longer in AllParameters. If the call does not
            // return a list, the grid stays empty.
            if (ApplicationData.DeserializeXmlFromPath(typeof(List<ParameterInfoRename>), _configurationFile, false) is List<ParameterInfoRename> saved)
                foreach (var p in saved.Where(p => p.ParameterInfo != null && AllParameters.Any(a => a.ParameterInfo.Name == p.ParameterInfo.Name)))
                    AddSelected(p.ParameterInfo.Name, p.Prefix, p.Postfix);
        }

        private void AddSelected(string name, string prefix, string postfix) => dataGridViewSelected.Rows.Add(prefix, name, postfix);

        private void Accept()
        {
            // This commits a cell that is still being edited; without it, the last typed prefix or
            // postfix would be missing from the cell's Value.
            dataGridViewSelected.EndEdit();
            // An empty cell gives null, which is stored as "". The ParameterInfo comes from
            // AllParameters by name, so a row ("A-", "Level", empty) becomes
            // ParameterInfoRename("A-", "", info of Level).
            SelectedParametersForNumbering = dataGridViewSelected.Rows.Cast<DataGridViewRow>().Select(r => new ParameterInfoRename(
                (string)r.Cells["Prefix"].Value ?? "", (string)r.Cells["Postfix"].Value ?? "",
                AllParameters.First(a => a.ParameterInfo.Name == (string)r.Cells["Parameter"].Value).ParameterInfo)).ToList();
            ApplicationData.SerializeXml(SelectedParametersForNumbering, _configurationFile);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
