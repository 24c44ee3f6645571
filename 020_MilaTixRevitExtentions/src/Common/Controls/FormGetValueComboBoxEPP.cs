/*
 * Asks the user for one value whose kind comes from a Type: a boolean gets a checkbox, and text
 * and numbers get a text box. The typed constructors chain down to the parameterless one, which
 * builds the controls and hooks localization and F1 help, and then make one control visible. OK
 * validates the text box and, if it passes, stores the value as text in ReturnValue and closes
 * with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Ac.Mui;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Utilities.AppDomainUtils;
using Microsoft.VisualBasic;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    public class FormGetValueComboBoxEPP : Form, IF1Help
    {
        private Type _type;

        private string _typeString;

        /// <summary>
        /// Set only when OK passes validation; a boolean becomes "True" or "False" through
        /// bool.ToString, and Cancel leaves it as it was.
        /// </summary>
        public string ReturnValue = "";

        /// <summary>
        /// Read when validation runs, so a caller sets it before showing the dialog.
        /// </summary>
        public int digitsAfterDecimal = 2;

        private const double DOUBLE_MIN_VALUE = -1E+18;

        private const double DOUBLE_MAX_VALUE = 1E+18;

        private IContainer components;

        private TableLayoutPanel tableLayoutPanel1;

        private Button buttonOK;

        private Button buttonCancel;

        public ComboBox comboBoxValues;

        public Label labelValueSelectComboBox;

        public Label labelValue;

        internal TextBox tbValue;

        internal CheckBox checkBoxValue;

        public FormGetValueComboBoxEPP()
        {
            InitializeComponent();
            if (!base.DesignMode)
            {
                Localization.SetControlsText(this);
                base.HelpRequested -= OpenHelp;
                base.HelpRequested += OpenHelp;
            }
        }

        public FormGetValueComboBoxEPP(string formCaption, Type valueType, string labelCaption)
            : this(formCaption, valueType)
        {
            // The label is made visible only for text and number types, so with a boolean this
            // caption stays hidden.
            labelValue.Text = labelCaption;
        }

        /// <summary>
        /// The cell's ValueType picks the control, and a null cell throws before any chained
        /// constructor runs.
        /// </summary>
        public FormGetValueComboBoxEPP(string formCaption, DataGridViewCell oCell1)
            : this(formCaption, oCell1.ValueType)
        {
        }

        public FormGetValueComboBoxEPP(string formCaption, Type valueType)
            : this()
        {
            _type = valueType;
            _typeString = _type.ToString();
            // Type.ToString gives the full name, so typeof(int) yields "System.Int32". A type not
            // listed here shows neither control, and OK then returns an empty ReturnValue.
            switch (_typeString)
            {
                case "System.Boolean":
                    checkBoxValue.Visible = true;
                    checkBoxValue.Focus();
                    checkBoxValue.Select();
                    break;
                case "System.String":
                case "System.Double":
                case "System.Int32":
                case "System.Int16":
                case "System.Integer":
                    labelValue.Visible = true;
                    tbValue.Visible = true;
                    tbValue.Focus();
                    tbValue.Select();
                    break;
            }
            Text = formCaption;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // A failed check keeps the dialog open.
            if (!CheckFields(true))
            {
                return;
            }
            switch (_typeString)
            {
                case "System.Boolean":
                    ReturnValue = checkBoxValue.Checked.ToString();
                    break;
                case "System.String":
                case "System.Double":
                case "System.Int32":
                case "System.Int16":
                case "System.Integer":
                    ReturnValue = tbValue.Text;
                    break;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private bool CheckFields(bool showError)
        {
            bool flag = true;
            return flag & CheckField(tbValue, showError);
        }

        private bool CheckField(TextBox ctrl, bool showError)
        {
            // A hidden text box means a boolean or an unlisted type, so there is nothing to check.
            if (!ctrl.Visible)
            {
                return true;
            }
            TriState triState = TriState.UseDefault;
            if (showError)
            {
                triState = TriState.True;
            }
            if (ctrl.Name == "tbValue")
            {
                switch (_typeString)
                {
                    case "System.Double":
                        // A double must lie within ±1E+18, with digitsAfterDecimal passed as the
                        // decimal count. The integer types use zero decimals; Int16 keeps to its own
                        // range and the others use ±1E+08.
                        return MyGUI.CheckNumber(ref ctrl, -1E+18, 1E+18, triState, digitsAfterDecimal);
                    case "System.Int16":
                        return MyGUI.CheckNumber(ref ctrl, short.MinValue, short.MaxValue, triState, 0);
                    case "System.Int32":
                    case "System.Integer":
                        return MyGUI.CheckNumber(ref ctrl, -1E+08, 1E+08, triState, 0);
                    default:
                        return true;
                }
            }
            // Any other control name is reported in a message box and fails the check.
            Interaction.MsgBox("Error: CheckField: field '" + ctrl.Name + "' not supported", MsgBoxStyle.Exclamation, "CheckFieldError");
            return false;
        }

        private void tbValue_Leave(object sender, EventArgs e)
        {
            TextBox ctrl = sender as TextBox;
            // Runs silently when focus leaves the box, and the result is ignored, so OK checks the
            // value again.
            CheckField(ctrl, false);
        }

        private void FormGetValue_Load(object sender, EventArgs e)
        {
            // comboBoxValues is public, so a caller fills it before the form loads, and an empty
            // list is disabled.
            if (comboBoxValues != null && comboBoxValues.Items.Count == 0)
            {
                comboBoxValues.Enabled = false;
            }
            MyGUI.SetFormLocationByMouse(this);
        }

        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Through AcceptButton, Enter runs buttonOK_Click and its validation. Through CancelButton
        /// and buttonCancel's DialogResult, Esc closes the dialog with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            buttonOK = new Button();
            buttonCancel = new Button();
            comboBoxValues = new ComboBox();
            labelValueSelectComboBox = new Label();
            labelValue = new Label();
            tbValue = new TextBox();
            checkBoxValue = new CheckBox();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            tableLayoutPanel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(buttonOK, 0, 0);
            tableLayoutPanel1.Controls.Add(buttonCancel, 1, 0);
            tableLayoutPanel1.Location = new System.Drawing.Point(38, 70);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new System.Drawing.Size(152, 36);
            tableLayoutPanel1.TabIndex = 9;
            buttonOK.AutoSize = true;
            buttonOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonOK.Location = new System.Drawing.Point(3, 3);
            buttonOK.MinimumSize = new System.Drawing.Size(70, 23);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(70, 30);
            buttonOK.TabIndex = 0;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += buttonOK_Click;
            buttonCancel.AutoSize = true;
            buttonCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(79, 3);
            buttonCancel.MinimumSize = new System.Drawing.Size(70, 23);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(70, 30);
            buttonCancel.TabIndex = 0;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            comboBoxValues.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboBoxValues.DropDownHeight = 200;
            comboBoxValues.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxValues.FormattingEnabled = true;
            comboBoxValues.IntegralHeight = false;
            comboBoxValues.Location = new System.Drawing.Point(16, 34);
            comboBoxValues.Name = "comboBoxValues";
            comboBoxValues.Size = new System.Drawing.Size(171, 28);
            comboBoxValues.TabIndex = 10;
            labelValueSelectComboBox.AutoSize = true;
            labelValueSelectComboBox.Location = new System.Drawing.Point(12, 9);
            labelValueSelectComboBox.Name = "labelValueSelectComboBox";
            labelValueSelectComboBox.Size = new System.Drawing.Size(187, 20);
            labelValueSelectComboBox.TabIndex = 11;
            labelValueSelectComboBox.Text = "Shared parameter group:";
            labelValueSelectComboBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            labelValue.Location = new System.Drawing.Point(14, 217);
            labelValue.Name = "labelValue";
            labelValue.Size = new System.Drawing.Size(173, 20);
            labelValue.TabIndex = 7;
            labelValue.Text = "Label1";
            labelValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            labelValue.Visible = false;
            tbValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbValue.Location = new System.Drawing.Point(16, 240);
            tbValue.Name = "tbValue";
            tbValue.Size = new System.Drawing.Size(173, 26);
            tbValue.TabIndex = 8;
            tbValue.Visible = false;
            tbValue.Leave += tbValue_Leave;
            checkBoxValue.AutoSize = true;
            checkBoxValue.Location = new System.Drawing.Point(18, 241);
            checkBoxValue.Name = "checkBoxValue";
            checkBoxValue.Size = new System.Drawing.Size(116, 24);
            checkBoxValue.TabIndex = 6;
            checkBoxValue.Text = "CheckBox1";
            checkBoxValue.UseVisualStyleBackColor = true;
            checkBoxValue.Visible = false;
            base.AcceptButton = buttonOK;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            base.CancelButton = buttonCancel;
            base.ClientSize = new System.Drawing.Size(202, 113);
            base.Controls.Add(labelValueSelectComboBox);
            base.Controls.Add(comboBoxValues);
            base.Controls.Add(tableLayoutPanel1);
            base.Controls.Add(checkBoxValue);
            base.Controls.Add(tbValue);
            base.Controls.Add(labelValue);
            base.Name = "FormGetValueComboBoxEPP";
            base.ShowIcon = false;
            Text = "FormGetValue";
            base.Load += FormGetValue_Load;
            base.HelpRequested += OpenHelp;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
