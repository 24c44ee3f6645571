/*
 * Shows a list of name/value pairs in a details ListView and returns the user's choice. The main
 * constructor adds one row per pair and keeps each pair's value in the row's Tag. It then applies
 * check and grey states by input position, optionally sorts, and sizes the columns. In
 * single-select mode the caller reads SelectedText and SelectedId after the dialog closes. In
 * multi-select mode the list shows check boxes, and SelectedTexts and SelectedIds return the
 * checked rows instead. OK, Cancel and double-click set DialogResult and close the form.
 */
using MilaTix.Revit.Extentions.Common;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Utilities;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Forms
{
  [DesignerGenerated]
  public class FormListSelector : Form, IF1Help
  {
    /// <summary>
    /// Current positions of the items, given by input order, whose check is forced off by
    /// listView_ItemCheck; read again on each check, so they follow their rows through sorting.
    /// </summary>
    private IEnumerable<int> _disabledIndices;
    private bool _multiSelect;
    private bool _showValues;
    private bool _useSavedSize;
    private IContainer components;
    internal Button buttonOk;
    internal Button buttonCancel;
    internal ListView listView;
    internal ColumnHeader valueColumn;
    internal Button buttonDeselect;
    internal ColumnHeader nameColumn;

    /// <summary>Displayed text of the selected item</summary>
    public string SelectedText
    {
      get {
        // Null unless exactly one row is highlighted; the designer turns MultiSelect off, so at
        // most one row can be.
        return listView.SelectedItems.Count == 1 ? listView.SelectedItems[0].Text : null;
      }
    }

    /// <summary>Displayed texts of the checked items</summary>
    public IEnumerable<string> SelectedTexts
    {
      get {
        List<string> stringList = new List<string>();
        // Built from checked rows only, ignoring the highlight; empty when the form is not in
        // multi-select mode.
        if (_multiSelect)
        {
          foreach (ListViewItem checkedItem in listView.CheckedItems)
            stringList.Add(checkedItem.Text);
        }
        return stringList;
      }
    }

    /// <summary>Values of the checked items</summary>
    public IEnumerable<object> SelectedIds
    {
      get {
        List<object> objectList = new List<object>();
        if (_multiSelect)
        {
          foreach (ListViewItem checkedItem in listView.CheckedItems)
            objectList.Add(checkedItem.Tag);
        }
        return objectList;
      }
    }

    /// <summary>Value of the selected item</summary>
    public object SelectedId
    {
      get {
        return listView.SelectedItems.Count == 1 ? listView.SelectedItems[0].Tag : null;
      }
    }

    private FormListSelector(bool useSavedSettings)
    {
      Resize += new EventHandler(fListSelector_Resize);
      Load += new EventHandler(FormListSelector_Load);
      FormClosed += new FormClosedEventHandler(FormListSelector_FormClosed);
      InitializeComponent();
      HelpRequested += new HelpEventHandler(OpenHelp);
    }

    /// <summary>
    /// Creates a list selector form, sorted by default, using the given key-value pair items of type <see cref="T:System.String" />-<see cref="T:System.Object" />. The values are stored in the <see cref="P:System.Windows.Forms.ListViewItem.Tag" /> property of the item.
    /// </summary>
    public FormListSelector(IEnumerable<KeyValuePair<string, object>> items)
      : this(items, false)
    {
    }

    /// <summary>
    /// Creates a list selector form using the given (multi-select option) (unsorted) key-value pair items of type <see cref="T:System.String" />-<see cref="T:System.Object" />. The values are stored in the <see cref="P:System.Windows.Forms.ListViewItem.Tag" /> property of the item.
    /// </summary>
    public FormListSelector(IEnumerable<KeyValuePair<string, object>> items, bool multiSelect)
      : this(string.Empty, items, multiSelect, true, null, null, false, false)
    {
    }

    /// <summary>
    /// Creates a list selector form with the given window caption, sorted by default, using the given (unsorted) key-value pair items of type <see cref="T:System.String" />-<see cref="T:System.Object" />. The values are stored in the <see cref="P:System.Windows.Forms.ListViewItem.Tag" /> property of the item.
    /// </summary>
    public FormListSelector(string caption, IEnumerable<KeyValuePair<string, object>> items)
      : this(caption, items, false, true, null, null, false, false)
    {
    }

    /// <summary>
    /// Creates a list selector form with the given window caption, using the given key-value pair items of type <see cref="T:System.String" />-<see cref="T:System.Object" />. The values are stored in the <see cref="P:System.Windows.Forms.ListViewItem.Tag" /> property of the item.
    /// </summary>
    public FormListSelector(
      string caption,
      IEnumerable<KeyValuePair<string, object>> items,
      bool multiselect,
      bool autosort,
      IEnumerable<int> checkedIndices,
      IEnumerable<int> disabledIndices,
      bool useSavedSettings,
      bool showValues)
      : this(useSavedSettings)
    {
      _useSavedSize = useSavedSettings;
      _multiSelect = multiselect;
      // The designer sets Ascending, which would sort rows as they are added; turning it off keeps
      // rows in input order so checkedIndices and disabledIndices land on the intended items.
      listView.Sorting = SortOrder.None;
      listView.CheckBoxes = _multiSelect;
      buttonDeselect.Visible = _multiSelect;
      if (!string.IsNullOrEmpty(caption))
        Text = caption;
      foreach (KeyValuePair<string, object> keyValuePair in items)
      {
        ListViewItem listViewItem = new ListViewItem(keyValuePair.Key);
        // The second column shows the value's ToString text, or empty for a null value, while Tag
        // keeps the original object for SelectedId and SelectedIds.
        listViewItem.SubItems.Add(new ListViewItem.ListViewSubItem(listViewItem, keyValuePair.Value != null ? keyValuePair.Value.ToString() : string.Empty));
        listViewItem.Tag = keyValuePair.Value;
        listView.Items.Add(listViewItem);
      }
      // Check presets apply only in multi-select mode; an index outside the item count throws
      // ArgumentOutOfRangeException from the Items indexer.
      if (multiselect && checkedIndices != null && checkedIndices.Any())
      {
        foreach (int checkedIndex in checkedIndices)
          listView.Items[checkedIndex].Checked = true;
      }
      if (disabledIndices != null)
      {
        _disabledIndices = disabledIndices.Select(i => listView.Items[i]).ToList().Select(item => item.Index);
        // Disabled rows are only greyed here; their checks are blocked in listView_ItemCheck.
        foreach (int disabledIndex in disabledIndices)
          listView.Items[disabledIndex].ForeColor = SystemColors.InactiveCaptionText;
      }
      if (autosort)
      {
        // Sorting runs after the check and grey states are set, so those states move with their
        // rows rather than staying at fixed positions.
        listView.Sort();
        listView.Sorting = SortOrder.Ascending;
      }
      _showValues = showValues;
      if (showValues)
      {
        listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        // With the designer width of 268 the name column gets 203 and the value column 45, leaving
        // 20 pixels free.
        nameColumn.Width = listView.Width - 20 - 45;
        valueColumn.Width = 45;
      }
      else
      {
        listView.HeaderStyle = ColumnHeaderStyle.None;
        // The value column is removed rather than hidden, so from then on only nameColumn is
        // resized.
        listView.Columns.Remove(valueColumn);
        nameColumn.Width = listView.Width - 20;
      }
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
      // Clearing the highlight makes SelectedText and SelectedId return null after this close.
      listView.SelectedItems.Clear();
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void okButton_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.OK;
      Close();
    }

    private void FormListSelector_FormClosed(object sender, FormClosedEventArgs e)
    {
    }

    private void FormListSelector_Load(object sender, EventArgs e)
    {
      MyGUI.SetFormLocationByMouse(this);
    }

    private void fListSelector_Resize(object sender, EventArgs e)
    {
      // The list is anchored on all sides and grows with the form, so the column widths are
      // recomputed with the same formula as the constructor.
      if (_showValues)
      {
        nameColumn.Width = listView.Width - 20 - 45;
        valueColumn.Width = 45;
      }
      else
        nameColumn.Width = listView.Width - 20;
    }

    private void listView_DoubleClick(object sender, EventArgs e)
    {
      // Double-click accepts only in single-select mode with exactly one row highlighted; in
      // check-box mode it does nothing here.
      if (_multiSelect || listView.SelectedIndices.Count != 1)
        return;
      DialogResult = DialogResult.OK;
      Close();
    }

    private void buttonDeselect_Click(object sender, EventArgs e)
    {
      if (!_multiSelect)
        return;
      foreach (ListViewItem listViewItem in listView.Items)
        listViewItem.Checked = false;
    }

    private void listView_ItemCheck(object sender, ItemCheckEventArgs e)
    {
      // Any attempt to check a row listed in _disabledIndices is turned back to unchecked before
      // the state changes.
      if (_disabledIndices == null || !_disabledIndices.Contains(e.Index))
        return;
      e.NewValue = CheckState.Unchecked;
    }

    public void OpenHelp(object sender, HelpEventArgs hlpevent)
    {
      // Handles F1 by showing the help of the configured app domain.
      MilaTix.Utilities.AppDomainUtils.ConfigAppDomain.ShowHelp();
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      // Unlike cancelButton_Click this leaves the highlight in place, so SelectedText and
      // SelectedId can still return a row after Cancel; DialogResult tells the two outcomes apart.
      DialogResult = DialogResult.Cancel;
      Close();
    }

    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (!disposing || components == null)
          return;
        components.Dispose();
      }
      finally
      {
        // The base form is disposed in finally, so it runs even when the components container
        // throws.
        base.Dispose(disposing);
      }
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
      buttonOk = new Button();
      buttonCancel = new Button();
      listView = new ListView();
      nameColumn = new ColumnHeader();
      valueColumn = new ColumnHeader();
      buttonDeselect = new Button();
      SuspendLayout();
      buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      buttonOk.Location = new Point(124, 233);
      buttonOk.Name = "buttonOk";
      buttonOk.Size = new Size(75, 23);
      buttonOk.TabIndex = 0;
      buttonOk.Text = "&OK";
      buttonOk.UseVisualStyleBackColor = true;
      buttonOk.Click += new EventHandler(okButton_Click);
      buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      buttonCancel.Location = new Point(205, 233);
      buttonCancel.Name = "buttonCancel";
      buttonCancel.Size = new Size(75, 23);
      buttonCancel.TabIndex = 1;
      buttonCancel.Text = "&Cancel";
      buttonCancel.UseVisualStyleBackColor = true;
      buttonCancel.Click += new EventHandler(buttonCancel_Click);
      listView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      listView.Columns.AddRange(new ColumnHeader[2]
      {
        nameColumn,
        valueColumn
      });
      listView.FullRowSelect = true;
      listView.HeaderStyle = ColumnHeaderStyle.None;
      listView.HideSelection = false;
      listView.Location = new Point(12, 12);
      listView.MultiSelect = false;
      listView.Name = "listView";
      listView.Size = new Size(268, 215);
      listView.Sorting = SortOrder.Ascending;
      listView.TabIndex = 2;
      listView.UseCompatibleStateImageBehavior = false;
      listView.View = View.Details;
      listView.DoubleClick += new EventHandler(listView_DoubleClick);
      listView.ItemCheck += new ItemCheckEventHandler(listView_ItemCheck);
      nameColumn.Text = "Name";
      valueColumn.Text = "Value";
      buttonDeselect.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      buttonDeselect.Location = new Point(12, 233);
      buttonDeselect.Name = "buttonDeselect";
      buttonDeselect.Size = new Size(75, 23);
      buttonDeselect.TabIndex = 3;
      buttonDeselect.Text = "Select none";
      buttonDeselect.UseVisualStyleBackColor = true;
      buttonDeselect.Visible = false;
      buttonDeselect.Click += new EventHandler(buttonDeselect_Click);
      AutoScaleDimensions = new SizeF(6f, 13f);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(292, 262);
      Controls.Add(buttonDeselect);
      Controls.Add(listView);
      Controls.Add(buttonCancel);
      Controls.Add(buttonOk);
      MinimizeBox = false;
      MinimumSize = new Size(284, 289);
      Name = nameof (FormListSelector);
      ShowIcon = false;
      Text = "Select item";
      ResumeLayout(false);
    }

    /// <summary>
    /// Runs only InitializeComponent, so no items are added and the resize, load and help handlers
    /// are not attached.
    /// </summary>
    public FormListSelector()
    {
      InitializeComponent();
    }
  }
}
