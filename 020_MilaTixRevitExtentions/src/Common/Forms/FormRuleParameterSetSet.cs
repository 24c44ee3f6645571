/*
 * Shows a dialog with one editor control per rule parameter set in a RuleParameterSetSet, over a
 * multi-configuration control and OK/Cancel buttons. On load, items are matched by index to the
 * designer's hidden controls named ruleParameterSetControl0, 1 and 2. Each matched control is
 * shown, filled and recorded. On OK, RefreshSets hands each recorded control back to its item's
 * Refresh together with the Revit document. The dialog closes only if every item accepts its
 * control. CloseDataRefresh offers a separate exit that sets ExitCode instead of DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Serializations.RuleParameters;
using MilaTix.Global;
using MilaTix.Revit.Extentions.Common.Interfaces;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Utilities;
using MilaTix.Utilities.AppDomainUtils;
using Document = Autodesk.Revit.DB.Document;

namespace MilaTix.Revit.Extentions.Common.Forms
{
    public class FormRuleParameterSetSet : Form, IExitCodes, IF1Help
    {
        #region Fields
        /// <summary>
        /// Set here only by CloseDataRefresh; the OK and Cancel paths set DialogResult instead.
        /// </summary>
        public FormExitCodes ExitCode;
        public RuleParameterSetSet RuleParameterSetSet;
        public System.Drawing.Point PrevLocation;
        /// <summary>
        /// Filled in item order during load, so entry i is the control for
        /// RuleParameterSetSet.Items[i]; RefreshSets depends on that pairing.
        /// </summary>
        private List<RuleParameterSetControl> _ruleParameterSetControls;
        private Document _document;
        private System.ComponentModel.IContainer components;
        public TableLayoutPanel tableLayoutPanelMain;
        public TableLayoutPanel TableLayoutPanel1;
        public Button buttonCancel;
        public Button buttonOK;
        public TableLayoutPanel tableLayoutPanelParameterSets;
        public RuleParameterSetControl ruleParameterSetControl0;
        public RuleParameterSetControl ruleParameterSetControl1;
        public RuleParameterSetControl ruleParameterSetControl2;
        public ControlMulticonfiguration controlMulticonfiguration;
        #endregion

        #region Constructors

        /// <summary>
        /// Shared by the public constructor. Localization and the F1 help hook run only at run
        /// time, not in the designer.
        /// </summary>
        private FormRuleParameterSetSet()
        {
            InitializeComponent();

            if (!DesignMode)
            {
                Ac.Mui.Localization.SetControlsText(this);
                HelpRequested += OpenHelp;
            }
        }

        /// <summary>
        /// Only stores its inputs. Controls are filled later, in the Load handler, because the
        /// control lookup needs the designer-built layout.
        /// </summary>
        public FormRuleParameterSetSet(string formCaption, RuleParameterSetSet ruleParameterSetSet, Document document) : this()
        {
            Text = formCaption;
            _ruleParameterSetControls = new List<RuleParameterSetControl>();
            RuleParameterSetSet = ruleParameterSetSet;
            _document = document;
        }
        #endregion

        #region Data
        /// <summary>
        /// Looks up the control for each item by name. Only indices 0 to 2 exist in the designer
        /// layout. An index with no matching control is skipped and adds nothing to the list.
        /// </summary>
        private void SetRuleParameterSetSetData()
        {
            for (int i = 0; i < RuleParameterSetSet.Items.Count; i++)
            {
                // For example, item 1 maps to the control named "ruleParameterSetControl1".
                var cont = GuiControlUtils.GetControlByName(tableLayoutPanelParameterSets, $"ruleParameterSetControl{i}");
                if (cont != null)
                {
                    if (cont is RuleParameterSetControl control)
                    {
                        cont.Visible = true;
                        control.Init(RuleParameterSetSet.Items[i]);
                        control.SetData();
                        // Adding in loop order keeps list index equal to item index.
                        _ruleParameterSetControls.Add(control);
                    }
                }
            }
        }
        #endregion

        #region Handle Events
        /// <summary>
        /// A failed refresh leaves the dialog open so the user can correct the input.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (RefreshSets())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Validates the data sources with respect to the data sets
        /// </summary>
        public bool RefreshSets()
        {
            try
            {
                for (int i = 0; i < RuleParameterSetSet.Items.Count; i++)
                {
                    // Stops at the first item whose Refresh returns false, and items after it are
                    // not refreshed.
                    if (!RuleParameterSetSet.Items[i].Refresh(_ruleParameterSetControls[i], _document))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including one from indexing the control list, is shown to the
                // user with the form caption as title and turns into a false result.
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

        #region Help
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }
        #endregion

        private void FormRuleParameterSetSet_Load(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                SetRuleParameterSetSetData();
                // A saved X of 0 or less counts as no saved position, so the form is placed by the
                // mouse instead.
                if (PrevLocation.X > 0)
                {
                    Location = PrevLocation;
                }
                else
                {
                    MyGUI.SetFormLocationByMouse(this);
                }
            }
        }

        /// <summary>
        /// Closes without setting DialogResult, so callers must read ExitCode to recognise this
        /// exit.
        /// </summary>
        public void CloseDataRefresh()
        {
            ExitCode = FormExitCodes.DataRefresh;
            Close();
        }

        public void SetControlMulticonfigurationWidth(int delta)
        {
            // Changes of 10 or less are ignored. For example, a delta of 25 widens both the
            // control and its saved-configuration combo box by 25.
            if (delta > 10)
            {
                controlMulticonfiguration.Width += delta;
                controlMulticonfiguration._comboBoxSavedConfiguration.Width += delta;
            }
        }

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new TableLayoutPanel();
            this.TableLayoutPanel1 = new TableLayoutPanel();
            this.buttonCancel = new Button();
            this.buttonOK = new Button();
            this.tableLayoutPanelParameterSets = new TableLayoutPanel();
            this.ruleParameterSetControl0 = new RuleParameterSetControl();
            this.ruleParameterSetControl1 = new RuleParameterSetControl();
            this.ruleParameterSetControl2 = new RuleParameterSetControl();
            this.controlMulticonfiguration = new ControlMulticonfiguration();
            this.tableLayoutPanelMain.SuspendLayout();
            this.TableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanelParameterSets.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelMain.ColumnCount = 1;
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Controls.Add(this.TableLayoutPanel1, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelParameterSets, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.controlMulticonfiguration, 0, 0);
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 3;
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(549, 545);
            this.tableLayoutPanelMain.TabIndex = 0;
            // 
            // TableLayoutPanel1
            // 
            this.TableLayoutPanel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.TableLayoutPanel1.AutoSize = true;
            this.TableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.TableLayoutPanel1.ColumnCount = 2;
            this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.TableLayoutPanel1.Controls.Add(this.buttonCancel, 1, 0);
            this.TableLayoutPanel1.Controls.Add(this.buttonOK, 0, 0);
            this.TableLayoutPanel1.Location = new System.Drawing.Point(414, 513);
            this.TableLayoutPanel1.Name = "TableLayoutPanel1";
            this.TableLayoutPanel1.RowCount = 1;
            this.TableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.TableLayoutPanel1.Size = new System.Drawing.Size(132, 29);
            this.TableLayoutPanel1.TabIndex = 5;
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonCancel.Location = new System.Drawing.Point(69, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(60, 23);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(60, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new System.Drawing.Point(3, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(60, 23);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(60, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // tableLayoutPanelParameterSets
            // 
            this.tableLayoutPanelParameterSets.AutoSize = true;
            this.tableLayoutPanelParameterSets.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelParameterSets.ColumnCount = 1;
            this.tableLayoutPanelParameterSets.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelParameterSets.Controls.Add(this.ruleParameterSetControl0, 0, 0);
            this.tableLayoutPanelParameterSets.Controls.Add(this.ruleParameterSetControl1, 0, 1);
            this.tableLayoutPanelParameterSets.Controls.Add(this.ruleParameterSetControl2, 0, 2);
            this.tableLayoutPanelParameterSets.Dock = DockStyle.Fill;
            this.tableLayoutPanelParameterSets.Location = new System.Drawing.Point(3, 39);
            this.tableLayoutPanelParameterSets.Name = "tableLayoutPanelParameterSets";
            this.tableLayoutPanelParameterSets.RowCount = 3;
            this.tableLayoutPanelParameterSets.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanelParameterSets.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33334F));
            this.tableLayoutPanelParameterSets.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanelParameterSets.Size = new System.Drawing.Size(543, 468);
            this.tableLayoutPanelParameterSets.TabIndex = 6;
            // 
            // ruleParameterSetControl0
            // 
            this.ruleParameterSetControl0.AutoSize = true;
            this.ruleParameterSetControl0.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ruleParameterSetControl0.Dock = DockStyle.Fill;
            this.ruleParameterSetControl0.Location = new System.Drawing.Point(3, 3);
            this.ruleParameterSetControl0.Name = "ruleParameterSetControl0";
            this.ruleParameterSetControl0.Size = new System.Drawing.Size(537, 149);
            this.ruleParameterSetControl0.TabIndex = 0;
            this.ruleParameterSetControl0.Visible = false;
            // 
            // ruleParameterSetControl1
            // 
            this.ruleParameterSetControl1.AutoSize = true;
            this.ruleParameterSetControl1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ruleParameterSetControl1.Dock = DockStyle.Fill;
            this.ruleParameterSetControl1.Location = new System.Drawing.Point(3, 158);
            this.ruleParameterSetControl1.Name = "ruleParameterSetControl1";
            this.ruleParameterSetControl1.Size = new System.Drawing.Size(537, 150);
            this.ruleParameterSetControl1.TabIndex = 1;
            this.ruleParameterSetControl1.Visible = false;
            // 
            // ruleParameterSetControl2
            // 
            this.ruleParameterSetControl2.AutoSize = true;
            this.ruleParameterSetControl2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ruleParameterSetControl2.Dock = DockStyle.Fill;
            this.ruleParameterSetControl2.Location = new System.Drawing.Point(3, 314);
            this.ruleParameterSetControl2.Name = "ruleParameterSetControl2";
            this.ruleParameterSetControl2.Size = new System.Drawing.Size(537, 151);
            this.ruleParameterSetControl2.TabIndex = 2;
            this.ruleParameterSetControl2.Visible = false;
            // 
            // controlMulticonfiguration
            // 
            this.controlMulticonfiguration.Dock = DockStyle.Fill;
            this.controlMulticonfiguration.Location = new System.Drawing.Point(3, 3);
            this.controlMulticonfiguration.Name = "controlMulticonfiguration";
            this.controlMulticonfiguration.Size = new System.Drawing.Size(543, 30);
            this.controlMulticonfiguration.TabIndex = 7;
            // 
            // FormRuleParameterSetSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(557, 548);
            this.Controls.Add(this.tableLayoutPanelMain);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Name = "FormRuleParameterSetSet";
            this.ShowIcon = false;
            this.Text = "FormRuleParameterSetSet";
            this.Load += new EventHandler(this.FormRuleParameterSetSet_Load);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.TableLayoutPanel1.ResumeLayout(false);
            this.TableLayoutPanel1.PerformLayout();
            this.tableLayoutPanelParameterSets.ResumeLayout(false);
            this.tableLayoutPanelParameterSets.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
