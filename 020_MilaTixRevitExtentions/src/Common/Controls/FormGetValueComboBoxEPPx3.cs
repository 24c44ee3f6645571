/*
 * Shows a small dialog that collects one value whose kind comes from a .NET Type: a check box for
 * Boolean, a text box for String, Double and the integer kinds. The full type name, stored once in
 * _typeString by the constructor, decides three things: which editor is shown, which range check
 * applies, and which control OK reads. OK runs the range check with errors shown, then writes the
 * value as a string into ReturnValue and closes with DialogResult.OK. Leaving the text box runs
 * the same check quietly. The three public combo boxes are filled by callers; the first is
 * disabled on load when it has no items.
 */
using Ac.Mui;
using MilaTix.Utilities.AppDomainUtils;
using Microsoft.VisualBasic;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using ComboBox = System.Windows.Forms.ComboBox;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    public class FormGetValueComboBoxEPPx3 : Form, Extentions.Utilities.IF1Help
    {
        /// <summary>
        /// Range passed to the number check for Double values; integer kinds use ±1e8 instead.
        /// </summary>
        const double DOUBLE_MIN_VALUE = -1e18;
        const double DOUBLE_MAX_VALUE = 1e18;
        public string ReturnValue = "";
        /// <summary>
        /// Decimal places allowed for Double input; integer kinds always pass 0.
        /// </summary>
        public int digitsAfterDecimal = 2;
        Type _type;
        string _typeString;

        public FormGetValueComboBoxEPPx3()
        {
            InitializeComponent();
            if (!DesignMode)
            {
                // Runs before the typed constructors' bodies, so the caption and label text they
                // set afterwards replace any localized text.
                Localization.SetControlsText(this);
                HelpRequested -= new HelpEventHandler (OpenHelp);
                HelpRequested += new HelpEventHandler (OpenHelp);
            }
        }

        public FormGetValueComboBoxEPPx3(string formCaption, Type valueType, string labelCaption)
            : this(formCaption, valueType)
        {
            labelValue.Text = labelCaption;
        }

        public FormGetValueComboBoxEPPx3(string formCaption, Type valueType) :
            this()
        {

            // valueType must not be null, or the ToString call below throws.
            _type = valueType;

            _typeString = _type.ToString();

            // For any type name not listed here, neither editor becomes visible and OK leaves
            // ReturnValue as an empty string.
            switch (_typeString)
            {
                case "System.Boolean":
                    // tbValue stays hidden in this case, so CheckField treats it as valid.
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
            this.Text = formCaption;
        }

        /// <summary>
        /// Takes the editor kind from the cell's ValueType; oCell1 must not be null.
        /// </summary>
        public FormGetValueComboBoxEPPx3(string formCaption, DataGridViewCell oCell1) :
            this(formCaption, oCell1.ValueType)
        {
        }


        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (!CheckFields(true))
            {
                return;
            }

            switch (_typeString)
            {
                case "System.Boolean":
                    // Stored as "True" or "False".
                    ReturnValue = checkBoxValue.Checked.ToString();
                    break;
                case "System.String":
                case "System.Double":
                case "System.Int32":
                case "System.Int16":
                case "System.Integer":
                    ReturnValue = tbValue.Text;
                    break;
                default:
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
            bool checkFieldResult = true;

            // Uses &= so further fields can be added and any single failure makes the result
            // false.
            checkFieldResult &= CheckField(tbValue, showError);

            return checkFieldResult;
        }

        private bool CheckField(TextBox ctrl, bool showError)
        {
            bool result = false;
            // A hidden text box (Boolean or unlisted types) always passes.
            if (!ctrl.Visible) { return true; }
            TriState showErrorValue = TriState.UseDefault;
            if (result)
            {
                showErrorValue = TriState.False;
            }
            // With showError true, TriState.True is passed; otherwise TriState.UseDefault is
            // passed.
            if (showError)
            {
                showErrorValue = TriState.True;
            }
            // Only tbValue is handled; any other control gets a message box and fails.
            if (ctrl.Name == "tbValue")
            {
                switch (_typeString)
                {
                    case "System.Double":
                        return MyGUI.CheckNumber(ref ctrl, DOUBLE_MIN_VALUE, DOUBLE_MAX_VALUE, showErrorValue, digitsAfterDecimal);
                    case "System.Int16":
                        return MyGUI.CheckNumber(ref ctrl, short.MinValue, short.MaxValue, showErrorValue, 0);
                    case "System.Int32":
                    case "System.Integer":
                        // Int32 gets a ±1e8 range, with 0 decimals.
                        return MyGUI.CheckNumber(ref ctrl, -1e8, 1e8, showErrorValue, 0);
                }
                // String input passes without any check.
                return true;
            }
            Interaction.MsgBox("Error: CheckField: field '" + ctrl.Name + "' not supported",
            MsgBoxStyle.Exclamation, "CheckFieldError");
            return false;
        }

        private void tbValue_Leave(object sender, EventArgs e)
        {
            TextBox currentCtrl = sender as TextBox;
            // The result is ignored, so focus can leave with an invalid value; OK checks it again
            // with errors shown.
            CheckField(currentCtrl, false);
        }

        private void FormGetValue_Load(object sender, EventArgs e)
        {
            if (comboBoxValues != null)
            {
                if (comboBoxValues.Items.Count == 0)
                {
                    comboBoxValues.Enabled = false;
                }
            }

           MyGUI.SetFormLocationByMouse(this);
        }

        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.comboBoxValues = new System.Windows.Forms.ComboBox();
            this.labelValueSelectComboBox = new System.Windows.Forms.Label();
            this.labelValue = new System.Windows.Forms.Label();
            this.tbValue = new System.Windows.Forms.TextBox();
            this.checkBoxValue = new System.Windows.Forms.CheckBox();
            this.comboBoxValues1 = new System.Windows.Forms.ComboBox();
            this.labelValueSelectComboBox1 = new System.Windows.Forms.Label();
            this.comboBoxValues2 = new System.Windows.Forms.ComboBox();
            this.labelValueSelectComboBox2 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.buttonOK, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(91, 157);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(152, 29);
            this.tableLayoutPanel1.TabIndex = 9;
            // 
            // buttonOK
            // 
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new System.Drawing.Point(3, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(70, 23);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(70, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(79, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(70, 23);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(70, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // comboBoxValues
            // 
            this.comboBoxValues.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxValues.DropDownHeight = 200;
            this.comboBoxValues.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxValues.FormattingEnabled = true;
            this.comboBoxValues.IntegralHeight = false;
            this.comboBoxValues.Location = new System.Drawing.Point(16, 32);
            this.comboBoxValues.Name = "comboBoxValues";
            this.comboBoxValues.Size = new System.Drawing.Size(224, 21);
            this.comboBoxValues.TabIndex = 10;
            // 
            // labelValueSelectComboBox
            // 
            this.labelValueSelectComboBox.Location = new System.Drawing.Point(12, 9);
            this.labelValueSelectComboBox.Name = "labelValueSelectComboBox";
            this.labelValueSelectComboBox.Size = new System.Drawing.Size(173, 20);
            this.labelValueSelectComboBox.TabIndex = 11;
            this.labelValueSelectComboBox.Text = "Shared parameter group:";
            this.labelValueSelectComboBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelValue
            // 
            this.labelValue.Location = new System.Drawing.Point(14, 217);
            this.labelValue.Name = "labelValue";
            this.labelValue.Size = new System.Drawing.Size(173, 20);
            this.labelValue.TabIndex = 7;
            this.labelValue.Text = "Label1";
            this.labelValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelValue.Visible = false;
            // 
            // tbValue
            // 
            this.tbValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbValue.Location = new System.Drawing.Point(16, 240);
            this.tbValue.Name = "tbValue";
            this.tbValue.Size = new System.Drawing.Size(226, 20);
            this.tbValue.TabIndex = 8;
            this.tbValue.Visible = false;
            this.tbValue.Leave += new System.EventHandler(this.tbValue_Leave);
            // 
            // checkBoxValue
            // 
            this.checkBoxValue.AutoSize = true;
            this.checkBoxValue.Location = new System.Drawing.Point(18, 241);
            this.checkBoxValue.Name = "checkBoxValue";
            this.checkBoxValue.Size = new System.Drawing.Size(81, 17);
            this.checkBoxValue.TabIndex = 6;
            this.checkBoxValue.Text = "CheckBox1";
            this.checkBoxValue.UseVisualStyleBackColor = true;
            this.checkBoxValue.Visible = false;
            // 
            // comboBoxValues1
            // 
            this.comboBoxValues1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxValues1.DropDownHeight = 200;
            this.comboBoxValues1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxValues1.FormattingEnabled = true;
            this.comboBoxValues1.IntegralHeight = false;
            this.comboBoxValues1.Location = new System.Drawing.Point(16, 80);
            this.comboBoxValues1.Name = "comboBoxValues1";
            this.comboBoxValues1.Size = new System.Drawing.Size(224, 21);
            this.comboBoxValues1.TabIndex = 10;
            // 
            // labelValueSelectComboBox1
            // 
            this.labelValueSelectComboBox1.Location = new System.Drawing.Point(12, 57);
            this.labelValueSelectComboBox1.Name = "labelValueSelectComboBox1";
            this.labelValueSelectComboBox1.Size = new System.Drawing.Size(173, 20);
            this.labelValueSelectComboBox1.TabIndex = 11;
            this.labelValueSelectComboBox1.Text = "Shared parameter group:";
            this.labelValueSelectComboBox1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxValues2
            // 
            this.comboBoxValues2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxValues2.DropDownHeight = 200;
            this.comboBoxValues2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxValues2.FormattingEnabled = true;
            this.comboBoxValues2.IntegralHeight = false;
            this.comboBoxValues2.Location = new System.Drawing.Point(16, 126);
            this.comboBoxValues2.Name = "comboBoxValues2";
            this.comboBoxValues2.Size = new System.Drawing.Size(224, 21);
            this.comboBoxValues2.TabIndex = 10;
            // 
            // labelValueSelectComboBox2
            // 
            this.labelValueSelectComboBox2.Location = new System.Drawing.Point(12, 103);
            this.labelValueSelectComboBox2.Name = "labelValueSelectComboBox2";
            this.labelValueSelectComboBox2.Size = new System.Drawing.Size(173, 20);
            this.labelValueSelectComboBox2.TabIndex = 11;
            this.labelValueSelectComboBox2.Text = "Shared parameter group:";
            this.labelValueSelectComboBox2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FormGetValueComboBoxEPPx3
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(255, 193);
            this.Controls.Add(this.labelValueSelectComboBox2);
            this.Controls.Add(this.labelValueSelectComboBox1);
            this.Controls.Add(this.labelValueSelectComboBox);
            this.Controls.Add(this.comboBoxValues2);
            this.Controls.Add(this.comboBoxValues1);
            this.Controls.Add(this.comboBoxValues);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.checkBoxValue);
            this.Controls.Add(this.tbValue);
            this.Controls.Add(this.labelValue);
            this.Name = "FormGetValueComboBoxEPPx3";
            this.ShowIcon = false;
            this.Text = "FormGetValue";
            this.Load += new System.EventHandler(this.FormGetValue_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OpenHelp);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Public so callers can fill the items and set labels before the form is shown.
        /// </summary>
        public System.Windows.Forms.ComboBox comboBoxValues;
        public System.Windows.Forms.Label labelValueSelectComboBox;
        public System.Windows.Forms.Label labelValue;
        internal System.Windows.Forms.TextBox tbValue;
        internal System.Windows.Forms.CheckBox checkBoxValue;
        public System.Windows.Forms.ComboBox comboBoxValues1;
        public System.Windows.Forms.Label labelValueSelectComboBox1;
        public System.Windows.Forms.ComboBox comboBoxValues2;
        public System.Windows.Forms.Label labelValueSelectComboBox2;
    }
}
