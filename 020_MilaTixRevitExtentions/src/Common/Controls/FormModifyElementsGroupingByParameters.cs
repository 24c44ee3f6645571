/*
 * Hosts an ElementBrowserGroupingByParameters in a dialog and places the Adjust View, OK and
 * Cancel buttons in the browser's own button row. The constructor gives the controller to the
 * browser and swaps the browser's cell-formatting handler for this form's, which greys out and
 * locks cells the row's element may not change. The ShowDialog overloads fill the browser in one
 * of two ways: through the browser's Init, or through a controller that implements
 * IElementBrowserDataProceeder. They then hide context-menu items and the dynamic section, let an
 * IFormModifyElementsGroupingByParametersController finish setup, and show the form modally.
 * Callers read DialogResult together with ExitCode. Window settings are loaded on Load and saved
 * on FormClosed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;

using MilaTix.ElementUtils;
using MilaTix.ElementExtentions;
using MilaTix.Global;
using MilaTix.Revit.Extentions.Common.FormSettings;
using MilaTix.Revit.Extentions.Common.Interfaces;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Revit.UnitUtilities;
using MilaTix.Utilities.AppDomainUtils;
using Color = System.Drawing.Color;
using Form = System.Windows.Forms.Form;


namespace MilaTix.Revit.Extentions.Common.Controls
{
    public class FormModifyElementsGroupingByParameters : Form, IF1Help
    {
        /// <summary>
        /// Set to true only after data setup succeeds in the three-list ShowDialog, just before the
        /// form is displayed.
        /// </summary>
        public bool IsLoaded;
        /// <summary>
        /// Only Adjust View sets this; OK and Cancel leave it unchanged.
        /// </summary>
        public FormExitCodes ExitCode;

        /// <summary>
        /// Stays null when only the parameterless constructor is used.
        /// </summary>
        private UIApplication _uiApp;

        /// <summary>
        /// Grid column name of the element's view-name parameter; null until
        /// GetViewNameParameterNameForColumn finds one.
        /// </summary>
        string _viewName;

        public FormModifyElementsGroupingByParameters()
        {
            InitializeComponent();
            if (!DesignMode)
            {
                Localization.SetControlsText(this);
                Localization.SetControlsText(elementBrowser.bidBrowser);
                HelpRequested += new HelpEventHandler(OpenHelp);
            }
        }

        public FormModifyElementsGroupingByParameters(UIApplication uiApp, string caption, ElementInfoControler4SelectedParameters controller)
            : this()
        {
            _uiApp = uiApp;

            // controller must not be null, since its ParametersFileName is read on the next line.
            elementBrowser.controler = controller;
            elementBrowser.Init(controller.ParametersFileName);
            // Removing the browser's handler first leaves this form's handler as the only one that
            // formats cells.
            elementBrowser.bidBrowser.DataGridView.CellFormatting -= elementBrowser.DataGridView_CellFormatting;
            elementBrowser.bidBrowser.DataGridView.CellFormatting += DataGridView_CellFormatting;
            elementBrowser.bidBrowser.GenericButton1.Visible = false;
            this.Text = caption;
        }



        /// <summary>
        /// &amp;&amp; binds tighter than ||, so a cell is locked when (the column is not in the
        /// row's allowed set, or the element is ReadOnly, and the column is not already read-only),
        /// or when it is the view-name column. Example: with allowed set {"Mark"}, an editable
        /// "Comments" column is greyed and locked, while "Mark" stays editable unless the element
        /// is ReadOnly.
        /// </summary>
        void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (_viewName == null)
            {
                GetViewNameParameterNameForColumn();
            }
            // When no element has a view-name parameter, the lookup is retried on every formatting
            // event, and cells are still locked by each row's allowed set.

            DataGridView dataGridView1 = (DataGridView)sender;

            // Each row must carry hidden cells "ZALTEZAElementHIDParameters" (a HashSet<string>) and
            // "ZALTEZAElementHid" (an ElementInfoCS); otherwise these casts fail.
            HashSet<string> element_Allowed_Parameters = 
                (HashSet<string>)dataGridView1.Rows[e.RowIndex].Cells["ZALTEZAElementHIDParameters"].Value;

            ElementInfoCS ics = (ElementInfoCS)dataGridView1.Rows[e.RowIndex].Cells["ZALTEZAElementHid"].Value;

            if (
                  (!element_Allowed_Parameters.Contains(dataGridView1.Columns[e.ColumnIndex].Name) || ics.ReadOnly)
                  && !dataGridView1.Columns[e.ColumnIndex].ReadOnly
                ||
                   dataGridView1.Columns[e.ColumnIndex].Name == _viewName
                )
            {
                if (!(dataGridView1.Columns[e.ColumnIndex].Name == _viewName && e.CellStyle.BackColor == Color.FromArgb(255, 255, 255, 128)))
                    // Exception by View Name Different Values
                    e.CellStyle.BackColor = Color.LightGray;
                // Locking happens while cells are formatted for display, and nothing here ever
                // clears the lock.
                dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = true;
            }
        }


        /// <summary>
        /// Takes the parameter definition name from the first data-table row whose element has a
        /// VIEW_NAME parameter; a row that throws (for example, a null element entry) is skipped.
        /// </summary>
        private void GetViewNameParameterNameForColumn()
        {
            foreach (DataRow dataRow1 in elementBrowser.GetDataTable().Rows)
            {
                try
                {
                    Autodesk.Revit.DB.Parameter p1 =
                        ParameterUtilsAc.GetParameter((dataRow1["ZALTEZAElementHid"] as ElementInfoCS).Element,
                        BuiltInParameter.VIEW_NAME);
                    if (p1 != null)
                    {
                        _viewName = p1.Definition.Name;
                        return;
                    }
                }
                catch { }
            }
        }


        private void btOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }


        /// <summary>
        /// Shows the form without the data setup path, so IsLoaded and the menu hiding are left
        /// unchanged.
        /// </summary>
        public DialogResult ShowDialog(bool RefreshDataNeeded)
        {
            elementBrowser.bidBrowser.RefreshDataNeeded = RefreshDataNeeded;
            return this.ShowDialog();
        }

        public DialogResult ShowDialog(List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, bool sortTreeView)
        {
            // Set before initialization so that it takes effect when the tree is built.
            this.elementBrowser.bidBrowser.SortTreeView = sortTreeView;
            return ShowDialog(allDocuments, elements, selectedElements);
        }

        public DialogResult ShowDialog(List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements)
        {
            // Controllers that do not implement IElementBrowserDataProceeder use the browser's own
            // Init.
            IElementBrowserDataProceeder dataProceeder = this.elementBrowser.controler as IElementBrowserDataProceeder;
            // For Not Basic Controller
            if (dataProceeder == null)
            {
                if (!elementBrowser.Init(this, _uiApp, allDocuments, elements, selectedElements))
                {
                    // Data setup failed, so the form is never shown and IsLoaded stays false.
                    return DialogResult.Cancel;
                }
            }
            else // DataProceeder Controller
            {
                ElementBrowser eb1 = elementBrowser;
                if (!dataProceeder.InitElementBrowserData(this, _uiApp, allDocuments, elements, selectedElements, ref eb1))
                {
                    return DialogResult.Cancel;
                }
            }

            // hide these menu buttons because they are non-sense for this interface
            elementBrowser.bidBrowser.GridContextMenu.Items["menuItemUnhideHiddenElements"].Visible = false;
            // Items are looked up by name and must exist; a missing name gives null, and setting
            // Visible on it throws.
            elementBrowser.bidBrowser.GridContextMenu.Items["menuItemIsolateSelectedElementsInActiveView"].Visible = false;
            elementBrowser.bidBrowser.GridContextMenu.Items["menuItemShowElementById"].Visible = false;
            elementBrowser.bidBrowser.GridContextMenu.Items["menuItemSeparator"].Visible = false;
            // hide dynamic section because it is not valid in this interface
            elementBrowser.pnDynamicSection.Visible = false;

            IFormModifyElementsGroupingByParametersController controllerModify 
                = elementBrowser.controler as IFormModifyElementsGroupingByParametersController;
            if (controllerModify != null)
            {
                ElementBrowser eb1 = elementBrowser;
                // Runs after the data is loaded and the menus are hidden, just before the form is
                // shown.
                controllerModify.InitController(ref eb1);
            }

            IsLoaded = true;
            return ShowDialog();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonAdjustView_Click(object sender, EventArgs e)
        {
            // Returns Cancel like the Cancel button, so callers tell the two apart by ExitCode.
            ExitCode = FormExitCodes.FORM_EXIT_CODE_ADJUST_VIEW;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Lets callers read the grid's edited values after the dialog closes.
        /// </summary>
        public ElementBrowserGroupingByParameters GetElementBrowser()
        {
            return elementBrowser;
        }


        #region Extentions.Utilities.IF1Help Members

        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }

        #endregion

        private void FormModifyElementsGroupingByParameters_Load(object sender, EventArgs e)
        {
            // Restores the saved window settings each time the form loads; FormClosed writes them
            // back.
            FormSettingsManager.LoadFormData(this);
        }

        private void FormModifyElementsGroupingByParameters_FormClosed(object sender, FormClosedEventArgs e)
        {
            FormSettingsManager.SaveFormData(this);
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
            this.tableLayoutPanelSuper = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelOKCancel = new System.Windows.Forms.TableLayoutPanel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonAdjustView = new System.Windows.Forms.Button();
            this.elementBrowser = new ElementBrowserGroupingByParameters();
            this.tableLayoutPanelSuper.SuspendLayout();
            this.tableLayoutPanelOKCancel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelSuper
            // 
            this.tableLayoutPanelSuper.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelSuper.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelSuper.Padding = new System.Windows.Forms.Padding(10, 10, 10, 5);
            this.tableLayoutPanelSuper.ColumnCount = 1;
            this.tableLayoutPanelSuper.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelSuper.Controls.Add(this.elementBrowser, 0, 0);
            this.tableLayoutPanelSuper.Location = new System.Drawing.Point(547, 320);
            this.tableLayoutPanelSuper.Name = "tableLayoutPanelSuper";
            this.tableLayoutPanelSuper.RowCount = 1;
            this.tableLayoutPanelSuper.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelSuper.Size = new System.Drawing.Size(817, 361);
            this.tableLayoutPanelSuper.TabIndex = 6;
            // 
            // tableLayoutPanelOKCancel
            // 
            this.tableLayoutPanelOKCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanelOKCancel.AutoSize = true;
            this.tableLayoutPanelOKCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelOKCancel.ColumnCount = 3;
            this.tableLayoutPanelOKCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelOKCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelOKCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelOKCancel.Controls.Add(this.buttonCancel, 2, 0);
            this.tableLayoutPanelOKCancel.Controls.Add(this.buttonOK, 1, 0);
            this.tableLayoutPanelOKCancel.Controls.Add(this.buttonAdjustView, 0, 0);
            this.tableLayoutPanelOKCancel.Location = new System.Drawing.Point(547, 320);
            this.tableLayoutPanelOKCancel.Name = "tableLayoutPanel4";
            this.tableLayoutPanelOKCancel.RowCount = 1;
            this.tableLayoutPanelOKCancel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelOKCancel.Size = new System.Drawing.Size(258, 29);
            this.tableLayoutPanelOKCancel.TabIndex = 6;
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCancel.Location = new System.Drawing.Point(175, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new System.Drawing.Point(89, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(80, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonAdjustView
            // 
            this.buttonAdjustView.AutoSize = true;
            this.buttonAdjustView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonAdjustView.Location = new System.Drawing.Point(3, 3);
            this.buttonAdjustView.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonAdjustView.Name = "buttonAdjustView";
            this.buttonAdjustView.Size = new System.Drawing.Size(80, 23);
            this.buttonAdjustView.TabIndex = 0;
            this.buttonAdjustView.Text = "Adjust View";
            this.buttonAdjustView.UseVisualStyleBackColor = true;
            this.buttonAdjustView.Click += new System.EventHandler(this.buttonAdjustView_Click);
            // 
            // elementBrowser
            // 
            this.elementBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementBrowser.Location = new System.Drawing.Point(3, 3);
            this.elementBrowser.bidBrowser.tableLayoutPanel4.Controls.Add(this.tableLayoutPanelOKCancel, 4, 0);
            this.elementBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.elementBrowser.Name = "elementBrowser";
            this.elementBrowser.Size = new System.Drawing.Size(5, 5);
            this.elementBrowser.TabIndex = 0;
            // 
            // FormModifyElementsGroupingByParameters
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(817, 361);
            this.Controls.Add(this.tableLayoutPanelSuper);
            this.Name = "FormModifyElementsGroupingByParameters";
            this.ShowIcon = false;
            this.Text = "Modify Elements";
            this.Load += new System.EventHandler(this.FormModifyElementsGroupingByParameters_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormModifyElementsGroupingByParameters_FormClosed);
            this.tableLayoutPanelOKCancel.ResumeLayout(false);
            this.tableLayoutPanelOKCancel.PerformLayout();
            this.tableLayoutPanelSuper.ResumeLayout(false);
            this.tableLayoutPanelSuper.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelSuper;
        public ElementBrowserGroupingByParameters elementBrowser;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelOKCancel;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonAdjustView;
    }
}
