/*
 * Shows the values of a RuleParameterSet in an editable grid and reports edits to an
 * InsertElementsControler. Callers construct the control and must then call Init, which turns the
 * set into a DataTable and binds it to the grid. Init then hides the bookkeeping columns, sets
 * widths and localized headers, and calls InitData, which swaps each row's Value cell by parameter
 * type and attaches tooltips. Last, FormRuleParameters_Shown hides some rows and replays chosen
 * rows to the controller. Grid edits reach the controller only after InitData sets _isLoaded, and
 * RefreshParameterSet copies the table back into the set.
 */
using MilaTix.Revit.Extentions.Common.Serializations.RuleParameters;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Data;
using System.Windows.Forms;
using Autodesk.Revit.DB;
namespace MilaTix.Revit.Extentions.VB;

internal partial class UserControlRuleParameters : UserControl
{
    public RuleParameterSet ParameterSet;
    /// <summary>
    /// Stays false while Init binds and replaces cells, so those changes are not reported as user
    /// edits; it is set only at the end of InitData.
    /// </summary>
    protected bool _isLoaded = false;
    /// <summary>
    /// The grid's bound table; edits land here and reach ParameterSet only through
    /// RefreshParameterSet.
    /// </summary>
    private DataTable _data;
    private bool _keyValueReadOnly;
    internal InsertElementsControler InsertElementsControler;

    public UserControlRuleParameters()
    {
        // This call is required by the designer.
        InitializeComponent();
    }

    /// <summary>
    /// The table from ToDataTable must contain the columns Name, RuleParameter, Caption and Value,
    /// because they are looked up by name right after binding.
    /// </summary>
    public void Init(RuleParameterSet oParameterSet, InsertElementsControler controler, string formText = null, bool columnHeadersVisible = true, bool keyValueReadOnly = false)
    {
        this.InsertElementsControler = controler;
        ParameterSet = oParameterSet;
        this._data = ParameterSet.ToDataTable();
        // Clearing the source first drops any earlier binding, so the columns are generated afresh
        // from the new table.
        dgData.DataSource = null;
        dgData.DataSource = _data;

        dgData.Columns["Name"].Visible = false;
        dgData.Columns["Name"].ReadOnly = true;
        dgData.Columns["RuleParameter"].Visible = false;
        dgData.Columns["RuleParameter"].ReadOnly = true;
        dgData.Columns["Caption"].ReadOnly = true;
        dgData.Columns["Value"].ReadOnly = false;
        dgData.ColumnHeadersVisible = columnHeadersVisible;
        // Widths are set while autosizing is off, then Fill stretches the columns to the control.
        // A configured width of 10 or less, such as an unset 0, keeps the column's default width.
        dgData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        if (oParameterSet.CaptionWidth > 10)
            dgData.Columns["Caption"].Width = oParameterSet.CaptionWidth;
        if (oParameterSet.ValueWidth > 10)
        {
            dgData.Columns["Value"].Width = oParameterSet.ValueWidth;
        }
        dgData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        // Localization runs before formText, so a caller-supplied title replaces the localized
        // one.
        SetMultilanguage();
        if (formText is not null)
            Text = formText;
        // Must be stored before InitData, which reads it when building key-value cells.
        this._keyValueReadOnly = keyValueReadOnly;
        InitData();
        FormRuleParameters_Shown();
    }

    /// <summary>
    /// If a lookup fails, the exception is swallowed and the remaining headers keep their earlier
    /// text.
    /// </summary>
    private void SetMultilanguage()
    {
        try
        {
            Text = Ac.Mui.Localization.GetString("labelRuleParameters");
            dgData.Columns["Caption"].HeaderText = Ac.Mui.Localization.GetString("labelRuleParameter");
            dgData.Columns["Value"].HeaderText = Ac.Mui.Localization.GetString("labelValue");
        }
        catch (Exception ex)
        {
            ProjectData.SetProjectError(ex);
            ProjectData.ClearProjectError();
        }
    }

