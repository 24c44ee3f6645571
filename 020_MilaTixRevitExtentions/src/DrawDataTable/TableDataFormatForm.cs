/*
 * Copies the rows of a DataGridView into strings and lets the user set per-column formatting for a
 * table that is then drawn into a Revit drafting view. The constructor fills _rowData, and Load
 * builds one DataFormattingSettings entry in _formatingContent for each ListBoxFields item: the
 * row-number column first, then each visible grid column. Every control handler writes into the
 * entry at _selectedIndexes.selectedIndex and then calls CalCulateTableWidthAndHeight. That method
 * rebuilds _data as a header row, the data rows and an optional total row, and refreshes the size
 * labels. The OK button validates the input, then runs the drawing either directly or as a task
 * registered for modeless execution, and the drawing ends in InitializeTable.DrawDataTable.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementUtils;
using MilaTix.ProgressBar;
using MilaTix.Utilities;
using PelreLia.Gui;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Form = System.Windows.Forms.Form;
using View = Autodesk.Revit.DB.View;

namespace MilaTix.Revit.Extentions.DrawDataTable {
  public partial class TableDataFormatForm : Form {
    /// <summary>
    /// Set by the caller. When true, ButtonDraw_ClickTask wraps creation of the new drafting view
    /// in its own transaction, and the flag is passed on to InitializeTable.DrawDataTable.
    /// </summary>
    public bool initTransaction4Modless = false;
    #region fields
    /// <summary>
    /// Holds the text note types in the same order as the items of the header, text and footer
    /// combo boxes, so a combo SelectedIndex indexes this list directly.
    /// </summary>
    private List<TextNoteType> _textTypes = new List<TextNoteType>();
    /// <summary>
    /// Parallel to the ComboBoxDraftingViews items, so selectedDraftingViewIndex picks the view to
    /// update.
    /// </summary>
    private List<View> _availableDraftingViews = new List<View>();
    /// <summary>
    /// Every drafting view in the model; ValidateFormInput uses it to reject a new name that
    /// already exists.
    /// </summary>
    private List<View> _allDraftingViews = new List<View>();
    private Document _document;
    /// <summary>
    /// Source grid; its visible columns define the table fields and their order.
    /// </summary>
    private DataGridView _elements;
    private View _view;
    private UIApplication _uiApp;
    /// <summary>
    /// Starts with null types; Load replaces it with the first text type in all three roles.
    /// </summary>
    private TableTextTypes _tableTextTypes = new TableTextTypes(null, null, null);
    /// <summary>
    /// Both counts are read once in the constructor, so later changes to the grid are not seen by
    /// the form.
    /// </summary>
    private int _columnCount, _rowCount;
    /// <summary>
    /// Holds the current field, alignment, text type and drafting view indexes, all starting at 0.
    /// </summary>
    private SelectedFieldIndexes _selectedIndexes = new SelectedFieldIndexes(0, 0, 0, 0, 0, 0, 0);
    /// <summary>
    /// Graphics created from the grid and passed to FindColumnsWidths.calculateTableDimmensions on
    /// every recalculation.
    /// </summary>
    private Graphics _g;
    /// <summary>
    /// Result of the last full-table measurement, handed to DrawDataTable.
    /// </summary>
    private TableDimensions _tableDimensions;
    /// <summary>
    /// Filled in DrawTable from _formatingContent, just before drawing.
    /// </summary>
    private List<int> _alignmentSet = new List<int>();
    private List<int> _alignmentTextSet = new List<int>();
    private List<int> _roundingSet = new List<int>();
    /// <summary>
    /// Rebuilt on every recalculation: index 0 is the header row, then one row per grid row, then
    /// the total row if any visible field totals.
    /// </summary>
    private List<List<string>> _data = new List<List<string>>();
    /// <summary>
    /// Entry 0 is the row-number column, then one entry per visible grid column, in the same order
    /// as the ListBoxFields items.
    /// </summary>
    private List<DataFormattingSettings> _formatingContent = new List<DataFormattingSettings>();
    /// <summary>
    /// One list per grid row: the 1-based row number as text, then the text of each visible cell.
    /// </summary>
    private List<List<string>> _rowData = new List<List<string>>();
    #endregion
    #region Constructors
    /// <summary>
    /// Delegates to the main constructor, then overrides the localized form title with the given
    /// caption.
    /// </summary>
    public TableDataFormatForm(DataGridView dataGridElements, UIApplication uiApp, string caption, Action<Action> registerTaskForModeless) : this(dataGridElements, uiApp, registerTaskForModeless) {
      Text = caption;
    }
    /// <summary>
    /// A null registerTaskForModeless means the form runs modally. Chaining to this() runs
    /// InitializeComponent and localization before the fields are set.
    /// </summary>
    public TableDataFormatForm(DataGridView dataGridElements, UIApplication uiApp, Action<Action> registerTaskForModeless) : this() {
      _registerTaskForModeless = registerTaskForModeless;
      _elements = dataGridElements;
      _g = _elements.CreateGraphics();
      _uiApp = uiApp;
      _columnCount = _elements.Columns.Count;
      _rowCount = _elements.Rows.Count;
      //Filling _rowData
      for (int row = 0; row < _rowCount; row++) {
        // Example: grid row 0 with visible cells "A" and null becomes ["1", "A", ""].
        List<string> listRow = new List<string> {
          (row + 1).ToString()
        };
        for (int column = 0; column < _columnCount; column++) {
          // Hidden columns are skipped, so position k+1 of a row lines up with _formatingContent
          // entry k+1.
          if (_elements.Columns[column].Visible == true) {
            if (_elements.Rows[row].Cells[column].Value != null) {
              listRow.Add(_elements.Rows[row].Cells[column].Value.ToString());
            }
            else {
              listRow.Add("");
            }
          }
        }
        _rowData.Add(listRow);
      }
      _document = uiApp.ActiveUIDocument.Document;
      GuiDisableCompatibleTextRendering.Run(this);
    }
    #endregion
    #region Inicializations
    /// <summary>
    /// Also used by the designer; the DesignMode check skips localization at design time.
    /// </summary>
    public TableDataFormatForm() {
      InitializeComponent();
      if (!DesignMode) { Localization.SetControlsText(this); }
    }
    /// <summary>
    /// Order matters here. The alignment and rounding items must exist before PopulateListBox and
    /// CheckForCalculateTotalCheckBox index them, and the text types must exist before Items[0] and
    /// _textTypes[0] are read, so at least one text note type is required.
    /// </summary>
    private void TableDataFormatForm_Load(object sender, EventArgs e) {
      ComboBoxAlignment.Items.Add(align_Center);
      ComboBoxAlignment.Items.Add(align_Left);
      ComboBoxAlignment.Items.Add(align_Right);
      ComboBoxTextAlignment.Items.Add(align_Center);
      ComboBoxTextAlignment.Items.Add(align_Left);
      ComboBoxTextAlignment.Items.Add(align_Right);
      ComboBoxRounding.Items.Add(rounding_0);
      ComboBoxRounding.Items.Add(rounding_1);
      ComboBoxRounding.Items.Add(rounding_2);
      ComboBoxRounding.Items.Add(rounding_3);
      // Shows the data row count; CheckForFooterTypeAvailability may raise it by one for a total
      // row.
      labelNumberOfRows.Text = _rowCount.ToString();
      LabelHeightDimension.Text = "";
      LabelWidthDimension.Text = "";
      LabelWidthDimensionRows.Text = "";
      LabelMaximumNumberOfRowsHeight.Text = "0";
      // Raises CheckedChanged, which enables the drafting name box.
      radioButtonCreate.Checked = true;
      PopulateComboBoxDraftingViews();
      // If no drafting view owns a group with its own name, update mode cannot be chosen.
      if (ComboBoxDraftingViews.Items.Count > 0) {
        ComboBoxDraftingViews.Text = ComboBoxDraftingViews.Items[0].ToString();
      }
      else {
        radioButtonUpdate.Enabled = false;
      }
      // Enabled again only while the update radio button is checked.
      ComboBoxDraftingViews.Enabled = false;
      PopulateTextTypes();
      // PopulateListBox ends by selecting item 0, which runs initListBoxFields and thereby the
      // first recalculation, so the text types must already be loaded.
      PopulateListBox();
      ComboBoxTextType.Text = ComboBoxTextType.Items[0].ToString();
      ComboBoxHeaderType.Text = ComboBoxHeaderType.Items[0].ToString();
      ComboBoxFooterType.Text = ComboBoxFooterType.Items[0].ToString();
      // All three roles start with the first text type until the user picks others.
      _tableTextTypes = new TableTextTypes(_textTypes[0], _textTypes[0], _textTypes[0]);
      ComboBoxAlignment.Text = ComboBoxAlignment.Items[0].ToString();
      // selectedIndex is 0 here because of the selection made in PopulateListBox.
      ComboBoxTextAlignment.Text = ComboBoxTextAlignment.Items[_selectedIndexes.selectedIndex].ToString();
      CheckForCalculateTotalCheckBox(_selectedIndexes.selectedIndex);
      CheckForFooterTypeAvailability();
      // Built from the current culture's decimal separator, e.g. "2.0" or "2,0", so the later
      // double.TryParse with the current culture accepts it. Assigning Text raises TextChanged and
      // recalculates.
      TextBoxRowHeightFactor.Text = "2" + CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + "0";
      checkBoxMaximumNumberOfRows.Checked = false;
      TextBoxMaximumNumberOfRows.Enabled = false;
    }
    /// <summary>
    /// Adds list items and formatting entries in step, so a list index is also an index into
    /// _formatingContent.
    /// </summary>
    private void PopulateListBox() {
      ListBoxFields.Items.Add(Localization.GetString("globalCaptionRowNumber"));
      var wrapHeaderName = false;
      var calculateTotal = false;
      var roundingNumber = -1;
      // The row-number column never offers a total: calculateTotalCheckBoxEnabled is false and
      // roundingNumber is -1, which keeps the rounding combo disabled for it.
      DataFormattingSettings dataFormatingColumnRowNumber = new DataFormattingSettings(hidden: false, wrapText: false, columnHeaderName: Localization.GetString("globalCaptionRowNumber"), alignment: Localization.GetString("globalCaptionHorizontal"), alignmentListBoxItem: ComboBoxAlignment.Items[0].ToString(), alignmentText: ComboBoxTextAlignment.Items[0].ToString(), wrapHeaderName: wrapHeaderName, calculateTotal: false, calculateTotalCheckBoxEnabled: calculateTotal, roundingNumber: roundingNumber);
      _formatingContent.Add(dataFormatingColumnRowNumber);

      for (int i = 0; i < _columnCount; i++) {
        if (_elements.Columns[i].Visible == true) {
          string columnName = _elements.Columns[i].Name;
          // HeaderText is preferred over Name when it differs and is not empty.
          if (columnName != _elements.Columns[i].HeaderText && !string.IsNullOrEmpty(_elements.Columns[i].HeaderText)) {
            columnName = _elements.Columns[i].HeaderText;
          }
          ListBoxFields.Items.Add(columnName);
          string cellValueType;
          // The value type is read from the cell in row 0, so the grid needs at least one row.
          cellValueType = _elements.Rows[0].Cells[i].ValueType.Name;
          wrapHeaderName = false;
          calculateTotal = false;
          roundingNumber = -1;
          // Only Double columns may total: the checkbox is enabled and the rounding starts at item
          // 1, while calculateTotal itself still starts false.
          if (cellValueType == "Double") {
            wrapHeaderName = false;
            calculateTotal = true;
            roundingNumber = 1;
          }
          dataFormatingColumnRowNumber = new DataFormattingSettings(hidden: false, wrapText: false, columnHeaderName: columnName, alignment: Localization.GetString("globalCaptionHorizontal"), alignmentListBoxItem: ComboBoxAlignment.Items[0].ToString(), alignmentText: ComboBoxTextAlignment.Items[0].ToString(), wrapHeaderName: wrapHeaderName, calculateTotal: false, calculateTotalCheckBoxEnabled: calculateTotal, roundingNumber: roundingNumber);
          _formatingContent.Add(dataFormatingColumnRowNumber);
        }
      }
      // Raises SelectedIndexChanged, which loads entry 0 into the field controls.
      ListBoxFields.SetSelected(0, true);
    }
    private void ListBoxFields_SelectedIndexChanged(object sender, EventArgs e) {
      initListBoxFields();
    }
    /// <summary>
    /// Copies the stored settings of the selected entry into the controls. The hidden and total
    /// boxes raise CheckedChanged when their value changes, which writes the same value back and
    /// recalculates. The wrap boxes are wired to Click, so assigning Checked here does not write
    /// back.
    /// </summary>
    private void initListBoxFields() {
      _selectedIndexes.selectedIndex = ListBoxFields.SelectedIndex;
      TextBoxHeadingName.Text = _formatingContent[_selectedIndexes.selectedIndex].columnHeaderName;
      ComboBoxAlignment.Text = _formatingContent[_selectedIndexes.selectedIndex].alignment;
      ComboBoxTextAlignment.Text = _formatingContent[_selectedIndexes.selectedIndex].alignmentText;
      // Runs after the heading text is set, because TextBoxHeadingName_TextChanged unchecks this
      // box and the stored value must be restored afterwards.
      if (_formatingContent[_selectedIndexes.selectedIndex].wrapHeaderName) {
        checkBoxHeadingWrap.Checked = true;
      }
      else {
        checkBoxHeadingWrap.Checked = false;
      }
      CheckIfWrapIsAvailable();
      CheckForCalculateTotalCheckBox(_selectedIndexes.selectedIndex);
      if (_formatingContent[_selectedIndexes.selectedIndex].hidden) {
        checkBoxHidden.Checked = true;
      }
      else {
        checkBoxHidden.Checked = false;
      }
      if (_formatingContent[_selectedIndexes.selectedIndex].calculateTotal) {
        checkBoxCalculateTotal.Checked = true;
      }
      else {
        checkBoxCalculateTotal.Checked = false;
      }
      if (_formatingContent[_selectedIndexes.selectedIndex].wrapText) {
        checkBoxWrapText.Checked = true;
      }
      else {
        checkBoxWrapText.Checked = false;
      }
      // Enabled per field, from the value type found in PopulateListBox.
      checkBoxCalculateTotal.Enabled = _formatingContent[_selectedIndexes.selectedIndex].calculateTotalCheckBoxEnabled;
      CalCulateTableWidthAndHeight();
    }
    /// <summary>
    /// Wrapping is offered only when the trimmed header name has an inner space; "Total area"
    /// allows it, "Area " does not.
    /// </summary>
    private void CheckIfWrapIsAvailable() {
      if (_formatingContent[_selectedIndexes.selectedIndex].columnHeaderName.Trim().IndexOf(' ') < 0) {
        checkBoxHeadingWrap.Enabled = false;
      }
      else {
        checkBoxHeadingWrap.Enabled = true;
      }
    }
    /// <summary>
    /// Both callers pass _selectedIndexes.selectedIndex, so the two indexes used here agree.
    /// Returns whether the field allows a total.
    /// </summary>
    private bool CheckForCalculateTotalCheckBox(int selectedIndex) {
      bool result = false;
      if (_formatingContent[_selectedIndexes.selectedIndex].calculateTotalCheckBoxEnabled) {
        ComboBoxRounding.Enabled = true;
        // Selects the stored rounding item; this raises ComboBoxRounding_SelectedIndexChanged,
        // which stores the same index and recalculates.
        ComboBoxRounding.Text = ComboBoxRounding.Items[_formatingContent[selectedIndex].roundingNumber].ToString();
        result = true;
      }
      else {
        ComboBoxRounding.Enabled = false;
        // Fields without totals keep roundingNumber -1, so the selection is cleared instead of
        // indexing Items[-1].
        ComboBoxRounding.SelectedIndex = -1;
      }
      return result;
    }
    /// <summary>
    /// Each type goes into _textTypes and into all three combos in the same order, keeping every
    /// combo index valid for _textTypes.
    /// </summary>
    private void PopulateTextTypes() {
      List<TextNoteType> textNoteTypes = _document.CollectAllTextNoteTypes();
      if (CollectionUtils.IsNullOrEmptyIList(textNoteTypes) == false) {
        foreach (TextNoteType textNoteType in textNoteTypes) {
          _textTypes.Add(textNoteType);
          ComboBoxHeaderType.Items.Add(textNoteType.Name);
          ComboBoxTextType.Items.Add(textNoteType.Name);
          ComboBoxFooterType.Items.Add(textNoteType.Name);
        }
        if (ComboBoxHeaderType.Items != null && ComboBoxHeaderType.Items.Count > 0) {
          ComboBoxHeaderType.SelectedIndex = 0;
        }
        if (ComboBoxTextType.Items != null && ComboBoxTextType.Items.Count > 0) {
          ComboBoxTextType.SelectedIndex = 0;
        }
        if (ComboBoxFooterType.Items != null && ComboBoxFooterType.Items.Count > 0) {
          ComboBoxFooterType.SelectedIndex = 0;
        }
      }
    }
    private void PopulateComboBoxDraftingViews() {
      //Collect all drafting views in the model
      _allDraftingViews.AddRange(new FilteredElementCollector(_uiApp.ActiveUIDocument.Document).OfClass(typeof(ViewDrafting)).ToElements().Cast<View>());
      //Keep the drafting views which contain a group with the same name as the view
      foreach (View view in _allDraftingViews) {
        // Limits the collector to elements owned by this view. A view owning several matching
        // groups is added once per group, keeping the combo items and the list in step.
        ElementOwnerViewFilter elementOwnerViewFilter = new ElementOwnerViewFilter(view.Id);
        foreach (Element element in new FilteredElementCollector(_document).WherePasses(elementOwnerViewFilter).OfClass(typeof(Group)).ToElements()) {
          if (((Group)element).Name == view.Name) {
            ComboBoxDraftingViews.Items.Add(view.Name);
            _availableDraftingViews.Add(view);
          }
        }
      }
    }
    #endregion
    #region Event handlers
    /// <summary>
    /// Supplied by the caller; null selects the modal path in ButtonDraw_Click.
    /// </summary>
    private Action<Action> _registerTaskForModeless;

    /// <summary>
    /// Validation runs on the UI thread first, so only valid input is ever scheduled or drawn.
    /// </summary>
    private void ButtonDraw_Click(object sender, EventArgs e) {
      bool update;
      double rowHeightFactor;

      if (ValidateFormInput(out update, out rowHeightFactor)) {
        if (_registerTaskForModeless != null) {
          // When running modelessly, we need to schedule a separate task to run when entering the API Context
          _registerTaskForModeless(() => ButtonDraw_ClickTask(sender, e));
          // And close the modeless window.
          Close();
        }
        else {
          // When running modally,  just run the event handler directly.
          ButtonDraw_ClickTask(sender, e);
        }
      }
    }
    /// <summary>
    /// Create mode makes a new drafting view; the typed name is passed to DrawDataTable later.
    /// Update mode reuses the view chosen in the combo.
    /// </summary>
    private void ButtonDraw_ClickTask(object sender, EventArgs e) {
      var update = false;
      if (radioButtonCreate.Checked) {
        // Same empty or single-space check as ValidateFormInput.
        if (TextBoxDraftingName.Text != "" && TextBoxDraftingName.Text != " ") {
          ViewDrafting viewDrafting = null;
          if (initTransaction4Modless) {
            using (Transaction transaction = new Transaction(_uiApp.ActiveUIDocument.Document)) {
              try {
                transaction.Start("Drawing table");
              }
              catch { }
              viewDrafting = ViewUtils.NewViewDrafting(_document);
              try {
                transaction.Commit();
              }
              catch { }
            }
          }
          else {
            viewDrafting = ViewUtils.NewViewDrafting(_document);
          }
          _view = viewDrafting;
        }
      }
      else if (radioButtonUpdate.Checked) {
        update = true;
        _view = _availableDraftingViews[_selectedIndexes.selectedDraftingViewIndex];
      }
      double rowHeightFactor = 0;
      double taryRowHeightFactor = 0;
      // Falls back to 0 when the text does not parse; on the OK path ValidateFormInput has already
      // required a parseable value.
      if (double.TryParse(TextBoxRowHeightFactor.Text, out taryRowHeightFactor) && TextBoxRowHeightFactor.Text.Length > 0) {
        rowHeightFactor = taryRowHeightFactor;
      }
      Close();
      DrawTable(update, rowHeightFactor); //do it when form is closed to provide main revit app activation
    }
    /// <summary>
    /// Shows a message and returns false for an empty or single-space name, a name already used by
    /// a drafting view, a name with a listed symbol, an unparseable row height factor, or a
    /// non-integer row limit.
    /// </summary>
    private bool ValidateFormInput(out bool update, out double rowHeightFactor) {
      update = false;
      rowHeightFactor = 0;
      try {
        if (radioButtonCreate.Checked) {
          if (TextBoxDraftingName.Text == "" || TextBoxDraftingName.Text == " ") {
            MessageBox.Show(Localization.GetString("messageEnterDraftingName"), "Revit");
            return false;
          }
          foreach (View view in _allDraftingViews) {
            if (view.Name == TextBoxDraftingName.Text) {
              MessageBox.Show(Localization.GetString("messageEnterDraftingName"), "Revit");
              return false;
            }
          }
          // For example "Table:1" or "A|B" is rejected.
          char[] invalidSymbols = { '\\', ':', ';', '{', '}', '[', ']', '|', '<', '>', '?', '\'', '~' };
          if (TextBoxDraftingName.Text.IndexOfAny(invalidSymbols) >= 0) {
            MessageBox.Show(Localization.GetString("messageValidSymbols"), "Revit");
            return false;
          }
        }
        else if (radioButtonUpdate.Checked) {
          update = true;
          _view = _availableDraftingViews[_selectedIndexes.selectedDraftingViewIndex];
        }
        double taryRowHeightFactor = 0;
        if (double.TryParse(TextBoxRowHeightFactor.Text, out taryRowHeightFactor) && TextBoxRowHeightFactor.Text.Length > 0) {
          rowHeightFactor = taryRowHeightFactor;
        }
        else {
          MessageBox.Show(Localization.GetString("messageValidRowHeightFactor"), "Revit");
          return false;
        }
        int maxRowsInput = 0;
        // Only checks that the row limit is an integer; CalCulateTableWidthAndHeight checks its
        // range.
        if (checkBoxMaximumNumberOfRows.Checked && !int.TryParse(TextBoxMaximumNumberOfRows.Text, out maxRowsInput)) {
          MessageBox.Show(Localization.GetString("messageRealNumber"), "Revit");
          return false;
        }
      }
      catch { }
      return true;
    }
    /// <summary>
    /// Derives the header and text alignments from _formatingContent, turns on header wrapping if
    /// any entry wraps, and picks the row limit and footer type before drawing from the current
    /// _data.
    /// </summary>
    private void DrawTable(bool update, double rowHeightFactor) {
      _alignmentSet = PopulateAlignmentSettings.PopulateAlignmentSettingsForHeaders(_formatingContent);
      _alignmentTextSet = PopulateAlignmentSettings.PopulateAlignmentSettingsForText(_formatingContent);
      bool wrapHeaderName = false;

      int n = _formatingContent.Count;
      for (int i = 0; i < n; i++) {
        if (_formatingContent[i].wrapHeaderName) {
          wrapHeaderName = true;
        }
      }
      // The default limit is _data.Count, which also counts the header and any total row; a
      // checked row limit replaces it.
      int maximumNumberOfRows = _data.Count;
      if (checkBoxMaximumNumberOfRows.Checked) {
        maximumNumberOfRows = Convert.ToInt32(TextBoxMaximumNumberOfRows.Text);
      }
      // With no visible total, the footer uses the data text type.
      if (ComboBoxFooterType.Enabled) {
        _tableTextTypes.footerType = _textTypes[_selectedIndexes.selectedIndexFooter];
      }
      else {
        _tableTextTypes.footerType = _textTypes[_selectedIndexes.selectedIndexText];
      }
      // TextBoxDraftingName.Text is passed in update mode too, and _tableDimensions comes from the
      // last full recalculation.
      InitializeTable.DrawDataTable(_uiApp, update, _view, TextBoxDraftingName.Text, _data, _alignmentSet, _alignmentTextSet, _tableTextTypes, wrapHeaderName, rowHeightFactor, maximumNumberOfRows, _tableDimensions, _formatingContent, initTransaction4Modless);
      if (Progress.IsShown) {
        Progress.Hide();
      }
      Close();
    }
    /// <summary>
    /// Appends the total row only if some visible field has calculateTotal; the sums are built from
    /// the raw _rowData, not from the formatted rows in _data.
    /// </summary>
    private void AddCalculatedSumRow() {
      bool calculateTotal = false;
      int n;

      n = _formatingContent.Count;
      for (int i = 0; i < n; i++) {
        if (!_formatingContent[i].hidden) {
          if (_formatingContent[i].calculateTotal) {
            calculateTotal = true;
          }
        }
      }
      List<string> calculatingResults = new List<string>();

      if (calculateTotal == true) {
        calculatingResults = CalculateColumnSum.CalculateSum(_rowData, _formatingContent);
        _data.Add(calculatingResults);
      }
    }

    /// <summary>
    /// Uses the same visible-and-total rule as AddCalculatedSumRow. With 12 data rows and one
    /// visible total the label shows 13, and the footer type combo is enabled only in that case.
    /// </summary>
    private void CheckForFooterTypeAvailability() {
      var calculateTotal = false;
      int n = _formatingContent.Count;
      for (int i = 0; i < n; i++) {
          if (!_formatingContent[i].hidden) {
            if (_formatingContent[i].calculateTotal) {
              calculateTotal = true;
            }
          }
        }
      if (calculateTotal) {
        labelNumberOfRows.Text = (_rowCount + 1).ToString();
        ComboBoxFooterType.Enabled = true;
      }
      else {
        ComboBoxFooterType.Enabled = false;
        labelNumberOfRows.Text = _rowCount.ToString();
      }
    }
    private void CheckBoxHidden_CheckedChanged(object sender, EventArgs e) {
      if (checkBoxHidden.Checked) {
        _formatingContent[_selectedIndexes.selectedIndex].hidden = true;
      }
      else {
        _formatingContent[_selectedIndexes.selectedIndex].hidden = false;
      }
      CalCulateTableWidthAndHeight();
    }
    /// <summary>
    /// Footer availability is updated first so the recalculation picks the footer type from the new
    /// enabled state.
    /// </summary>
    private void CheckBoxCalculateTotal_CheckedChanged(object sender, EventArgs e) {
      if (checkBoxCalculateTotal.Checked) {
        _formatingContent[_selectedIndexes.selectedIndex].calculateTotal = true;
      }
      else {
        _formatingContent[_selectedIndexes.selectedIndex].calculateTotal = false;
      }
      CheckForFooterTypeAvailability();
      CalCulateTableWidthAndHeight();
    }
    /// <summary>
    /// Unchecks the wrap box without changing the stored wrapHeaderName, because that box is
    /// Click-wired, then rechecks whether wrapping is possible for the new name.
    /// </summary>
    private void TextBoxHeadingName_TextChanged(object sender, EventArgs e) {
      _formatingContent[_selectedIndexes.selectedIndex].columnHeaderName = TextBoxHeadingName.Text;
      checkBoxHeadingWrap.Checked = false;
      CheckIfWrapIsAvailable();
      CalCulateTableWidthAndHeight();
    }
    /// <summary>
    /// The combo index indexes _textTypes directly because both were filled in the same order.
    /// </summary>
    private void ComboBoxHeaderType_SelectedIndexChanged(object sender, EventArgs e) {
      _selectedIndexes.selectedIndexHeader = ComboBoxHeaderType.SelectedIndex;
      _tableTextTypes.headerType = _textTypes[_selectedIndexes.selectedIndexHeader];
      CalCulateTableWidthAndHeight();
    }
    private void ComboBoxTextType_SelectedIndexChanged(object sender, EventArgs e) {
      _selectedIndexes.selectedIndexText = ComboBoxTextType.SelectedIndex;
      _tableTextTypes.textType = _textTypes[_selectedIndexes.selectedIndexText];
      CalCulateTableWidthAndHeight();
    }
    private void ComboBoxFooterType_SelectedIndexChanged(object sender, EventArgs e) {
      _selectedIndexes.selectedIndexFooter = ComboBoxFooterType.SelectedIndex;
      if (ComboBoxFooterType.Enabled) {
        _tableTextTypes.footerType = _textTypes[_selectedIndexes.selectedIndexFooter];
      }
      else {
        _tableTextTypes.footerType = _textTypes[_selectedIndexes.selectedIndexText];
      }
      CalCulateTableWidthAndHeight();
    }
    private void ButtonCancel_Click(object sender, EventArgs e) {
      Close();
    }
    private void ComboBoxAlignment_SelectedIndexChanged(object sender, EventArgs e) {
      _selectedIndexes.selectedAlignmentIndex = ComboBoxAlignment.SelectedIndex;
      _formatingContent[_selectedIndexes.selectedIndex].alignment = ComboBoxAlignment.Items[_selectedIndexes.selectedAlignmentIndex].ToString();
      CalCulateTableWidthAndHeight();
    }
    /// <summary>
    /// Unlike the header alignment, a text alignment change does not trigger a recalculation.
    /// </summary>
    private void ComboBoxTextAlignment_SelectedIndexChanged(object sender, EventArgs e) {
      _selectedIndexes.selectedTextAlignmentIndex = ComboBoxTextAlignment.SelectedIndex;
      _formatingContent[_selectedIndexes.selectedIndex].alignmentText = ComboBoxTextAlignment.Items[_selectedIndexes.selectedTextAlignmentIndex].ToString();
    }
    /// <summary>
    /// Click is raised after the box has toggled, so Checked already holds the new state, and it is
    /// not raised by assignments made in code.
    /// </summary>
    private void CheckBoxHeadingWrapClick(object sender, EventArgs e) {
      if (checkBoxHeadingWrap.Checked) {
        _formatingContent[_selectedIndexes.selectedIndex].wrapHeaderName = true;
      }
      else {
        _formatingContent[_selectedIndexes.selectedIndex].wrapHeaderName = false;
      }
      CalCulateTableWidthAndHeight();
    }
    /// <summary>
    /// Also wired to Click, so only user clicks change the stored wrapText.
    /// </summary>
    private void CheckBoxWrapText_CheckedChanged(object sender, EventArgs e) {
      if (checkBoxWrapText.Checked) {
        _formatingContent[_selectedIndexes.selectedIndex].wrapText = true;
      }
      else {
        _formatingContent[_selectedIndexes.selectedIndex].wrapText = false;
      }
      CalCulateTableWidthAndHeight();
    }
    /// <summary>
    /// Only create mode uses the name box.
    /// </summary>
    private void RadioButtonCreate_CheckedChanged(object sender, EventArgs e) {
      if (radioButtonCreate.Checked) {
        TextBoxDraftingName.Enabled = true;
      }
      else {
        TextBoxDraftingName.Enabled = false;
      }
    }
    /// <summary>
    /// Only update mode uses the view combo.
    /// </summary>
    private void RadioButtonUpdate_CheckedChanged(object sender, EventArgs e) {
      if (radioButtonUpdate.Checked) {
        ComboBoxDraftingViews.Enabled = true;
      }
      else {
        ComboBoxDraftingViews.Enabled = false;
      }
    }
    /// <summary>
    /// Index into _availableDraftingViews, used by the update path.
    /// </summary>
    private void ComboBoxDraftingViews_SelectedIndexChanged(object sender, EventArgs e) {
      _selectedIndexes.selectedDraftingViewIndex = ComboBoxDraftingViews.SelectedIndex;
    }
    /// <summary>
    /// Changes, including the -1 set when the selection is cleared, are ignored for fields that
    /// cannot total.
    /// </summary>
    private void ComboBoxRounding_SelectedIndexChanged(object sender, EventArgs e) {
      int selectedIndex = ComboBoxRounding.SelectedIndex;
      if (_formatingContent[_selectedIndexes.selectedIndex].calculateTotalCheckBoxEnabled) {
        _formatingContent[_selectedIndexes.selectedIndex].roundingNumber = selectedIndex;
        // The table texts are rebuilt so the drawn values and totals take the new rounding.
        CalCulateTableWidthAndHeight();
      }
    }
    /// <summary>
    /// Rebuilds _data from _rowData and _formatingContent, refreshes the text types, and measures
    /// the table. When the row limit is out of range or not an integer, it shows a message and
    /// returns after _data is rebuilt but before the labels and _tableDimensions are updated.
    /// </summary>
    private void CalCulateTableWidthAndHeight() {
      _data.Clear();
      _data.Add(TextAndHeaderDataWrapProcessing.PopulateHeaderData(_formatingContent));
      for (int row = 0; row < _rowCount; row++) {
        _data.Add(TextAndHeaderDataWrapProcessing.PopulateTextData(_rowData, row, _formatingContent));
      }
      AddCalculatedSumRow();
      // Re-read from the stored indexes so the types match the combos even when called from other
      // handlers.
      _tableTextTypes.headerType = _textTypes[_selectedIndexes.selectedIndexHeader];
      _tableTextTypes.textType = _textTypes[_selectedIndexes.selectedIndexText];
      if (ComboBoxFooterType.Enabled) {
        _tableTextTypes.footerType = _textTypes[_selectedIndexes.selectedIndexFooter];
      }
      else {
        _tableTextTypes.footerType = _textTypes[_selectedIndexes.selectedIndexText];
      }

      // The full measurement covers every row in _data, including the header and any total row.
      int maximumNumberOfRows = _data.Count();
      int rowsNumberPerSheet = 0;
      bool maximumNumberIsOn = false;
      if (checkBoxMaximumNumberOfRows.Checked) {
        int input = 0;
        if (int.TryParse(TextBoxMaximumNumberOfRows.Text, out input)) {
          // The accepted range is 1 to _data.Count - 1; with 10 data rows and a total row,
          // _data.Count is 12, so 1 to 11.
          if ((input <= (_data.Count - 1)) && (input > 0)) {
            rowsNumberPerSheet = input;
            maximumNumberIsOn = true;
          }
          else {
            MessageBox.Show(Localization.GetString("messageToBigNumber"), "Revit");
            return;
          }
        }
        else {
          MessageBox.Show(Localization.GetString("messageRealNumber"), "Revit");
          return;
        }
        // Measures one page of rowsNumberPerSheet rows; only its heightRows is shown. The row
        // height factor is passed as raw text.
        TableDimensions tableDimensionsMaxRowsNumber = FindColumnsWidths.calculateTableDimmensions(_document, _g, _data, _tableTextTypes, TextBoxRowHeightFactor.Text, rowsNumberPerSheet, maximumNumberIsOn, _formatingContent);
        LabelMaximumNumberOfRowsHeight.Text = tableDimensionsMaxRowsNumber.heightRows.ToString();
      }
      // Reset so the following measurement covers the whole table rather than one page.
      maximumNumberIsOn = false;
      _tableDimensions = FindColumnsWidths.calculateTableDimmensions(_document, _g, _data, _tableTextTypes, TextBoxRowHeightFactor.Text, maximumNumberOfRows, maximumNumberIsOn, _formatingContent);

      LabelWidthDimension.Text = _tableDimensions.tableWidth.ToString();
      LabelWidthDimensionRows.Text = _tableDimensions.tableWidth.ToString();
      LabelHeightDimension.Text = _tableDimensions.tableHeight.ToString();


    }
    /// <summary>
    /// Recalculates on every keystroke; the text is passed unparsed to the measurement.
    /// </summary>
    private void TextBoxRowHeightFactor_TextChanged(object sender, EventArgs e) {
      CalCulateTableWidthAndHeight();
    }
    private void CheckBoxMaximumNumberOfRows_CheckedChanged(object sender, EventArgs e) {
      if (checkBoxMaximumNumberOfRows.Checked) {
        TextBoxMaximumNumberOfRows.Enabled = true;
        // Prefills with _data.Count - 1, the largest accepted value; assigning Text raises
        // TextChanged, which also recalculates. Unchecking does not recalculate, so the
        // page-height label keeps its last value.
        TextBoxMaximumNumberOfRows.Text = (_data.Count - 1).ToString();
        CalCulateTableWidthAndHeight();
      }
      else {
        TextBoxMaximumNumberOfRows.Enabled = false;
      }
    }
    /// <summary>
    /// Recalculates only for integer text, so empty or non-numeric input is ignored here, while
    /// out-of-range integers reach the range message in CalCulateTableWidthAndHeight.
    /// </summary>
    private void TextBoxMaximumNumberOfRows_TextChanged(object sender, EventArgs e) {
      //textChange processing
      string textContent = TextBoxMaximumNumberOfRows.Text.Trim();
      int input = 0;
      if (textContent.Length > 0 && int.TryParse(TextBoxMaximumNumberOfRows.Text, out input)) {
        CalCulateTableWidthAndHeight();
      }
    }
    #endregion
  }
}
