using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Ac.Mui;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Asks for one value of a grid cell's type (the cell's value is proposed): text, a number or Yes/No. OK is
    /// refused while the text is not a value of that type.
    /// </summary>
    public class FormGetValue : Form
    {
        private readonly Type _valueType;
        private readonly TextBox textBoxValue;
        private readonly CheckBox checkBoxValue;

        public FormGetValue(string caption, DataGridViewCell cell)
        {
            _valueType = cell.ValueType ?? typeof(string);
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(320, 96);

            Label labelName = new Label { Name = "labelName", Text = cell.OwningColumn != null ? cell.OwningColumn.HeaderText : string.Empty, Left = 12, Top = 12, Width = 296 };
            textBoxValue = new TextBox { Name = "textBoxValue", Left = 12, Top = 32, Width = 296 };
            checkBoxValue = new CheckBox { Name = "checkBoxValue", Left = 12, Top = 32, Width = 296, Text = labelName.Text };
            bool isBool = _valueType == typeof(bool);
            textBoxValue.Visible = !isBool;
            checkBoxValue.Visible = isBool;
            object value = cell.Value;
            if (isBool)
                checkBoxValue.Checked = value is bool b && b;
            else if (value != null && value != DBNull.Value)
                textBoxValue.Text = Convert.ToString(value, CultureInfo.CurrentCulture);

            Button buttonOK = new Button { Name = "buttonOK", Text = Localization.GetString("buttonOK", "OK"), Left = 152, Top = 64, Width = 75 };
            Button buttonCancel = new Button { Name = "buttonCancel", Text = Localization.GetString("buttonCancel", "Cancel"), Left = 233, Top = 64, Width = 75, DialogResult = DialogResult.Cancel };
            buttonOK.Click += buttonOK_Click;
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[] { labelName, textBoxValue, checkBoxValue, buttonOK, buttonCancel });
        }

        /// <summary>The value as typed (for Yes/No "True" or "False").</summary>
        public string ReturnValue { get; private set; }
        /// <summary>The value as the cell's type.</summary>
        public object ReturnValueObject { get; private set; }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (_valueType == typeof(bool))
            {
                ReturnValueObject = checkBoxValue.Checked;
                ReturnValue = checkBoxValue.Checked.ToString();
            }
            else
            {
                try
                {
                    ReturnValueObject = _valueType == typeof(string) || _valueType == typeof(object) ? textBoxValue.Text
                        : TypeDescriptor.GetConverter(_valueType).ConvertFromString(null, CultureInfo.CurrentCulture, textBoxValue.Text);
                }
                catch (Exception)
                {
                    MessageBox.Show(this, Localization.GetString("messageEnterValidValue", "Enter a valid value."), Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                ReturnValue = textBoxValue.Text;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
