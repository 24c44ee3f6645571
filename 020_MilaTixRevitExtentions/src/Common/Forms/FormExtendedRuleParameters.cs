/*
 * Shows a rule parameter set as an editable caption/value grid, checks numeric edits through a
 * supplied function, and on OK passes the edited table back to the set through
 * ParameterSet.Refresh. BindData turns the set into a DataTable and hides helper columns.
 * InitalizeGridLook then swaps each Value cell for a checkbox, list, button or data-source cell
 * and styles read-only and separator rows; the two are rerun together whenever the set is rebuilt.
 * Some clicks close the form with an ExitCode for the caller to act on, while the spacing button
 * recalculates through the virtual grid manager and rebinds in place. With a manager present, the
 * lock button toggles its IsLocked flag and the grid's read-only state, and static fields carry
 * the last position and size to the next instance.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using SysExtensions = System.Windows.Forms.Control;

using MilaTix.Utilities.AppDomainUtils;

using Ac.Mui;

using MilaTix.Revit.Extentions.Common.FormSettings;
using MilaTix.Revit.Extentions.Common.Serializations.RuleParameters;
using MilaTix.Revit.Extentions.InsertElements.VirtualGrid;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Revit.Extentions.Common.Controls;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using MilaTix.Global;
using MilaTix.Revit.Extentions.Properties;
using MilaTix.Utilities.SerializationUtils;

namespace MilaTix.Revit.Extentions.Common.Forms
{
    public partial class FormExtendedRuleParameters : System.Windows.Forms.Form, ISettingsProvider, IF1Help
    {
        /// <summary>
        /// CellValidating calls this with the cell's Tag (the parameter name) and the parsed
        /// double; returning false rejects the edit.
        /// </summary>
        private Func<string, double, bool> _checkValuesFunc;
#nullable disable
        /// <summary>
        /// Holds the set currently on screen. BindData replaces it, so after a spacing
        /// recalculation it refers to the set built by the grid manager, not the one passed to the
        /// constructor.
        /// </summary>
        public RuleParameterSet ParameterSet;
#nullable enable
        /// <summary>
        /// Becomes true at the end of Load, after the first styling and positioning pass.
        /// </summary>
        protected bool _isLoaded;
        /// <summary>
        /// Table built by ParameterSet.ToDataTable and used as the grid's DataSource.
        /// RefreshParameterSet hands it back to ParameterSet.Refresh, so edits travel from the grid
        /// to this table and then into the set.
        /// </summary>
        private DataTable _data;

#nullable disable
        /// <summary>
        /// Revit document passed to ToDataTable, Refresh and the VirtualGridInfo updates.
        /// </summary>
        public Document _doc;
#nullable enable

        /// <summary>
        /// The caller reads this after the form closes to tell which button closed it
        /// (AdjustViewBtnClick or CreateVirtualGridBtClick). The OK and Cancel paths leave it
        /// unchanged.
        /// </summary>
        public FormExitCodes ExitCode;

        #region location and size

        /// <summary>
        /// These are static, so they outlive each form. FormClosing stores the last location and
        /// size, and SetPosition restores them on the next non-mouse Load in the same process.
        /// </summary>
        static int locationX;
        static int locationY;
        static int formHeight;
        static int formWidth;

        /// <summary>
        /// Set only by the seven-argument constructor and copied into VirtualGridInfo.GridType when
        /// the spacing button is clicked.
        /// </summary>
        private VirtualGridType gridType;
        /// <summary>
        /// Set only by the seven-argument constructor. When it is null, InitalizeGridLook leaves
        /// the designer's lock icon as it is.
        /// </summary>
        private IVirtualGridManager vgManager;

        /// <summary>
        /// When true, Load places the form at the mouse and reapplies the set's caption width.
        /// Otherwise it uses a fixed position and a computed width, then the stored last position.
        /// </summary>
        public bool LocateOnMousePoint;

#nullable disable
        /// <summary>
        /// When set, it replaces the built-in CellClick behaviour entirely, including the data set
        /// selection dialog.
        /// </summary>
        public DataGridViewCellEventHandler ExternalCellClickEventHandler;
#nullable enable
        /// <summary>
        /// When set, it replaces the built-in checkbox handling in CellValueChanged. The
        /// IsValueChanged flag and the Apply button are still updated afterwards.
        /// </summary>
        public DataGridViewCellEventHandler ExternalCellValueChangedEventHandler;
#nullable disable
        /// <summary>
        /// OK calls this with the refreshed ParameterSet as sender. Setting Cancel keeps the form
        /// open and skips serialization.
        /// </summary>
        public CancelEventHandler ExternalFormValidator;
        /// <summary>
        /// Called at the end of every BindData and again at the end of Load, so it can run several
        /// times for one form.
        /// </summary>
        public Action<FormExtendedRuleParameters> ExternalBindDataCallback;
#nullable enable

        /// <summary>
        /// Exposed through ISettingsProvider to FormSettingsManager, which receives this form in
        /// SaveFormData and LoadFormData. Only the Caption column width goes into the dictionary;
        /// if the column is missing, the dictionary comes back empty.
        /// </summary>
        MilaTix.Utilities.SerializationUtils.SerializableDictionary<string, object> ISettingsProvider.Settings
        {
            get
            {
                var dict = new MilaTix.Utilities.SerializationUtils.SerializableDictionary<string, object>();
                try
                {
                    dict.Add("CaptionWidth", dgData.Columns["Caption"].Width);
                }
                catch
                {

                }
                return dict;
            }
            set
            {
                try
                {
                    if (value != null && value.ContainsKey("CaptionWidth"))
                    {
                        // This is an unboxing cast, so the stored value must be a boxed int. Any
                        // other type throws, and the catch leaves the width unchanged.
                        dgData.Columns["Caption"].Width = (int)value["CaptionWidth"];

                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Set only by the seven-argument constructor. It gates LoadFormData in Load, while
        /// SaveFormData runs on every close.
        /// </summary>
        private bool PersistSizeAndLocation;

        /// <summary>
        /// A locationX of 0 means no earlier close has been recorded, so a form last closed exactly
        /// at X = 0 is not restored.
        /// </summary>
        void SetPosition()
        {
            if (locationX != 0)
            {
                this.Location = new System.Drawing.Point(locationX, locationY);
                this.Size = new System.Drawing.Size(formWidth, formHeight);
            }
        }

        #endregion


        /// <summary>
        /// Localizes the control texts and sends F1 to OpenHelp, skipping both when DesignMode is
        /// true.
        /// </summary>
        public FormExtendedRuleParameters()
        {
            InitializeComponent();
            if (!DesignMode)
            {
                Localization.SetControlsText(this);
                this.HelpRequested += OpenHelp;
            }
        }



        /// <summary>
        /// Constructor used with a virtual grid manager. It turns on size and location persistence
        /// and the lock button. BindData runs first so the Caption and Value columns exist. Widths
        /// above 10 from the set then override the bound widths, so a width of 10 or less keeps the
        /// default.
        /// </summary>
        public FormExtendedRuleParameters(RuleParameterSet oParameterSet, string formText, Boolean columnHeadersVisible, Document doc, Func<string, double, bool> checkValuesFunc,VirtualGridType gridType, IVirtualGridManager vgManager) : this()
        {
            this.PersistSizeAndLocation = true;
            this.vgManager = vgManager;
            this.gridType = gridType;
            _checkValuesFunc = checkValuesFunc;
            _doc = doc;
            ParameterSet = oParameterSet;
            BindData(ParameterSet);
            dgData.ColumnHeadersVisible = columnHeadersVisible;
            if (oParameterSet.CaptionWidth > 10)
            {
                try
                {
                    if (dgData.Columns.Contains("Caption"))
                    {
                        dgData.Columns["Caption"].Width = oParameterSet.CaptionWidth;
                    }
                }
                catch
                {
                }
            }
            if (oParameterSet.ValueWidth > 10)
            {
                try
                {
                    if (dgData.Columns.Contains("Value"))
                    {
                        dgData.Columns["Value"].Width = oParameterSet.ValueWidth;
                    }
                }
                catch
                {
                }
            }
            
            
            // A null title keeps the designer text.
            if(formText != null)
            {
                this.Text = formText;
            }
        }

        /// <summary>
        /// Constructor without a grid manager. It renames the lock button, gives it the localized
        /// Delete caption and leaves vgManager null and persistence off, so LoadFormData is
        /// skipped.
        /// </summary>
        public FormExtendedRuleParameters(RuleParameterSet oParameterSet, string formText, Boolean columnHeadersVisible, Document doc, Func<string, double, bool> checkValuesFunc) : this()
        {
            buttonLock.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonLock.BackColor = System.Drawing.SystemColors.Control;
            buttonLock.Dock = DockStyle.Fill;
            buttonLock.Location = new System.Drawing.Point(3, 3);
            buttonLock.MaximumSize = new System.Drawing.Size(60, 40);
            buttonLock.MinimumSize = new System.Drawing.Size(26, 23);
            buttonLock.Name = "buttonDelete";
            buttonLock.Size = new System.Drawing.Size(60, 23);
            buttonLock.TabIndex = 25;
            buttonLock.UseVisualStyleBackColor = false;
            buttonLock.Text = Localization.GetString("globalCaptionDelete");
            buttonLock.Refresh();
            Refresh();

            _checkValuesFunc = checkValuesFunc;
            _doc = doc;
            ParameterSet = oParameterSet;
            BindData(ParameterSet);
            dgData.ColumnHeadersVisible = columnHeadersVisible;
            // This variant has no Contains check; a missing column throws, and the catch keeps the
            // default width.
            if (oParameterSet.CaptionWidth > 10)
            {
                try
                {
                    dgData.Columns["Caption"].Width = oParameterSet.CaptionWidth;
                }
                catch
                {
                }
            }
            if (oParameterSet.ValueWidth > 10)
            {
                try
                {
                    dgData.Columns["Value"].Width = oParameterSet.ValueWidth;
                }
                catch
                {
                }
            }
            if (formText != null)
            {
                this.Text = formText;
            }
        }

        /// <summary>
        /// Rebuilds the grid from a set: build the table, add the two helper columns, bind, then
        /// hide the internal columns. Rebinding regenerates the bound columns with plain cells, so
        /// InitalizeGridLook must follow to restore the checkbox, list and button cells.
        /// </summary>
        public void BindData(RuleParameterSet oParameterSet)
        {
            ParameterSet = oParameterSet;
            try
            {
                // Flips Calculate_Array_Distance whenever its value parses as a bool, before the
                // table is built. For example, "True" becomes "False". CellValueChanged stores the
                // opposite of the checkbox state just before calling BindData, so after this flip
                // the value matches the checkbox again.
                var rp = ParameterSet.GetRuleParameter("Calculate_Array_Distance");
                if (rp != null)
                {
                    var oldValue = false;
                    if (bool.TryParse(rp.ValueString, out oldValue))
                    {
                        oldValue = !oldValue;
                        rp.ValueString = oldValue.ToString();
                    }
                }
            }
            catch
            {

            }
            // The table takes the values after the flip above.
            _data = oParameterSet.ToDataTable(_doc);
            // IsValueChanged marks rows whose Value cell was edited (set in CellValueChanged);
            // Group is filled by InitalizeGridLook. Both stay hidden.
            _data.Columns.Add("IsValueChanged", typeof(bool));
            _data.Columns.Add("Group", typeof(string));
            dgData.DataSource = _data;
            // Name and RuleParameter come from ToDataTable. CellClick reads the RuleParameter
            // object back from its column.
            dgData.Columns["Name"].Visible = false;
            dgData.Columns["Name"].ReadOnly = true;
            dgData.Columns["RuleParameter"].Visible = false;
            dgData.Columns["RuleParameter"].ReadOnly = true;
            dgData.Columns["Caption"].ReadOnly = true;
            dgData.Columns["Value"].ReadOnly = false;

            // Value fills the remaining width, so Caption keeps its explicit width.
            dgData.Columns["Value"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgData.Columns["IsValueChanged"].Visible = false;
            dgData.Columns["Group"].Visible = false;

            // Format is an unbound grid column that is not in _data. InitalizeGridLook copies each
            // row's format string into it, and CellFormatting reads it. The Contains check stops a
            // later BindData from adding it twice.
            if (!dgData.Columns.Contains("Format"))
            {
                dgData.Columns.Add("Format", "FormatHeader");
                dgData.Columns["Format"].Visible = false;

            }

            // Group was already added to _data above, so this branch only adds a column when
            // binding produced none.
            if (!dgData.Columns.Contains("Group"))
            {
                dgData.Columns.Add("Group", "GroupHeader");
                dgData.Columns["Group"].Visible = false;
            }

            if (ExternalBindDataCallback != null)
            {
                this.ExternalBindDataCallback(this);
            }

        }


        /// <summary>
        /// Discards an uncommitted checkbox edit, then closes with Cancel. Nothing is written into
        /// ParameterSet on this path.
        /// </summary>
        void btCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgData.IsCurrentCellDirty && (dgData.CurrentCell) is DataGridViewDisabledCheckBoxCell)
                {
                    dgData.CancelEdit();
                }
            }
            catch
            {

            }
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        void btOK_Click(object sender, EventArgs e)
        {
            RefreshParameterSet();
            // The set is refreshed before the external validator runs and saved only once it
            // passes. A validation that cancels keeps the form open without saving.

            #region validate custom call
            if (ExternalFormValidator != null)
            {
                var e1 = new System.ComponentModel.CancelEventArgs(false);
                ExternalFormValidator.Invoke(ParameterSet, e1);
                if (e1.Cancel)
                {
                    return;
                }
            }

            #endregion
            // The set is saved under its SerializationName only when one is set; otherwise the
            // caller gets the updated set in memory only.
            if (ParameterSet.SerializationName != null && !string.IsNullOrEmpty(ParameterSet.SerializationName))
            {
                ParameterSet.Serialize(ParameterSet.SerializationName);
            }
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Copies the edited table back into ParameterSet. Called before OK validation, before a
        /// spacing recalculation and when the Calculate_Array_Distance checkbox changes.
        /// </summary>
        public void RefreshParameterSet()
        {
            ParameterSet.Refresh(_data, _doc);
        }

        /// <summary>
        /// Load order: select the first Value cell, style the cells, position the form, mark it
        /// loaded, run the callback, then restore saved settings, so a stored Caption width
        /// overrides the widths set earlier.
        /// </summary>
        void FormRuleParameters_Load(object sender, EventArgs e)
        {


            if (dgData.Rows.Count > 0)
            {
                try
                {
                    // Puts the current cell in the first row's Value column so typing starts
                    // there; if that cell is missing, the exception is ignored.
                    dgData.CurrentCell = dgData.Rows[0].Cells["Value"];

                }
                catch
                {
                }
            }

            this.InitalizeGridLook();
            if (LocateOnMousePoint)
            {
                MyGUI.SetFormLocationByMouse(this);
                if (ParameterSet.CaptionWidth > 10)
                {
                    dgData.Columns["Caption"].Width = ParameterSet.CaptionWidth;
                }
            }
            else
            {
                // Fixed position and height; the width is the grid width plus its border (Bounds
                // minus ClientSize) plus 33 pixels. For example, a grid 373 wide with a 371-pixel
                // client area gives v = 2 and a width of 373 + 2 + 33 = 408. SetPosition then
                // overrides location and size if an earlier close was recorded.
                Location = new System.Drawing.Point(150, 150);
                Height = 627;
                _ = dgData.Columns["Caption"].Width;
                var valueWidth = dgData.Columns["Value"].Width;
                var v = dgData.Bounds.Width - dgData.ClientSize.Width;
                int x = dgData.Width + v + 33;
                Width = x;
                this.SetPosition();
            }

            _isLoaded = true;
            if (ExternalBindDataCallback != null)
            {
                this.ExternalBindDataCallback(this);
            }

            if (PersistSizeAndLocation)
            {
                FormSettingsManager.LoadFormData(this);
            }
        }


        #region PostAdjustments

        /// <summary>
        /// Rebuilds the table from ParameterSet without a document and restyles it. Unlike
        /// BindData, it adds no helper columns, skips the Calculate_Array_Distance flip and does
        /// not run the callback.
        /// </summary>
        public void PostAdjustView()
        {
            _data = ParameterSet.ToDataTable(null);
            dgData.DataSource = _data;
            this.InitalizeGridLook();
        }

        #endregion



        /// <summary>
        /// Row i is paired with RuleParameters[i], so the grid must not be sorted or filtered
        /// before this runs. If there are fewer rows than parameters, the outer catch stops styling
        /// the remaining rows, but Apply is still disabled at the end.
        /// </summary>
        public void InitalizeGridLook()
        {

            try
            {
                for (var i = 0; i <= ParameterSet.RuleParameters.Count - 1; i++)
                {
                    // Format feeds CellFormatting. The Value cell's Tag carries the parameter name
                    // that CellValidating passes to _checkValuesFunc and that CellValueChanged
                    // compares against Calculate_Array_Distance.
                    dgData.Rows[i].Cells["Format"].Value = ParameterSet.RuleParameters[i].Format;
                    dgData.Rows[i].Cells["Value"].Tag = ParameterSet.RuleParameters[i].Name;

                    try
                    {
                        dgData.Rows[i].Cells["Group"].Value = ParameterSet.RuleParameters[i].Group;
                    }
                    catch
                    {
                    }

                    #region Row Style

                    // Non-boolean rows get a fixed height of 20; checkbox rows keep the default
                    // height.
                    if (!ParameterSet.RuleParameters[i].DataType.Equals(typeof(bool)))
                    {
                        dgData.Rows[i].Height = 20;
                    }

                    // The new checkbox cell replaces the bound cell, so it needs the name Tag set
                    // again.
                    if (ParameterSet.RuleParameters[i].DataType.Equals(typeof(bool)))
                    {
                        var c = new DataGridViewDisabledCheckBoxCell();
                        c.Tag = ParameterSet.RuleParameters[i].Name;
                        dgData.Rows[i].Cells["Value"] = c;
                    }

                    else if (ParameterSet.RuleParameters[i].KeyValues != null)
                    {
                        // A non-empty KeyValues list becomes a choice cell through SetDataSource,
                        // which gets the cell by ref and may hand back a different one; the result
                        // is then put back into the row. An empty list keeps the text cell.
                        if (ParameterSet.RuleParameters[i].KeyValues.Count > 0)
                        {

                            var dgCell = dgData.Rows[i].Cells["Value"];
                            ParameterSet.RuleParameters[i].SetDataSource(ref dgCell);

                            dgData.Rows[i].Cells["Value"] = dgCell;
                        }
                    }
                    else if (ParameterSet.RuleParameters[i].DataType.Equals(typeof(DataGridViewButtonCell)))
                    {
                        // Button parameters get a cell that can be disabled. The row Tag of 15
                        // marks the spacing recalculation button and 10 marks any other button;
                        // CellMouseClick dispatches on these values.
                        var c = new DataGridViewDisableButtonCell();

                        if (ParameterSet.RuleParameters[i].ReadOnly)
                        {
                            c.Enabled = false;
                        }

                        dgData.Rows[i].Cells["Value"] = c;
                        c.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

                        if (ParameterSet.RuleParameters[i].Name == "calculateBySpacingButton")
                        {
                            dgData.Rows[i].Tag = 15;
                        }
                        else
                        {
                            dgData.Rows[i].Tag = 10;
                        }
                    }

                    // DataSet sources are prepared through SetDataSource2 and edited in the
                    // selection dialog from CellClick. Other source types get a replacement cell
                    // from SetDataSource1, whose value is set from the display name; if that
                    // fails, the bound value stays.
                    if (ParameterSet.RuleParameters[i].DataSource != null)
                    {
                        if (ParameterSet.RuleParameters[i].DataSource.DataSourceType == DataSourceDataType.DataSet)
                        {
                            var dgCell = dgData.Rows[i].Cells["Value"];
                            ParameterSet.RuleParameters[i].SetDataSource2(ref dgCell);
                        }
                        else
                        {
                            var dgCell = dgData.Rows[i].Cells["Value"];
                            ParameterSet.RuleParameters[i].SetDataSource1(ref dgCell);
                            dgData.Rows[i].Cells["Value"] = dgCell;

                            try
                            {
                                dgData.Rows[i].Cells["Value"].Value = ParameterSet.RuleParameters[i].DataSource.GetValueByDisplayName();
                            }
                            catch
                            {
                            }

                        }
                    }

                    // Read-only parameters lock the row and each of its cells. A separator row
                    // gets a bold grey style and the row Tag "True", which CellPainting reads;
                    // this overrides any 10 or 15 button Tag set above.
                    if (ParameterSet.RuleParameters[i].ReadOnly)
                    {
                        dgData.Rows[i].ReadOnly = true;
                        if (ParameterSet.RuleParameters[i].Separtator)
                        {
                            var style = new DataGridViewCellStyle();
                            style.BackColor = Color.LightGray;
                            style.SelectionBackColor = Color.LightGray;
                            style.SelectionForeColor = Color.Black;
                            style.Font = new Font(dgData.Font, FontStyle.Bold);
                            dgData.Rows[i].DefaultCellStyle = style;
                            dgData.Rows[i].Tag = true.ToString();
                            dgData.Rows[i].Height = 22;
                        }
                        else
                        {
                            var style = new DataGridViewCellStyle();
                            style.ForeColor = Color.Gray;
                            dgData.Rows[i].DefaultCellStyle = style;
                        }

                        foreach (DataGridViewCell c in dgData.Rows[i].Cells)
                        {
                            c.ReadOnly = true;
                        }
                    }


                    else if (ParameterSet.RuleParameters[i].Name == "Calculater_Nr_Of_X" || ParameterSet.RuleParameters[i].Name == "Calculater_Nr_Of_Y")
                    {
                        // These two counts stay display-only even in an editable set, and are
                        // drawn in grey.
                        dgData.Rows[i].Cells["Value"].ReadOnly = true;
                        dgData.Rows[i].Cells["Value"].Style.ForeColor = Color.Gray;
                    }
                    #endregion
                }

                // Reapplies the manager's lock state on every styling pass, so a rebind while
                // locked stays locked. Without a manager, the icon stays as designed.
                if (vgManager != null && vgManager.IsLocked)
                {
                    this.Lock();
                    buttonLock.BackgroundImage = Resources.LockIcon24x24;
                }
                else if (vgManager != null)
                {
                    buttonLock.BackgroundImage = Resources.UnLockIcon24x30;
                }
            }
            catch
            {

            }
            // Apply is switched off after every styling pass; the spacing recalculation switches
            // it back on right after.
            buttonApply.Enabled = false;

        }

        /// <summary>
        /// Attached to HelpRequested in the parameterless constructor.
        /// </summary>
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }

        /// <summary>
        /// Closes with Cancel and the AdjustViewBtnClick code. ParameterSet is not refreshed from
        /// the grid here.
        /// </summary>
        private void buttonAdjustView_Click(object sender, EventArgs e)
        {
            ExitCode = FormExitCodes.AdjustViewBtnClick;
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// False while the grid holds changes not yet confirmed by Apply. Apply sets it true; value
        /// changes, recalculation, lock and unlock set it false.
        /// </summary>
        public bool applyPerformed = true;
        private string format = "{0:0.##}";
        /// <summary>
        /// Apply writes nothing into ParameterSet; it only switches itself off and sets
        /// applyPerformed.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            buttonApply.Enabled = false;
            applyPerformed = true;
        }

        /// <summary>
        /// Separator rows (row Tag parsing as true) lose their right border and are painted in
        /// full, and Handled stops the default painting. The header row has RowIndex -1, so
        /// Rows[-1] throws and the catch leaves the default painting.
        /// </summary>
        private void dgData_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                var isHeaderRow = false;
                if (bool.TryParse(dgData.Rows[e.RowIndex].Tag != null ? dgData.Rows[e.RowIndex].Tag.ToString() : "false", out isHeaderRow))
                {
                    if (isHeaderRow)
                    {
                        e.AdvancedBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.None;

                        e.Paint(e.CellBounds, DataGridViewPaintParts.All);
                        e.Handled = true;
                    }
                }
                else if (dgData.Columns[e.ColumnIndex] is DataGridViewImageColumn)
                {
                    e.AdvancedBorderStyle.Left = DataGridViewAdvancedCellBorderStyle.None;

                    e.Paint(e.CellBounds, DataGridViewPaintParts.All);
                    e.Handled = true;
                }
            }
            catch
            {

            }
        }

        private void dgData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
        }

        /// <summary>
        /// Runs on every close path (OK, Cancel and ExitCode closes). It records position and size
        /// in the statics before saving settings.
        /// </summary>
        private void FormExtendedRuleParameters_FormClosing(object sender, FormClosingEventArgs e)
        {
            locationX = Location.X;
            locationY = Location.Y;
            formHeight = this.Height;
            formWidth = this.Width;
            FormSettingsManager.SaveFormData(this);
        }

        /// <summary>
        /// Header clicks have a negative index and are skipped. Clicks on the Value column of a row
        /// with a Tag are read as button actions; clicks on other combo box cells open the list.
        /// </summary>
        private void dgData_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            //описание событий для клеток 
            if (e.ColumnIndex == dgData.Columns["Value"].Index && dgData.Rows[e.RowIndex].Tag != null)
            {
                try
                {
                    var getInt = 0;
                    // Separator rows carry the Tag "True", which fails the int parse, so clicking
                    // them does nothing.
                    if (int.TryParse(dgData.Rows[e.RowIndex].Tag.ToString(), out getInt))
                    {
                        if (!dgData.Rows[e.RowIndex].ReadOnly)
                        {
                            if (getInt == 10)
                            {
                                // Tag 10 closes the form with Cancel and CreateVirtualGridBtClick
                                // so the caller can create the grid.
                                ExitCode = FormExitCodes.CreateVirtualGridBtClick;
                                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                                this.Close();
                            }
                            else if (getInt == 15)
                            {
                                // Tag 15 recalculates. The set is refreshed and turned into a
                                // VirtualGridInfo with Use_Predefined_Number false, so counts come
                                // from spacing, while the manager's origin and axes are kept
                                // before it is pushed into VGrid. The manager's own GridInfo then
                                // takes the same set but with fixed X/Y counts taken from what
                                // VGrid computed, and a fresh set built from it is rebound.
                                RefreshParameterSet();
                                var vgi = new VirtualGridInfo();
                                vgi.GridType = gridType;
                                vgi.UpdateFromRuleParameters(_doc, ParameterSet);
                                // Captured before the updates below so it can be copied back onto
                                // the manager's GridInfo.
                                var calculate = vgi.Calculate_Array_Distance;
                                vgi.Use_Predefined_Number = false;
                                vgi.Origin = vgManager.GridInfo.Origin;
                                vgi.XVec = vgManager.GridInfo.XVec;
                                vgi.YVec = vgManager.GridInfo.YVec;
                                vgManager.VGrid.SetInfo(vgi);
                                vgManager.GridInfo.UpdateFromRuleParameters(_doc, ParameterSet);
                                vgManager.GridInfo.Use_Predefined_Number = true;
                                vgManager.GridInfo.Number_X = vgManager.VGrid.GridInfo.X_Number_True;
                                vgManager.GridInfo.Number_Y = vgManager.VGrid.GridInfo.Y_Number_True;
                                vgManager.GridInfo.Calculate_Array_Distance = calculate;
                                var ps = vgManager.GridInfo.CreateRuleParameterSet(_doc, vgManager.Space, vgManager);

                                // BindData replaces ParameterSet with ps and flips
                                // Calculate_Array_Distance in it. Apply is then re-enabled because
                                // the values changed without Apply.
                                BindData(ps);
                                this.InitalizeGridLook();
                                applyPerformed = false;
                                buttonApply.Enabled = true;

                            }
                        }
                    }
                }
                catch
                {
                }
            }
            else if (dgData.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewComboBoxCell)
            {
                // Enters edit mode and drops the list down on the same click, but only when the
                // combo cell is selected.
                dgData.BeginEdit(true);
                var combobox = dgData.Rows[e.RowIndex].Cells[e.ColumnIndex] as System.Windows.Forms.DataGridViewComboBoxCell;
                if (combobox != null && combobox.Selected)
                {
                    var editingControl = (dgData.EditingControl) as System.Windows.Forms.DataGridViewComboBoxEditingControl;
                    if (editingControl != null)
                    {
                        editingControl.DroppedDown = true;
                    }
                }
            }

        }

        /// <summary>
        /// For the Calculate_Array_Distance checkbox, checking it makes Distance_X and Distance_Y
        /// editable and unchecking it makes them read-only. The stored value is the opposite of the
        /// checkbox because BindData flips it back.
        /// </summary>
        private void dgData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (ExternalCellValueChangedEventHandler != null)
            {
                this.ExternalCellValueChangedEventHandler(sender, e);
            }

            else if (dgData.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewDisabledCheckBoxCell)
            {
                //для чекбоксов, данной колонки
                var c = dgData.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewDisabledCheckBoxCell;
                Boolean checkBool;

                if (c.Tag.ToString() == "Calculate_Array_Distance")
                {
                    if (Boolean.TryParse(c.Value.ToString(), out checkBool))
                    {
                        // Refreshes first so other edits in the table survive the rebind below.
                        RefreshParameterSet();
                        if (checkBool)
                        {
                            RuleParameter p = ParameterSet.GetRuleParameter("Calculate_Array_Distance");
                            if (p != null)
                                p.ValueString = false.ToString();

                            RuleParameter p1 = ParameterSet.GetRuleParameter("Distance_X");
                            if (p1 != null)
                                p1.ReadOnly = false;

                            RuleParameter p2 = ParameterSet.GetRuleParameter("Distance_Y");
                            if (p2 != null)
                                p2.ReadOnly = false;
                        }
                        else
                        {
                            RuleParameter p = ParameterSet.GetRuleParameter("Calculate_Array_Distance");
                            if (p != null)
                                p.ValueString = true.ToString();

                            RuleParameter p1 = ParameterSet.GetRuleParameter("Distance_X");
                            if (p1 != null)
                                p1.ReadOnly = true;

                            RuleParameter p2 = ParameterSet.GetRuleParameter("Distance_Y");
                            if (p2 != null)
                                p2.ReadOnly = true;

                        }
                    }

                    // Rebinding replaces every row; the e.RowIndex used below then points at the
                    // new row at the same index.
                    BindData(ParameterSet);
                    InitalizeGridLook();
                }
            }

            // Any change in the Value column sets that row's hidden IsValueChanged flag; a change
            // in any column enables Apply.
            try
            {
                if (e.ColumnIndex == dgData.Columns["Value"].Index)
                {
                    dgData.Rows[e.RowIndex].Cells["IsValueChanged"].Value = true;
                }
            }
            catch
            {

            }
            buttonApply.Enabled = true;
            applyPerformed = false;
        }

        /// <summary>
        /// Commits checkbox and combo box edits as soon as they turn dirty, so CellValueChanged
        /// fires on the click itself rather than when focus leaves the cell.
        /// </summary>
        private void dgData_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                // обработчик событий для чекбоксов
                if (dgData.IsCurrentCellDirty && (dgData.CurrentCell) is DataGridViewDisabledCheckBoxCell)
                {
                    dgData.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
                else if (dgData.IsCurrentCellDirty && (dgData.CurrentCell) is DataGridViewComboBoxCell)
                {
                    dgData.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
            catch
            {

            }
        }

        private void dgData_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Only Tagged cells in edit mode are checked. Numeric text goes to _checkValuesFunc,
        /// "true" or "false" passes, and any other or blank text shows the
        /// must-be-a-positive-number message. For example, "abc" fails both parses and is rejected.
        /// A rejection cancels the event so focus stays, reverts a dirty edit and colours the
        /// editor red.
        /// </summary>
        private void dgData_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                if (dgData.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag != null)
                {
                    var name = dgData.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag.ToString();
                    double value = 0;
                    if (dgData.Rows[e.RowIndex].IsNewRow) { return; }
                    if (dgData[e.ColumnIndex, e.RowIndex].IsInEditMode)
                    {
                        if (!String.IsNullOrWhiteSpace(e.FormattedValue.ToString()))
                        {
                            if (double.TryParse(e.FormattedValue.ToString(), out value))
                            {
                                if (!_checkValuesFunc(name, value))
                                {
                                    // Records the rejected cell's column and row in the shared
                                    // statics.
                                    cValidating = e.ColumnIndex;
                                    rValidating = e.RowIndex;
                                    e.Cancel = true;
                                    if (dgData.IsCurrentCellDirty)
                                    {
                                        dgData.CancelEdit();
                                    }
                                    try
                                    {
                                        dgData.EditingControl.BackColor = Color.Red;
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                            else
                            {
                                bool check;
                                if (!bool.TryParse(e.FormattedValue.ToString(), out check))
                                {
                                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageMustBePositiveNumber"), MessageBoxIcon.Warning, true, false);
                                    cValidating = e.ColumnIndex;
                                    rValidating = e.RowIndex;
                                    e.Cancel = true;
                                    if (dgData.IsCurrentCellDirty)
                                    {
                                        dgData.CancelEdit();
                                    }
                                    try
                                    {
                                        dgData.EditingControl.BackColor = Color.Red;
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                        }
                        else
                        {

                            MessageBoxUtilities.ShowMessage1(Localization.GetString("messageMustBePositiveNumber"), MessageBoxIcon.Warning, true, false);
                            cValidating = e.ColumnIndex;
                            rValidating = e.RowIndex;
                            e.Cancel = true;
                            if (dgData.IsCurrentCellDirty)
                            {
                                dgData.CancelEdit();
                            }
                            try
                            {
                                dgData.EditingControl.BackColor = Color.Red;
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies the row's Format string to Value cells whose text parses as a double. For
        /// example, "{0:0.##}" shows 2.456 as "2.46". A missing or invalid format throws and the
        /// unformatted value is shown.
        /// </summary>
        private void dgData_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if(e.ColumnIndex == dgData.Columns["Value"].Index && e.RowIndex != dgData.NewRowIndex && e.Value != null &&  double.TryParse(e.Value.ToString(), out var value))
            {
                try
                {
                    string format = dgData.Rows[e.RowIndex].Cells["Format"].Value.ToString();
                    e.Value = string.Format(format,value);
                    e.FormattingApplied = true;                   
                }
                catch
                {

                }
            }
        }
        
        /// <summary>
        /// Moves focus to Cancel first so a pending grid edit ends before the state changes.
        /// Locking clicks Apply first, then Lock sets applyPerformed back to false.
        /// </summary>
        private void buttonLock_Click(object sender, EventArgs e)
        {
            try
            {
                buttonCancel.Focus();
                if (vgManager.IsLocked)
                {
                    this.UnLock();

                }
                else
                {
                    this.buttonApply.PerformClick();
                    this.Lock();
                    
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marks the manager as locked, makes the whole grid read-only and grey, disables button
        /// cells, makes checkbox cells read-only and switches Apply off.
        /// </summary>
        private void Lock()
        {
            
            vgManager.IsLocked = true;
            dgData.ReadOnly = true;
            dgData.ForeColor = Color.Gray;
            DisableButtonAndCheckboxCells(false);
            applyPerformed = false;
            buttonApply.Enabled = false;
            buttonLock.BackgroundImage = Resources.LockIcon24x24;

        }

        /// <summary>
        /// IsLocked must be cleared before InitalizeGridLook, or that pass would call Lock again.
        /// The rerun reapplies the per-parameter read-only rows after the grid-wide read-only flag
        /// is cleared; it also disables Apply, which is switched back on afterwards.
        /// </summary>
        private void UnLock()
        {
            try
            {
                vgManager.IsLocked = false;
                dgData.ReadOnly = false;
                applyPerformed = false;
                dgData.ForeColor = SystemColors.ControlText;
                DisableButtonAndCheckboxCells(true);
                InitalizeGridLook();
                buttonApply.Enabled = true;
                buttonLock.BackgroundImage = Resources.UnLockIcon24x30;
            }
            catch
            {

            }
        }

        /// <summary>
        /// With enable true, button cells are enabled and checkbox cells become editable; rows with
        /// other cell types are untouched.
        /// </summary>
        public void DisableButtonAndCheckboxCells(bool enable)
        {
            try
            {
                foreach (DataGridViewRow dgr in dgData.Rows)
                {
                    if (dgr.Cells["Value"] is DataGridViewDisableButtonCell)
                    {
                        (dgr.Cells["Value"] as DataGridViewDisableButtonCell).Enabled = enable;
                    }
                    else if (dgr.Cells["Value"] is DataGridViewDisabledCheckBoxCell)
                    {
                        (dgr.Cells["Value"] as DataGridViewDisabledCheckBoxCell).ReadOnly = !enable;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Updates the tooltip on each mouse move so it names the action the next click will take.
        /// </summary>
        private void buttonLock_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (vgManager.IsLocked)
                {
                    toolTip.SetToolTip(sender as SysExtensions, Localization.GetString("globalCaptionUnLockPlacementPar"));
                }
                else
                {
                    toolTip.SetToolTip(sender as SysExtensions, Localization.GetString("globalCaptionLockPlacementPar"));
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Leaves only OK and Cancel visible; the command panel grows and shrinks to fit.
        /// </summary>
        public void HideButtons()
        {
            buttonLock.Visible = false;
            buttonAdjustView.Visible = false;
            buttonApply.Visible = false;
        }

        /// <summary>
        /// Without an external handler, a click on a row whose parameter has a DataSet source opens
        /// SelectForm over that data set. The row comes from CurrentCell, not from e. On OK,
        /// ValueStrings is rebuilt from the DisplayName column of every Selected_TableName row,
        /// joined into the parameter's ValueString and copied into the Value cell.
        /// </summary>
        private void dgData_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (this.ExternalCellClickEventHandler != null)
                {
                    this.ExternalCellClickEventHandler(sender, e);
                }
                else
                {
                    RuleParameter rp = dgData.CurrentCell.OwningRow.Cells["RuleParameter"].Value as RuleParameter;
                    if (rp != null && rp.DataSource != null && rp.DataSource.DataSourceType == DataSourceDataType.DataSet)
                    {
                        using SelectForm frm = new SelectForm(ref rp.DataSource.DataSet, rp.DataSource.DataTableName, RuleParameterSet.Selected_TableName);
                        frm.VisibleColumns = new string[] { "FamilyTypeName" };
                        frm.VisibleColumnsHeaders = new string[] { "Material" };
                        frm.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

                        frm.HidePanelMove();
                        if (frm.ShowDialog() == DialogResult.OK)
                        {
                            rp.DataSource.ValueStrings = new List<string>();
                            foreach (DataRow row in rp.DataSource.DataSet.Tables[RuleParameterSet.Selected_TableName].Rows)
                            {
                                rp.DataSource.ValueStrings.Add(row[rp.DataSource.DisplayName].ToString());
                            }
                            rp.ValueString = rp.DataSource.ValueStrings_ToString();
                            dgData.CurrentCell.OwningRow.Cells["Value"].Value = rp.ValueString;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Column and row of the most recent rejected edit, shared across instances; -1 until a
        /// rejection occurs.
        /// </summary>
        private static int cValidating = -1;
        private static int rValidating = -1;
    }
}
