using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.Forms
{
    /// <summary>
    /// Picks a type of a category for elements to be given (replace type): the category's types that every one of the
    /// elements can take, by family and type name. OK sets SelectedElementId to the type of the current row.
    /// </summary>
    public class CategoryBrowserForm : Form
    {
        public DataGridView dataGridTypes;
        private readonly CheckBox _checkBoxKeepOldDimensions;
        private readonly Button _buttonEditFamily;
        private readonly Button _buttonOk;
        private readonly Button _buttonClose;

        /// <summary>The type picked; null until OK.</summary>
        public ElementId SelectedElementId { get; private set; }

        public CategoryBrowserForm()
        {
            Width = 500;
            Height = 400;
            dataGridTypes = new DataGridView
            {
                Name = "dataGridTypes",
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                MultiSelect = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 35, FlowDirection = FlowDirection.RightToLeft };
            _buttonClose = new Button { Name = "buttonClose", Text = Ac.Mui.Localization.GetString("buttonCancel"), DialogResult = DialogResult.Cancel };
            _buttonOk = new Button { Name = "buttonOk", Text = Ac.Mui.Localization.GetString("buttonOK") };
            _buttonOk.Click += (s, e) => AcceptCurrentRow();
            _buttonEditFamily = new Button { Name = "buttonEditFamily", Text = Ac.Mui.Localization.GetString("buttonEditFamily"), Visible = false };
            _checkBoxKeepOldDimensions = new CheckBox { Name = "checkBoxKeepOldDimensions", Text = Ac.Mui.Localization.GetString("checkBoxKeepOldDimensions") };
            panel.Controls.AddRange(new Control[] { _buttonClose, _buttonOk, _buttonEditFamily, _checkBoxKeepOldDimensions });
            Controls.Add(dataGridTypes);
            Controls.Add(panel);
            CancelButton = _buttonClose;
        }

        public void ShowKeepOldDimensionsCheckBox(bool visible) => _checkBoxKeepOldDimensions.Visible = visible;

        public void buttonEditFamilySetVisible(bool visible) => _buttonEditFamily.Visible = visible;

        public void buttonCloseVisible(bool visible) => _buttonClose.Visible = visible;

        public void buttonOkVisible(bool visible) => _buttonOk.Visible = visible;

        /// <summary>Lists the category's types that all the elements can take (their current ones too).</summary>
        public void InitializeForTypeChange(UIApplication uiApp, ElementId categoryId, List<Element> elements)
        {
            Document document = uiApp.ActiveUIDocument.Document;
            DataTable types = new DataTable();
            types.Columns.Add("Family", typeof(string));
            types.Columns.Add("Type", typeof(string));
            types.Columns.Add("TypeId", typeof(ElementId));
            foreach (ElementType type in new FilteredElementCollector(document).OfCategoryId(categoryId).WhereElementIsElementType().Cast<ElementType>()
                .Where(t => elements.All(e => e.IsValidType(t.Id))).OrderBy(t => t.FamilyName).ThenBy(t => t.Name))
            {
                types.Rows.Add(type.FamilyName, type.Name, type.Id);
            }
            dataGridTypes.DataSource = types;
            dataGridTypes.DataBindingComplete += (s, e) => dataGridTypes.Columns["TypeId"].Visible = false;
        }

        private void AcceptCurrentRow()
        {
            SelectedElementId = dataGridTypes.CurrentRow?.Cells["TypeId"].Value as ElementId;
            DialogResult = SelectedElementId == null ? DialogResult.None : DialogResult.OK;
        }
    }
}