    /// <summary>
    /// Copies the edited table values back into ParameterSet; call it before reading values from
    /// the set.
    /// </summary>
    internal void RefreshParameterSet()
    {
        ParameterSet.Refresh(_data);
    }

    /// <summary>
    /// Assumes grid row i shows RuleParameters[i], meaning the table keeps the set's order and the
    /// grid is unsorted.
    /// </summary>
    private void InitData()
    {
        if (dgData.Rows.Count > 0)
            dgData.CurrentCell = dgData.Rows[0].Cells["Value"];
        var loopTo = ParameterSet.RuleParameters.Count - 1;
        for (int i = 0; i <= loopTo; i++)
        {
            // DataType is only valid after SetDataType, so this call must come before the type
            // test below.
            ParameterSet.RuleParameters[i].SetDataType();
            // Boolean parameters get a checkbox, and parameters with key values get a cell
            // prepared by SetDataSource. Any other parameter keeps the default text cell.
            if (ParameterSet.RuleParameters[i].DataType.Equals(typeof(bool)))
                dgData.Rows[i].Cells["Value"] = new DataGridViewCheckBoxCell();
            else if (ParameterSet.RuleParameters[i].KeyValues is not null && ParameterSet.RuleParameters[i].KeyValues.Count > 0)
            {
                var rowCells = dgData.Rows[i].Cells;
                DataGridViewCell valueCell = rowCells["Value"];
                // The cell goes by ref so SetDataSource can hand back a different cell object,
                // which is then stored in the row.
                ParameterSet.RuleParameters[i].SetDataSource(ref valueCell);
                rowCells["Value"] = valueCell;
                if (_keyValueReadOnly)
                    dgData.Rows[i].Cells["Value"].ReadOnly = true;
                try
                {
                    // If SetDataSource produced something other than a combo box, the cast throws
                    // and the catch leaves the cell unstyled.
                    var cb = (DataGridViewComboBoxCell)dgData.Rows[i].Cells["Value"];
                    if (cb is not null)
                    {
                        // Manually added parameters show a drop-down button, while the others show
                        // their value with no button.
                        if (ParameterSet.RuleParameters[i].ManualyAdded)
                        {
                            cb.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                        }
                        else
                        {
                            cb.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }

            if (ParameterSet.RuleParameters[i].Hidden)
            {
                // A bound grid cannot hide the row that holds the current cell, so the selection
                // and current cell are cleared first.
                dgData.ClearSelection();
                dgData.CurrentCell = null;
                dgData.Rows[i].Visible = false;
            }
            if (!string.IsNullOrWhiteSpace(ParameterSet.RuleParameters[i].ToolTipDescription))
            {

                foreach (DataGridViewCell item in dgData.Rows[i].Cells)
                {
                    // Only the visible Caption cell gets the tooltip, and only in SmartHangers
                    // mode. The name test is case-sensitive.
                    if (item.OwningColumn.Visible & string.Compare(item.OwningColumn.Name, "Caption", false) == 0 && GlobalConstantsIE.IsSmartHangers)
                    {
                        Elsehemy.SuperToolTipInfoWrapper SuperToolTipInfoWrapper1 = new Elsehemy.SuperToolTipInfoWrapper();
                        // Customize the Super Tooltip content
                        Elsehemy.SuperToolTipInfo nfo = new Elsehemy.SuperToolTipInfo();
                        nfo.BodyText = ParameterSet.RuleParameters[i].ToolTipDescription;
                        nfo.BodyFont = dgData.Font;
                        SuperToolTipInfoWrapper1.SuperToolTipInfo = nfo;
                        SuperToolTipInfoWrapper1.UseSuperToolTip = true;
                        // And set the Super Tooltip
                        switch (ParameterSet.RuleParameters[i].Name ?? "")
                        {
                            case "IntersectionCategory":
                                {
                                    nfo.FooterImage = My.Resources.SmartHangers.IntersectionCategory;
                                    nfo.ShowFooter = true;
                                    break;
                                }
                            case "LayoutRule":
                                {
                                    nfo.FooterImage = My.Resources.SmartHangers.Layout;
                                    nfo.ShowFooter = true;
                                    break;
                                }
                            case "Offset":
                                {
                                    nfo.FooterImage = My.Resources.SmartHangers.SideOffset;
                                    nfo.ShowFooter = true;
                                    break;
                                }
                            case "SEExtension":
                                {
                                    nfo.FooterImage = My.Resources.SmartHangers.SEExtension;
                                    nfo.ShowFooter = true;
                                    break;
                                }
                            case "SEExtensionOption":
                                {
                                    nfo.FooterImage = My.Resources.SmartHangers.StartEnd;
                                    nfo.ShowFooter = true;
                                    break;
                                }
                            case "ConnectionType":
                                {
                                    nfo.FooterImage = My.Resources.SmartHangers.ConnectionType;
                                    nfo.ShowFooter = true;
                                    break;
                                }
                        }

                        sToolTip.SetSuperStuff(item, SuperToolTipInfoWrapper1);
                    }
                }
            }
        }
        _isLoaded = true;
    }

    /// <summary>
    /// Once the grid is loaded, an edit reaches the controller; subclasses may override it.
    /// </summary>
    protected virtual void dgData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
        // A RowIndex of -1 is a header change and is ignored, as is every change when no
        // controller is set.
        if (_isLoaded && e.RowIndex >= 0)
            InsertElementsControler?.ParameterCellValueChanged(dgData, e);
    }

    /// <summary>
    /// Runs once at the end of Init, after _isLoaded is already true. Any exception, including one
    /// from the controller, is swallowed, which leaves later steps undone.
    /// </summary>
    private void FormRuleParameters_Shown()
    {
        try
        {
            dgData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            var distributionRowIndex = -1;
            var intersectionRowIndex = -1;
            foreach (DataGridViewRow row in dgData.Rows)
            {
                try
                {
                    // The try is per row, so a row whose RuleParameter cell does not hold a
                    // RuleParameter is skipped without stopping the loop.
                    var pr = (RuleParameter)row.Cells["RuleParameter"].Value;
                    if (pr.ManualyAdded)
                        row.Cells["Value"].ReadOnly = false;
                    switch (pr.Name ?? "")
                    {
                        // These four parameters are always hidden, whatever their Hidden flag
                        // says.
                        case var @case when string.Compare(@case, "DistributionBy", false) == 0:
                        case var case1 when string.Compare(case1, "DistributionOn", false) == 0:
                        case var case2 when string.Compare(case2, "LayoutDirection", false) == 0:
                        case var case3 when string.Compare(case3, "Group", false) == 0:
                            {
                                row.Visible = false;
                                break;
                            }

                        case var case4 when string.Compare(case4, "ConnectionType", false) == 0:
                            {
                                // Holds the ConnectionType row index, which is replayed to the
                                // controller below.
                                distributionRowIndex = row.Index;
                                break;
                            }

                        case var case5 when string.Compare(case5, "IntersectionCategory", false) == 0:
                            {
                                intersectionRowIndex = row.Index;
                                break;
                            }
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }

            // Replays ConnectionType and then IntersectionCategory as though they were edited, so
            // the controller applies its dependent changes at load. A value of -1 means that
            // parameter is absent.
            if (distributionRowIndex >= 0)
            {
                var e_ = new DataGridViewCellEventArgs(0, distributionRowIndex);
                InsertElementsControler.ParameterCellValueChanged(dgData, e_);
            }
            if (intersectionRowIndex >= 0)
            {
                var e_ = new DataGridViewCellEventArgs(0, intersectionRowIndex);
                InsertElementsControler.ParameterCellValueChanged(dgData, e_);
            }

            // Formatting runs after both replays, so it sees their effects.
            InsertElementsControler.SetParametersFormating(dgData);
        }
        catch (Exception ex)
        {
            ProjectData.SetProjectError(ex);
            ProjectData.ClearProjectError();
        }
    }

    /// <summary>
    /// Because this handler exists, the grid does not show its default error dialog, so bad input
    /// such as text in a numeric cell fails silently.
    /// </summary>
    private void dgData_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
    }

    private void dgData_MouseMove(object sender, MouseEventArgs e)
    {
    }
}
