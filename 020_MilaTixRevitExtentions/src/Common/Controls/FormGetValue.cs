using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Ac.Mui;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Asks for one value of a type (a grid cell's, or a given one): a check box for a yes/no value, else a text box.
    /// OK takes the value when it reads as that type (ReturnValue, ReturnValueObject), else says so and stays open.
    /// </summary>
    public class FormGetValue : Form
    {
        private Type _valueType;
        public TextBox tbValue;
        public Label labelValue;
        public Button buttonOK;
        public Button buttonCancel;
        private readonly CheckBox checkBoxValue;
        public string ReturnValue = "";

        /// <summary>The value's type is the column's (a bound cell's own ValueType may read Object).</summary>
        public FormGetValue(string caption, DataGridViewCell cell)
            : this(caption, cell.OwningColumn?.ValueType ?? cell.ValueType ?? typeof(string), cell.OwningColumn != null ? cell.OwningColumn.HeaderText : string.Empty)
        {
            object value = cell.Value;
            if (_valueType == typeof(bool))
                checkBoxValue.Checked = value is bool b && b;
            else if (value != null && value != DBNull.Value)
                tbValue.Text = Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        private Autodesk.Revit.DB.Units _units;
        private Autodesk.Revit.DB.ForgeTypeId _spec;

        /// <summary>
        /// A value for a parameter of that storage: text as typed, a whole number, or a number in the display units of
        /// the parameter's spec (given back in internal units).
        /// </summary>
        public FormGetValue(string caption, DataGridViewCell cell, Autodesk.Revit.DB.StorageType storageType, Autodesk.Revit.DB.Units units, Autodesk.Revit.DB.ForgeTypeId spec)
            : this(caption, cell)
        {
            _valueType = storageType == Autodesk.Revit.DB.StorageType.Double ? typeof(double) : storageType == Autodesk.Revit.DB.StorageType.Integer ? typeof(int) : typeof(string);
            _units = units;
            _spec = spec;
        }

        /// <summary>Asks for a value of the type, with the caption as its label.</summary>
        public FormGetValue(string caption, Type type) : this(caption, type, caption)
        {
        }

        public FormGetValue(string caption, Type type, string label)
        {
            _valueType = type ?? typeof(string);
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(320, 96);

            labelValue = new Label { Name = "labelName", Text = label, Left = 12, Top = 12, Width = 296 };
            tbValue = new TextBox { Name = "textBoxValue", Left = 12, Top = 32, Width = 296 };
            checkBoxValue = new CheckBox { Name = "checkBoxValue", Left = 12, Top = 32, Width = 296, Text = label };
            bool isBool = _valueType == typeof(bool);
            tbValue.Visible = !isBool;
            checkBoxValue.Visible = isBool;

            buttonOK = new Button { Name = "buttonOK", Text = Localization.GetString("buttonOK", "OK"), Left = 152, Top = 64, Width = 75 };
            buttonCancel = new Button { Name = "buttonCancel", Text = Localization.GetString("buttonCancel", "Cancel"), Left = 233, Top = 64, Width = 75, DialogResult = DialogResult.Cancel };
            buttonOK.Click += buttonOK_Click;
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[] { labelValue, tbValue, checkBoxValue, buttonOK, buttonCancel });
        }

        public object ReturnValueObject { get; private set; }

        /// <summary>Starts the box with a text, selected for typing over.</summary>
        public void SetDefaultValueString(string value)
        {
            tbValue.Text = value ?? "";
            tbValue.SelectAll();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (_valueType == typeof(bool))
            {
                ReturnValueObject = checkBoxValue.Checked;
                ReturnValue = checkBoxValue.Checked.ToString();
            }
            else
            {
                if (_units != null && _valueType == typeof(double))
                {
                    if (!MilaTix.Revit.UnitUtilities.MyUnit.ConvertToApiFromVisibleStringValue(tbValue.Text, _units, _spec, out var api))
                    {
                        MessageBox.Show(this, Localization.GetString("messageEnterValidValue", "Enter a valid value."), Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                    ReturnValueObject = api;
                }
                else try
                {
                    ReturnValueObject = _valueType == typeof(string) || _valueType == typeof(object) ? tbValue.Text
                        : TypeDescriptor.GetConverter(_valueType).ConvertFromString(null, CultureInfo.CurrentCulture, tbValue.Text);
                }
                catch (Exception)
                {
                    MessageBox.Show(this, Localization.GetString("messageEnterValidValue", "Enter a valid value."), Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                ReturnValue = tbValue.Text;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
