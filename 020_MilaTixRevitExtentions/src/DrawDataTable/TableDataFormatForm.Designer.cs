using System;
using System.Windows.Forms;

using Ac.Mui;

#pragma warning disable S1104 // Fields should not have public accessibility

namespace MilaTix.Revit.Extentions.DrawDataTable {
  public partial class TableDataFormatForm : Form {
    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    private void InitializeComponent() {
      this.ListBoxFields = new System.Windows.Forms.ListBox();
      this.groupBoxFormating = new GroupBox();
      this.tableLayoutPanel3 = new TableLayoutPanel();
      this.checkBoxHeadingWrap = new CheckBox();
      this.labelHeading = new Label();
      this.TextBoxHeadingName = new TextBox();
      this.labelHeaderTextAlignment = new Label();
      this.ComboBoxAlignment = new ComboBox();
      this.checkBoxWrapText = new System.Windows.Forms.CheckBox();
      this.labelTextAlignment = new Label();
      this.ComboBoxTextAlignment = new ComboBox();
      this.labelRound = new Label();
      this.ComboBoxRounding = new ComboBox();
      this.checkBoxCalculateTotal = new System.Windows.Forms.CheckBox();
      this.checkBoxHidden = new System.Windows.Forms.CheckBox();
      this.buttonOK = new System.Windows.Forms.Button();
      this.ComboBoxHeaderType = new ComboBox();
      this.ComboBoxTextType = new ComboBox();
      this.labelTextType = new Label();
      this.labelHeaderTextType = new Label();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.groupBoxTableAppearanceSettings = new GroupBox();
      this.tableLayoutPanel4 = new TableLayoutPanel();
      this.TextBoxRowHeightFactor = new TextBox();
      this.labelRowHeightFactor = new Label();
      this.ComboBoxFooterType = new ComboBox();
      this.labelFooterType = new Label();
      this.labelDrafting = new Label();
      this.radioButtonCreate = new RadioButton();
      this.TextBoxDraftingName = new TextBox();
      this.radioButtonUpdate = new RadioButton();
      this.ComboBoxDraftingViews = new ComboBox();
      this.labelSelectDraftingView = new Label();
      this.groupBoxTableCreationSettings = new GroupBox();
      this.tableLayoutPanel1 = new TableLayoutPanel();
      this.groupBoxTableFieldsSettings = new GroupBox();
      this.tableLayoutPanel2 = new TableLayoutPanel();
      this.groupBoxTableDimensions = new GroupBox();
      this.tableLayoutPanel5 = new TableLayoutPanel();
      this.LabelMaximumNumberOfRowsHeight = new Label();
      this.LabelWidthDimensionRows = new Label();
      this.labelRowsHeight = new Label();
      this.labelRowNumber = new Label();
      this.labelTableWidthSeparated = new Label();
      this.labelNumberOfRows = new Label();
      this.labelTableWidth = new Label();
      this.LabelWidthDimension = new Label();
      this.TextBoxMaximumNumberOfRows = new TextBox();
      this.checkBoxMaximumNumberOfRows = new CheckBox();
      this.labelTableHeight = new Label();
      this.LabelHeightDimension = new Label();
      this.tableLayoutPanel6 = new TableLayoutPanel();
      this.tableLayoutPanel7 = new TableLayoutPanel();
      this.groupBoxFormating.SuspendLayout();
      this.tableLayoutPanel3.SuspendLayout();
      this.groupBoxTableAppearanceSettings.SuspendLayout();
      this.tableLayoutPanel4.SuspendLayout();
      this.groupBoxTableCreationSettings.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.groupBoxTableFieldsSettings.SuspendLayout();
      this.tableLayoutPanel2.SuspendLayout();
      this.groupBoxTableDimensions.SuspendLayout();
      this.tableLayoutPanel5.SuspendLayout();
      this.tableLayoutPanel6.SuspendLayout();
      this.tableLayoutPanel7.SuspendLayout();
      this.SuspendLayout();
      // 
      // listBoxFields
      // 
      this.ListBoxFields.FormattingEnabled = true;
      this.ListBoxFields.Location = new System.Drawing.Point(3, 3);
      this.ListBoxFields.MinimumSize = new System.Drawing.Size(175, 4);
      this.ListBoxFields.Name = "ListBoxFields";
      this.ListBoxFields.Size = new System.Drawing.Size(233, 238);
      this.ListBoxFields.TabIndex = 0;
      this.ListBoxFields.SelectedIndexChanged += new System.EventHandler(this.ListBoxFields_SelectedIndexChanged);
      // 
      // groupBoxFormating
      // 
      this.groupBoxFormating.AutoSize = true;
      this.groupBoxFormating.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.groupBoxFormating.Controls.Add(this.tableLayoutPanel3);
      this.groupBoxFormating.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBoxFormating.Location = new System.Drawing.Point(242, 3);
      this.groupBoxFormating.Name = "groupBoxFormating";
      this.groupBoxFormating.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
      this.groupBoxFormating.Size = new System.Drawing.Size(239, 238);
      this.groupBoxFormating.TabIndex = 2;
      this.groupBoxFormating.TabStop = false;
      this.groupBoxFormating.Text = "Field settings";
      // 
      // tableLayoutPanel3
      // 
      this.tableLayoutPanel3.AutoSize = true;
      this.tableLayoutPanel3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanel3.ColumnCount = 2;
      this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel3.Controls.Add(this.checkBoxHeadingWrap, 0, 0);
      this.tableLayoutPanel3.Controls.Add(this.labelHeading, 0, 1);
      this.tableLayoutPanel3.Controls.Add(this.TextBoxHeadingName, 1, 1);
      this.tableLayoutPanel3.Controls.Add(this.labelHeaderTextAlignment, 0, 2);
      this.tableLayoutPanel3.Controls.Add(this.ComboBoxAlignment, 1, 2);
      this.tableLayoutPanel3.Controls.Add(this.checkBoxWrapText, 0, 3);
      this.tableLayoutPanel3.Controls.Add(this.labelTextAlignment, 0, 4);
      this.tableLayoutPanel3.Controls.Add(this.ComboBoxTextAlignment, 1, 4);
      this.tableLayoutPanel3.Controls.Add(this.labelRound, 0, 5);
      this.tableLayoutPanel3.Controls.Add(this.ComboBoxRounding, 1, 5);
      this.tableLayoutPanel3.Controls.Add(this.checkBoxCalculateTotal, 0, 6);
      this.tableLayoutPanel3.Controls.Add(this.checkBoxHidden, 0, 7);
      this.tableLayoutPanel3.Location = new System.Drawing.Point(6, 19);
      this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
      this.tableLayoutPanel3.Name = "tableLayoutPanel3";
      this.tableLayoutPanel3.RowCount = 8;
      this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel3.Size = new System.Drawing.Size(227, 199);
      this.tableLayoutPanel3.TabIndex = 21;
      // 
      // checkBoxHeadingWrap
      // 
      this.checkBoxHeadingWrap.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.checkBoxHeadingWrap.AutoSize = true;
      this.tableLayoutPanel3.SetColumnSpan(this.checkBoxHeadingWrap, 2);
      this.checkBoxHeadingWrap.Location = new System.Drawing.Point(3, 3);
      this.checkBoxHeadingWrap.Name = "checkBoxHeadingWrap";
      this.checkBoxHeadingWrap.Size = new System.Drawing.Size(117, 17);
      this.checkBoxHeadingWrap.TabIndex = 8;
      this.checkBoxHeadingWrap.Text = "Wrap header name";
      this.checkBoxHeadingWrap.UseVisualStyleBackColor = true;
      this.checkBoxHeadingWrap.Click += this.CheckBoxHeadingWrapClick;
      // 
      // labelHeading
      // 
      this.labelHeading.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.labelHeading.AutoSize = true;
      this.labelHeading.Location = new System.Drawing.Point(3, 29);
      this.labelHeading.Name = "labelHeading";
      this.labelHeading.Size = new System.Drawing.Size(71, 13);
      this.labelHeading.TabIndex = 0;
      this.labelHeading.Text = "Header name";
      // 
      // TextBoxHeadingName
      // 
      this.TextBoxHeadingName.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.TextBoxHeadingName.Location = new System.Drawing.Point(99, 26);
      this.TextBoxHeadingName.Name = "TextBoxHeadingName";
      this.TextBoxHeadingName.Size = new System.Drawing.Size(125, 20);
      this.TextBoxHeadingName.TabIndex = 5;
      this.TextBoxHeadingName.TextChanged += this.TextBoxHeadingName_TextChanged;
      // 
      // labelHeaderTextAlignment
      // 
      this.labelHeaderTextAlignment.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.labelHeaderTextAlignment.AutoSize = true;
      this.labelHeaderTextAlignment.Location = new System.Drawing.Point(3, 56);
      this.labelHeaderTextAlignment.Name = "labelHeaderTextAlignment";
      this.labelHeaderTextAlignment.Size = new System.Drawing.Size(90, 13);
      this.labelHeaderTextAlignment.TabIndex = 2;
      this.labelHeaderTextAlignment.Text = "Header alignment";
      // 
      // ComboBoxAlignment
      // 
      this.ComboBoxAlignment.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.ComboBoxAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ComboBoxAlignment.FormattingEnabled = true;
      this.ComboBoxAlignment.Location = new System.Drawing.Point(99, 52);
      this.ComboBoxAlignment.Name = "ComboBoxAlignment";
      this.ComboBoxAlignment.Size = new System.Drawing.Size(125, 21);
      this.ComboBoxAlignment.TabIndex = 7;
      this.ComboBoxAlignment.SelectedIndexChanged += this.ComboBoxAlignment_SelectedIndexChanged;
      // 
      // checkBoxWrapText
      // 
      this.checkBoxWrapText.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.checkBoxWrapText.AutoSize = true;
      this.tableLayoutPanel3.SetColumnSpan(this.checkBoxWrapText, 2);
      this.checkBoxWrapText.Location = new System.Drawing.Point(3, 79);
      this.checkBoxWrapText.Name = "checkBoxWrapText";
      this.checkBoxWrapText.Size = new System.Drawing.Size(72, 17);
      this.checkBoxWrapText.TabIndex = 13;
      this.checkBoxWrapText.Text = "Wrap text";
      this.checkBoxWrapText.UseVisualStyleBackColor = true;
      this.checkBoxWrapText.Click += this.CheckBoxWrapText_CheckedChanged;
      // 
      // labelTextAlignment
      // 
      this.labelTextAlignment.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.labelTextAlignment.AutoSize = true;
      this.labelTextAlignment.Location = new System.Drawing.Point(3, 106);
      this.labelTextAlignment.Name = "labelTextAlignment";
      this.labelTextAlignment.Size = new System.Drawing.Size(76, 13);
      this.labelTextAlignment.TabIndex = 9;
      this.labelTextAlignment.Text = "Text alignment";
      // 
      // ComboBoxTextAlignment
      // 
      this.ComboBoxTextAlignment.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.ComboBoxTextAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ComboBoxTextAlignment.FormattingEnabled = true;
      this.ComboBoxTextAlignment.Location = new System.Drawing.Point(99, 102);
      this.ComboBoxTextAlignment.Name = "ComboBoxTextAlignment";
      this.ComboBoxTextAlignment.Size = new System.Drawing.Size(125, 21);
      this.ComboBoxTextAlignment.TabIndex = 10;
      this.ComboBoxTextAlignment.SelectedIndexChanged += this.ComboBoxTextAlignment_SelectedIndexChanged;
      // 
      // labelRound
      // 
      this.labelRound.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.labelRound.AutoSize = true;
      this.labelRound.Location = new System.Drawing.Point(3, 133);
      this.labelRound.Name = "labelRound";
      this.labelRound.Size = new System.Drawing.Size(53, 13);
      this.labelRound.TabIndex = 11;
      this.labelRound.Text = "Rounding";
      // 
      // ComboBoxRounding
      // 
      this.ComboBoxRounding.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.ComboBoxRounding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ComboBoxRounding.FormattingEnabled = true;
      this.ComboBoxRounding.Location = new System.Drawing.Point(99, 129);
      this.ComboBoxRounding.Name = "ComboBoxRounding";
      this.ComboBoxRounding.Size = new System.Drawing.Size(125, 21);
      this.ComboBoxRounding.TabIndex = 12;
      this.ComboBoxRounding.SelectedIndexChanged += this.ComboBoxRounding_SelectedIndexChanged;
      // 
      // checkBoxCalculateTotal
      // 
      this.checkBoxCalculateTotal.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.checkBoxCalculateTotal.AutoSize = true;
      this.tableLayoutPanel3.SetColumnSpan(this.checkBoxCalculateTotal, 2);
      this.checkBoxCalculateTotal.Location = new System.Drawing.Point(3, 156);
      this.checkBoxCalculateTotal.Name = "checkBoxCalculateTotal";
      this.checkBoxCalculateTotal.Size = new System.Drawing.Size(97, 17);
      this.checkBoxCalculateTotal.TabIndex = 3;
      this.checkBoxCalculateTotal.Text = "Calculate Total";
      this.checkBoxCalculateTotal.UseVisualStyleBackColor = true;
      this.checkBoxCalculateTotal.CheckedChanged += this.CheckBoxCalculateTotal_CheckedChanged;
      // 
      // checkBoxHidden
      // 
      this.checkBoxHidden.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.checkBoxHidden.AutoSize = true;
      this.tableLayoutPanel3.SetColumnSpan(this.checkBoxHidden, 2);
      this.checkBoxHidden.Location = new System.Drawing.Point(3, 179);
      this.checkBoxHidden.Name = "checkBoxHidden";
      this.checkBoxHidden.Size = new System.Drawing.Size(82, 17);
      this.checkBoxHidden.TabIndex = 4;
      this.checkBoxHidden.Text = "Hidden field";
      this.checkBoxHidden.UseVisualStyleBackColor = true;
      this.checkBoxHidden.CheckedChanged += this.CheckBoxHidden_CheckedChanged;
      // 
      // buttonOK
      // 
      this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.buttonOK.AutoSize = true;
      this.buttonOK.Location = new System.Drawing.Point(3, 3);
      this.buttonOK.MinimumSize = new System.Drawing.Size(75, 23);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(75, 23);
      this.buttonOK.TabIndex = 9;
      this.buttonOK.Text = "OK";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += this.ButtonDraw_Click;
      // 
      // ComboBoxHeaderType
      // 
      this.ComboBoxHeaderType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ComboBoxHeaderType.FormattingEnabled = true;
      this.ComboBoxHeaderType.Location = new System.Drawing.Point(105, 3);
      this.ComboBoxHeaderType.MinimumSize = new System.Drawing.Size(368, 0);
      this.ComboBoxHeaderType.Name = "ComboBoxHeaderType";
      this.ComboBoxHeaderType.Size = new System.Drawing.Size(368, 21);
      this.ComboBoxHeaderType.TabIndex = 10;
      this.ComboBoxHeaderType.SelectedIndexChanged += this.ComboBoxHeaderType_SelectedIndexChanged;
      // 
      // ComboBoxTextType
      // 
      this.ComboBoxTextType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ComboBoxTextType.FormattingEnabled = true;
      this.ComboBoxTextType.Location = new System.Drawing.Point(105, 30);
      this.ComboBoxTextType.MinimumSize = new System.Drawing.Size(368, 0);
      this.ComboBoxTextType.Name = "ComboBoxTextType";
      this.ComboBoxTextType.Size = new System.Drawing.Size(368, 21);
      this.ComboBoxTextType.TabIndex = 11;
      this.ComboBoxTextType.SelectedIndexChanged += this.ComboBoxTextType_SelectedIndexChanged;
      // 
      // labelTextType
      // 
      this.labelTextType.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.labelTextType.AutoSize = true;
      this.labelTextType.Location = new System.Drawing.Point(3, 34);
      this.labelTextType.Name = "labelTextType";
      this.labelTextType.Size = new System.Drawing.Size(73, 13);
      this.labelTextType.TabIndex = 12;
      this.labelTextType.Text = "Data text type";
      // 
      // labelHeaderTextType
      // 
      this.labelHeaderTextType.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.labelHeaderTextType.AutoSize = true;
      this.labelHeaderTextType.Location = new System.Drawing.Point(3, 7);
      this.labelHeaderTextType.Name = "labelHeaderTextType";
      this.labelHeaderTextType.Size = new System.Drawing.Size(85, 13);
      this.labelHeaderTextType.TabIndex = 13;
      this.labelHeaderTextType.Text = "Header text type";
      // 
      // buttonCancel
      // 
      this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.buttonCancel.AutoSize = true;
      this.buttonCancel.Location = new System.Drawing.Point(84, 3);
      this.buttonCancel.MinimumSize = new System.Drawing.Size(75, 23);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(75, 23);
      this.buttonCancel.TabIndex = 14;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += this.ButtonCancel_Click;
      // 
      // groupBoxTableAppearanceSettings
      // 
      this.groupBoxTableAppearanceSettings.AutoSize = true;
      this.groupBoxTableAppearanceSettings.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.groupBoxTableAppearanceSettings.Controls.Add(this.tableLayoutPanel4);
      this.groupBoxTableAppearanceSettings.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBoxTableAppearanceSettings.Location = new System.Drawing.Point(3, 401);
      this.groupBoxTableAppearanceSettings.MinimumSize = new System.Drawing.Size(374, 0);
      this.groupBoxTableAppearanceSettings.Name = "groupBoxTableAppearanceSettings";
      this.groupBoxTableAppearanceSettings.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
      this.groupBoxTableAppearanceSettings.Size = new System.Drawing.Size(490, 136);
      this.groupBoxTableAppearanceSettings.TabIndex = 15;
      this.groupBoxTableAppearanceSettings.TabStop = false;
      this.groupBoxTableAppearanceSettings.Text = "Table appearance settings";
      // 
      // tableLayoutPanel4
      // 
      this.tableLayoutPanel4.AutoSize = true;
      this.tableLayoutPanel4.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanel4.ColumnCount = 2;
      this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel4.Controls.Add(this.TextBoxRowHeightFactor, 1, 3);
      this.tableLayoutPanel4.Controls.Add(this.labelHeaderTextType, 0, 0);
      this.tableLayoutPanel4.Controls.Add(this.labelRowHeightFactor, 0, 3);
      this.tableLayoutPanel4.Controls.Add(this.ComboBoxHeaderType, 1, 0);
      this.tableLayoutPanel4.Controls.Add(this.ComboBoxFooterType, 1, 2);
      this.tableLayoutPanel4.Controls.Add(this.labelTextType, 0, 1);
      this.tableLayoutPanel4.Controls.Add(this.labelFooterType, 0, 2);
      this.tableLayoutPanel4.Controls.Add(this.ComboBoxTextType, 1, 1);
      this.tableLayoutPanel4.Location = new System.Drawing.Point(3, 16);
      this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
      this.tableLayoutPanel4.Name = "tableLayoutPanel4";
      this.tableLayoutPanel4.RowCount = 4;
      this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel4.Size = new System.Drawing.Size(476, 107);
      this.tableLayoutPanel4.TabIndex = 21;
      // 
      // TextBoxRowHeightFactor
      // 
      this.TextBoxRowHeightFactor.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.TextBoxRowHeightFactor.Location = new System.Drawing.Point(105, 84);
      this.TextBoxRowHeightFactor.MaximumSize = new System.Drawing.Size(50, 20);
      this.TextBoxRowHeightFactor.MinimumSize = new System.Drawing.Size(50, 20);
      this.TextBoxRowHeightFactor.Name = "TextBoxRowHeightFactor";
      this.TextBoxRowHeightFactor.Size = new System.Drawing.Size(50, 20);
      this.TextBoxRowHeightFactor.TabIndex = 19;
      this.TextBoxRowHeightFactor.TextChanged += this.TextBoxRowHeightFactor_TextChanged;
      // 
      // labelRowHeightFactor
      // 
      this.labelRowHeightFactor.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.labelRowHeightFactor.AutoSize = true;
      this.labelRowHeightFactor.Location = new System.Drawing.Point(3, 87);
      this.labelRowHeightFactor.Name = "labelRowHeightFactor";
      this.labelRowHeightFactor.Size = new System.Drawing.Size(96, 13);
      this.labelRowHeightFactor.TabIndex = 16;
      this.labelRowHeightFactor.Text = "Row Height Factor";
      // 
      // ComboBoxFooterType
      // 
      this.ComboBoxFooterType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ComboBoxFooterType.FormattingEnabled = true;
      this.ComboBoxFooterType.Location = new System.Drawing.Point(105, 57);
      this.ComboBoxFooterType.MinimumSize = new System.Drawing.Size(368, 0);
      this.ComboBoxFooterType.Name = "ComboBoxFooterType";
      this.ComboBoxFooterType.Size = new System.Drawing.Size(368, 21);
      this.ComboBoxFooterType.TabIndex = 14;
      this.ComboBoxFooterType.SelectedIndexChanged += this.ComboBoxFooterType_SelectedIndexChanged;
      // 
      // labelFooterType
      // 
      this.labelFooterType.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.labelFooterType.AutoSize = true;
      this.labelFooterType.Location = new System.Drawing.Point(3, 61);
      this.labelFooterType.Name = "labelFooterType";
      this.labelFooterType.Size = new System.Drawing.Size(80, 13);
      this.labelFooterType.TabIndex = 15;
      this.labelFooterType.Text = "Footer text type";
      // 
      // labelDrafting
      // 
      this.labelDrafting.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.labelDrafting.AutoSize = true;
      this.labelDrafting.Location = new System.Drawing.Point(3, 29);
      this.labelDrafting.Name = "labelDrafting";
      this.labelDrafting.Size = new System.Drawing.Size(101, 13);
      this.labelDrafting.TabIndex = 16;
      this.labelDrafting.Text = "Drafting view name:";
      // 
      // radioButtonCreate
      // 
      this.radioButtonCreate.AutoSize = true;
      this.tableLayoutPanel1.SetColumnSpan(this.radioButtonCreate, 2);
      this.radioButtonCreate.Location = new System.Drawing.Point(3, 3);
      this.radioButtonCreate.Name = "radioButtonCreate";
      this.radioButtonCreate.Size = new System.Drawing.Size(282, 17);
      this.radioButtonCreate.TabIndex = 0;
      this.radioButtonCreate.TabStop = true;
      this.radioButtonCreate.Text = "Create table in the new drafting view with default scale";
      this.radioButtonCreate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.radioButtonCreate.UseVisualStyleBackColor = true;
      this.radioButtonCreate.CheckedChanged += this.RadioButtonCreate_CheckedChanged;
      // 
      // textBoxDraftingName
      // 
      this.TextBoxDraftingName.Dock = System.Windows.Forms.DockStyle.Fill;
      this.TextBoxDraftingName.Location = new System.Drawing.Point(110, 26);
      this.TextBoxDraftingName.MinimumSize = new System.Drawing.Size(175, 4);
      this.TextBoxDraftingName.Name = "TextBoxDraftingName";
      this.TextBoxDraftingName.Size = new System.Drawing.Size(371, 20);
      this.TextBoxDraftingName.TabIndex = 17;
      // 
      // radioButtonUpdate
      // 
      this.radioButtonUpdate.AutoSize = true;
      this.tableLayoutPanel1.SetColumnSpan(this.radioButtonUpdate, 2);
      this.radioButtonUpdate.Location = new System.Drawing.Point(3, 57);
      this.radioButtonUpdate.Name = "radioButtonUpdate";
      this.radioButtonUpdate.Size = new System.Drawing.Size(203, 17);
      this.radioButtonUpdate.TabIndex = 1;
      this.radioButtonUpdate.TabStop = true;
      this.radioButtonUpdate.Text = "Update table in selected drafting view";
      this.radioButtonUpdate.UseVisualStyleBackColor = true;
      this.radioButtonUpdate.CheckedChanged += this.RadioButtonUpdate_CheckedChanged;
      // 
      // ComboBoxDraftingViews
      // 
      this.ComboBoxDraftingViews.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ComboBoxDraftingViews.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ComboBoxDraftingViews.FormattingEnabled = true;
      this.ComboBoxDraftingViews.Location = new System.Drawing.Point(110, 80);
      this.ComboBoxDraftingViews.MinimumSize = new System.Drawing.Size(200, 0);
      this.ComboBoxDraftingViews.Name = "ComboBoxDraftingViews";
      this.ComboBoxDraftingViews.Size = new System.Drawing.Size(371, 21);
      this.ComboBoxDraftingViews.TabIndex = 11;
      this.ComboBoxDraftingViews.SelectedIndexChanged += this.ComboBoxDraftingViews_SelectedIndexChanged;
      // 
      // labelSelectDraftingView
      // 
      this.labelSelectDraftingView.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.labelSelectDraftingView.AutoSize = true;
      this.labelSelectDraftingView.Location = new System.Drawing.Point(3, 84);
      this.labelSelectDraftingView.Name = "labelSelectDraftingView";
      this.labelSelectDraftingView.Size = new System.Drawing.Size(75, 13);
      this.labelSelectDraftingView.TabIndex = 18;
      this.labelSelectDraftingView.Text = "Drafting view :";
      // 
      // groupBoxTableCreationSettings
      // 
      this.groupBoxTableCreationSettings.AutoSize = true;
      this.groupBoxTableCreationSettings.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.groupBoxTableCreationSettings.Controls.Add(this.tableLayoutPanel1);
      this.groupBoxTableCreationSettings.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBoxTableCreationSettings.Location = new System.Drawing.Point(3, 3);
      this.groupBoxTableCreationSettings.MinimumSize = new System.Drawing.Size(374, 0);
      this.groupBoxTableCreationSettings.Name = "groupBoxTableCreationSettings";
      this.groupBoxTableCreationSettings.Size = new System.Drawing.Size(490, 123);
      this.groupBoxTableCreationSettings.TabIndex = 18;
      this.groupBoxTableCreationSettings.TabStop = false;
      this.groupBoxTableCreationSettings.Text = "Table creation settings";
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.AutoSize = true;
      this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanel1.ColumnCount = 2;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel1.Controls.Add(this.labelSelectDraftingView, 0, 4);
      this.tableLayoutPanel1.Controls.Add(this.radioButtonCreate, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.labelDrafting, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.radioButtonUpdate, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.ComboBoxDraftingViews, 1, 4);
      this.tableLayoutPanel1.Controls.Add(this.TextBoxDraftingName, 1, 1);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
      this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 5;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(484, 104);
      this.tableLayoutPanel1.TabIndex = 21;
      // 
      // groupBoxTableFieldsSettings
      // 
      this.groupBoxTableFieldsSettings.AutoSize = true;
      this.groupBoxTableFieldsSettings.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.groupBoxTableFieldsSettings.Controls.Add(this.tableLayoutPanel2);
      this.groupBoxTableFieldsSettings.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBoxTableFieldsSettings.Location = new System.Drawing.Point(3, 132);
      this.groupBoxTableFieldsSettings.MinimumSize = new System.Drawing.Size(374, 0);
      this.groupBoxTableFieldsSettings.Name = "groupBoxTableFieldsSettings";
      this.groupBoxTableFieldsSettings.Size = new System.Drawing.Size(490, 263);
      this.groupBoxTableFieldsSettings.TabIndex = 19;
      this.groupBoxTableFieldsSettings.TabStop = false;
      this.groupBoxTableFieldsSettings.Text = "Table fields settings";
      // 
      // tableLayoutPanel2
      // 
      this.tableLayoutPanel2.AutoSize = true;
      this.tableLayoutPanel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanel2.ColumnCount = 2;
      this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel2.Controls.Add(this.groupBoxFormating, 1, 0);
      this.tableLayoutPanel2.Controls.Add(this.ListBoxFields, 0, 0);
      this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 16);
      this.tableLayoutPanel2.Name = "tableLayoutPanel2";
      this.tableLayoutPanel2.RowCount = 1;
      this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel2.Size = new System.Drawing.Size(484, 244);
      this.tableLayoutPanel2.TabIndex = 21;
      // 
      // groupBoxTableDimensions
      // 
      this.groupBoxTableDimensions.AutoSize = true;
      this.groupBoxTableDimensions.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.groupBoxTableDimensions.Controls.Add(this.tableLayoutPanel5);
      this.groupBoxTableDimensions.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBoxTableDimensions.Location = new System.Drawing.Point(3, 543);
      this.groupBoxTableDimensions.MinimumSize = new System.Drawing.Size(374, 0);
      this.groupBoxTableDimensions.Name = "groupBoxTableDimensions";
      this.groupBoxTableDimensions.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
      this.groupBoxTableDimensions.Size = new System.Drawing.Size(490, 71);
      this.groupBoxTableDimensions.TabIndex = 20;
      this.groupBoxTableDimensions.TabStop = false;
      this.groupBoxTableDimensions.Text = "Table Dimensions";
      // 
      // tableLayoutPanel5
      // 
      this.tableLayoutPanel5.AutoSize = true;
      this.tableLayoutPanel5.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanel5.ColumnCount = 8;
      this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
      this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
      this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel5.Controls.Add(this.LabelMaximumNumberOfRowsHeight, 7, 1);
      this.tableLayoutPanel5.Controls.Add(this.LabelWidthDimensionRows, 4, 1);
      this.tableLayoutPanel5.Controls.Add(this.labelRowsHeight, 6, 1);
      this.tableLayoutPanel5.Controls.Add(this.labelRowNumber, 0, 0);
      this.tableLayoutPanel5.Controls.Add(this.labelTableWidthSeparated, 3, 1);
      this.tableLayoutPanel5.Controls.Add(this.labelNumberOfRows, 1, 0);
      this.tableLayoutPanel5.Controls.Add(this.labelTableWidth, 3, 0);
      this.tableLayoutPanel5.Controls.Add(this.LabelWidthDimension, 4, 0);
      this.tableLayoutPanel5.Controls.Add(this.TextBoxMaximumNumberOfRows, 1, 1);
      this.tableLayoutPanel5.Controls.Add(this.checkBoxMaximumNumberOfRows, 0, 1);
      this.tableLayoutPanel5.Controls.Add(this.labelTableHeight, 6, 0);
      this.tableLayoutPanel5.Controls.Add(this.LabelHeightDimension, 7, 0);
      this.tableLayoutPanel5.Location = new System.Drawing.Point(6, 19);
      this.tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
      this.tableLayoutPanel5.Name = "tableLayoutPanel5";
      this.tableLayoutPanel5.RowCount = 2;
      this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel5.Size = new System.Drawing.Size(478, 39);
      this.tableLayoutPanel5.TabIndex = 21;
      // 
      // LabelMaximumNumberOfRowsHeight
      // 
      this.LabelMaximumNumberOfRowsHeight.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.LabelMaximumNumberOfRowsHeight.AutoSize = true;
      this.LabelMaximumNumberOfRowsHeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 186);
      this.LabelMaximumNumberOfRowsHeight.Location = new System.Drawing.Point(433, 19);
      this.LabelMaximumNumberOfRowsHeight.Name = "LabelMaximumNumberOfRowsHeight";
      this.LabelMaximumNumberOfRowsHeight.Size = new System.Drawing.Size(42, 13);
      this.LabelMaximumNumberOfRowsHeight.TabIndex = 10;
      this.LabelMaximumNumberOfRowsHeight.Text = "height";
      // 
      // LabelWidthDimensionRows
      // 
      this.LabelWidthDimensionRows.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.LabelWidthDimensionRows.AutoSize = true;
      this.LabelWidthDimensionRows.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 186);
      this.LabelWidthDimensionRows.Location = new System.Drawing.Point(277, 19);
      this.LabelWidthDimensionRows.Name = "LabelWidthDimensionRows";
      this.LabelWidthDimensionRows.Size = new System.Drawing.Size(37, 13);
      this.LabelWidthDimensionRows.TabIndex = 12;
      this.LabelWidthDimensionRows.Text = "width";
      // 
      // labelRowsHeight
      // 
      this.labelRowsHeight.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.labelRowsHeight.AutoSize = true;
      this.labelRowsHeight.Location = new System.Drawing.Point(380, 19);
      this.labelRowsHeight.Name = "labelRowsHeight";
      this.labelRowsHeight.Size = new System.Drawing.Size(47, 13);
      this.labelRowsHeight.TabIndex = 9;
      this.labelRowsHeight.Text = "Height =";
      // 
      // labelRowNumber
      // 
      this.labelRowNumber.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.labelRowNumber.AutoSize = true;
      this.labelRowNumber.Location = new System.Drawing.Point(3, 0);
      this.labelRowNumber.Name = "labelRowNumber";
      this.labelRowNumber.Size = new System.Drawing.Size(114, 13);
      this.labelRowNumber.TabIndex = 4;
      this.labelRowNumber.Text = "Number of data rows =";
      // 
      // labelTableWidthSeparated
      // 
      this.labelTableWidthSeparated.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.labelTableWidthSeparated.AutoSize = true;
      this.labelTableWidthSeparated.Location = new System.Drawing.Point(227, 19);
      this.labelTableWidthSeparated.Name = "labelTableWidthSeparated";
      this.labelTableWidthSeparated.Size = new System.Drawing.Size(44, 13);
      this.labelTableWidthSeparated.TabIndex = 11;
      this.labelTableWidthSeparated.Text = "Width =";
      // 
      // labelNumberOfRows
      // 
      this.labelNumberOfRows.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.labelNumberOfRows.AutoSize = true;
      this.labelNumberOfRows.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 186);
      this.labelNumberOfRows.Location = new System.Drawing.Point(123, 0);
      this.labelNumberOfRows.Name = "labelNumberOfRows";
      this.labelNumberOfRows.Size = new System.Drawing.Size(38, 13);
      this.labelNumberOfRows.TabIndex = 5;
      this.labelNumberOfRows.Text = "Rows";
      // 
      // labelTableWidth
      // 
      this.labelTableWidth.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.labelTableWidth.AutoSize = true;
      this.labelTableWidth.Location = new System.Drawing.Point(227, 0);
      this.labelTableWidth.Name = "labelTableWidth";
      this.labelTableWidth.Size = new System.Drawing.Size(44, 13);
      this.labelTableWidth.TabIndex = 0;
      this.labelTableWidth.Text = "Width =";
      // 
      // LabelWidthDimension
      // 
      this.LabelWidthDimension.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.LabelWidthDimension.AutoSize = true;
      this.LabelWidthDimension.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 186);
      this.LabelWidthDimension.Location = new System.Drawing.Point(277, 0);
      this.LabelWidthDimension.Name = "LabelWidthDimension";
      this.LabelWidthDimension.Size = new System.Drawing.Size(37, 13);
      this.LabelWidthDimension.TabIndex = 2;
      this.LabelWidthDimension.Text = "width";
      // 
      // TextBoxMaximumNumberOfRows
      // 
      this.TextBoxMaximumNumberOfRows.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.TextBoxMaximumNumberOfRows.Location = new System.Drawing.Point(123, 16);
      this.TextBoxMaximumNumberOfRows.Name = "TextBoxMaximumNumberOfRows";
      this.TextBoxMaximumNumberOfRows.Size = new System.Drawing.Size(38, 20);
      this.TextBoxMaximumNumberOfRows.TabIndex = 7;
      this.TextBoxMaximumNumberOfRows.TextChanged += this.TextBoxMaximumNumberOfRows_TextChanged;
      // 
      // checkBoxMaximumNumberOfRows
      // 
      this.checkBoxMaximumNumberOfRows.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.checkBoxMaximumNumberOfRows.AutoSize = true;
      this.checkBoxMaximumNumberOfRows.Location = new System.Drawing.Point(3, 17);
      this.checkBoxMaximumNumberOfRows.Name = "checkBoxMaximumNumberOfRows";
      this.checkBoxMaximumNumberOfRows.Size = new System.Drawing.Size(108, 17);
      this.checkBoxMaximumNumberOfRows.TabIndex = 8;
      this.checkBoxMaximumNumberOfRows.Text = "Number per page";
      this.checkBoxMaximumNumberOfRows.UseVisualStyleBackColor = true;
      this.checkBoxMaximumNumberOfRows.CheckedChanged += this.CheckBoxMaximumNumberOfRows_CheckedChanged;
      // 
      // labelTableHeight
      // 
      this.labelTableHeight.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.labelTableHeight.AutoSize = true;
      this.labelTableHeight.Location = new System.Drawing.Point(380, 0);
      this.labelTableHeight.Name = "labelTableHeight";
      this.labelTableHeight.Size = new System.Drawing.Size(47, 13);
      this.labelTableHeight.TabIndex = 1;
      this.labelTableHeight.Text = "Height =";
      // 
      // LabelHeightDimension
      // 
      this.LabelHeightDimension.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.LabelHeightDimension.AutoSize = true;
      this.LabelHeightDimension.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 186);
      this.LabelHeightDimension.Location = new System.Drawing.Point(433, 0);
      this.LabelHeightDimension.Name = "LabelHeightDimension";
      this.LabelHeightDimension.Size = new System.Drawing.Size(42, 13);
      this.LabelHeightDimension.TabIndex = 3;
      this.LabelHeightDimension.Text = "height";
      // 
      // tableLayoutPanel6
      // 
      this.tableLayoutPanel6.Anchor = AnchorStyles.Right;
      this.tableLayoutPanel6.AutoSize = true;
      this.tableLayoutPanel6.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanel6.ColumnCount = 2;
      this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel6.Controls.Add(this.buttonOK, 0, 0);
      this.tableLayoutPanel6.Controls.Add(this.buttonCancel, 1, 0);
      this.tableLayoutPanel6.Location = new System.Drawing.Point(331, 620);
      this.tableLayoutPanel6.Name = "tableLayoutPanel6";
      this.tableLayoutPanel6.RowCount = 1;
      this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel6.Size = new System.Drawing.Size(162, 29);
      this.tableLayoutPanel6.TabIndex = 21;
      // 
      // tableLayoutPanel7
      // 
      this.tableLayoutPanel7.AutoSize = true;
      this.tableLayoutPanel7.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanel7.ColumnCount = 1;
      this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel7.Controls.Add(this.groupBoxTableCreationSettings, 0, 0);
      this.tableLayoutPanel7.Controls.Add(this.tableLayoutPanel6, 0, 4);
      this.tableLayoutPanel7.Controls.Add(this.groupBoxTableFieldsSettings, 0, 1);
      this.tableLayoutPanel7.Controls.Add(this.groupBoxTableDimensions, 0, 3);
      this.tableLayoutPanel7.Controls.Add(this.groupBoxTableAppearanceSettings, 0, 2);
      this.tableLayoutPanel7.Location = new System.Drawing.Point(12, 12);
      this.tableLayoutPanel7.Name = "tableLayoutPanel7";
      this.tableLayoutPanel7.RowCount = 5;
      this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel7.Size = new System.Drawing.Size(496, 652);
      this.tableLayoutPanel7.TabIndex = 22;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.ClientSize = new System.Drawing.Size(524, 670);
      this.Controls.Add(this.tableLayoutPanel7);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Location = new System.Drawing.Point(100, 100);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "TableDataFormatForm";
      this.Padding = new System.Windows.Forms.Padding(0, 0, 10, 10);
      this.ShowIcon = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "Creat Data Table";
      this.Load += new System.EventHandler(this.TableDataFormatForm_Load);
      this.groupBoxFormating.ResumeLayout(false);
      this.groupBoxFormating.PerformLayout();
      this.tableLayoutPanel3.ResumeLayout(false);
      this.tableLayoutPanel3.PerformLayout();
      this.groupBoxTableAppearanceSettings.ResumeLayout(false);
      this.groupBoxTableAppearanceSettings.PerformLayout();
      this.tableLayoutPanel4.ResumeLayout(false);
      this.tableLayoutPanel4.PerformLayout();
      this.groupBoxTableCreationSettings.ResumeLayout(false);
      this.groupBoxTableCreationSettings.PerformLayout();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.groupBoxTableFieldsSettings.ResumeLayout(false);
      this.groupBoxTableFieldsSettings.PerformLayout();
      this.tableLayoutPanel2.ResumeLayout(false);
      this.tableLayoutPanel2.PerformLayout();
      this.groupBoxTableDimensions.ResumeLayout(false);
      this.groupBoxTableDimensions.PerformLayout();
      this.tableLayoutPanel5.ResumeLayout(false);
      this.tableLayoutPanel5.PerformLayout();
      this.tableLayoutPanel6.ResumeLayout(false);
      this.tableLayoutPanel6.PerformLayout();
      this.tableLayoutPanel7.ResumeLayout(false);
      this.tableLayoutPanel7.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    private System.ComponentModel.IContainer components;
    private ListBox ListBoxFields;
    private GroupBox groupBoxFormating;
    private Label labelHeading;
    private TextBox TextBoxHeadingName;
    private CheckBox checkBoxCalculateTotal;
    private Label labelHeaderTextAlignment;
    private ComboBox ComboBoxAlignment;
    private Button buttonOK;
    private ComboBox ComboBoxHeaderType;
    private ComboBox ComboBoxTextType;
    private Label labelTextType;
    private Label labelHeaderTextType;
    private Button buttonCancel;
    private GroupBox groupBoxTableAppearanceSettings;
    private ComboBox ComboBoxFooterType;
    private Label labelFooterType;
    private ComboBox ComboBoxTextAlignment;
    private Label labelTextAlignment;
    private Label labelDrafting;
    private RadioButton radioButtonCreate;
    private TextBox TextBoxDraftingName;
    private RadioButton radioButtonUpdate;
    private ComboBox ComboBoxDraftingViews;
    private Label labelSelectDraftingView;
    private GroupBox groupBoxTableCreationSettings;
    private GroupBox groupBoxTableFieldsSettings;
    private TextBox TextBoxRowHeightFactor;
    private Label labelRowHeightFactor;
    private ComboBox ComboBoxRounding;
    private Label labelRound;
    private GroupBox groupBoxTableDimensions;
    private Label labelTableHeight;
    private Label labelTableWidth;
    private Label labelNumberOfRows;
    private Label labelRowNumber;
    private Label LabelHeightDimension;
    private Label LabelWidthDimension;
    private TextBox TextBoxMaximumNumberOfRows;
    private CheckBox checkBoxMaximumNumberOfRows;
    private Label LabelMaximumNumberOfRowsHeight;
    private Label labelRowsHeight;
    private Label LabelWidthDimensionRows;
    private Label labelTableWidthSeparated;
    private CheckBox checkBoxWrapText;
    private TableLayoutPanel tableLayoutPanel1;
    private TableLayoutPanel tableLayoutPanel2;
    private TableLayoutPanel tableLayoutPanel3;
    private TableLayoutPanel tableLayoutPanel4;
    private TableLayoutPanel tableLayoutPanel5;
    private TableLayoutPanel tableLayoutPanel6;
    private TableLayoutPanel tableLayoutPanel7;
    private CheckBox checkBoxHidden;
    private CheckBox checkBoxHeadingWrap;
    public static string align_Center = Localization.GetString("globalCaptionCenter");
    public static string align_Left = Localization.GetString("globalCaptionLeft");
    public static string align_Right = Localization.GetString("globalCaptionRight");
    public static string rounding_0 = Localization.GetString("globalCaptionRounding0");
    public static string rounding_1 = Localization.GetString("globalCaptionRounding1");
    public static string rounding_2 = Localization.GetString("globalCaptionRounding2");
    public static string rounding_3 = Localization.GetString("globalCaptionRounding3");
  }
}
