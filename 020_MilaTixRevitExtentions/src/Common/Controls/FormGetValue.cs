using System;
using System.Globalization;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>Asks for one value of a type: OK takes the text when it reads as that type (ReturnValue), else says so.</summary>
    public class FormGetValue : Form
    {
        private readonly Type _type;
        public TextBox tbValue;
        public Label labelValue;
        public Button buttonOK;
        public Button buttonCancel;
        public string ReturnValue = "";

        public FormGetValue(string caption, Type type, string label)
        {
            _type = type ?? typeof(string);
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            labelValue = new Label { Text = label, AutoSize = true, Dock = DockStyle.Top };
            tbValue = new TextBox { Dock = DockStyle.Top, Width = 260 };
            buttonOK = new Button { Text = "OK", AutoSize = true };
            buttonCancel = new Button { Text = "Cancel", AutoSize = true, DialogResult = DialogResult.Cancel };
            buttonOK.Click += buttonOK_Click;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOK);
            Controls.Add(tbValue);
            Controls.Add(labelValue);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(280, 90);
        }

        /// <summary>Starts the box with a text, selected for typing over.</summary>
        public void SetDefaultValueString(string value)
        {
            tbValue.Text = value ?? "";
            tbValue.SelectAll();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            var text = tbValue.Text;
            bool ok = _type == typeof(string)
                || (_type == typeof(int) && int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out _))
                || (_type == typeof(double) && double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out _))
                || (_type == typeof(bool) && bool.TryParse(text, out _));
            if (!ok)
            {
                MessageBox.Show(Ac.Mui.Localization.GetString("messageInvalidValue"), Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            ReturnValue = text;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
