/*
 * Shows an element filter control in a one-cell table layout and restores the window size and
 * splitter position saved when an earlier instance closed. The saved values are static, so every
 * instance in the process shares them: closing writes them and loading reads them back. The filter
 * constructors run InitializeComponent first and then pass the filter data to the control's Init,
 * so the control exists before it is filled.
 */
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Revit.Extentions.Common.Controls.DataSerializations;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Forms
{
  public class FormConfgirueFilterModify2 : Form
  {
    /// <summary>
    /// Static, so these values outlive each form; all three stay zero until some instance has
    /// closed once.
    /// </summary>
    private static int formHeight;
    private static int formWidth;
    private static int splitterDistance;
    private System.ComponentModel.IContainer components;
    private ElementFilterControlModify2 elementFilter;
    private TableLayoutPanel tableMain;

    public FormConfgirueFilterModify2()
    {
      InitializeComponent();
    }

    public FormConfgirueFilterModify2(ElementFilter filter, ElementFilterSelected filterSelected) : this()
    {
      elementFilter.Init(filter, filterSelected);
    }

    public FormConfgirueFilterModify2(ElementFilter filter, ElementFilterSelected filterSelected, string caption) : this(filter, filterSelected)
    {
      Text = caption;
    }

    private void FormConfgirueFilter_Load(object sender, EventArgs e)
    {
      MyGUI.SetFormLocationByMouse(this);

      SetSize();

      // Set last, after the window position, size and splitter distance have been applied.
      elementFilter._isLoaded = true;
    }

    private void SetSize()
    {
      // Width doubles as the marker for all three saved values, so the first opening keeps the
      // designer size of 217 by 474.
      if (formWidth != 0)
      {
        Size = new Size(formWidth, formHeight);
        elementFilter.splitContainer1.SplitterDistance = splitterDistance;
      }
    }

    private void FormConfgirueFilter_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Read in FormClosing, while the splitter control still holds its live distance.
      formHeight = Height;
      formWidth = Width;
      splitterDistance = elementFilter.splitContainer1.SplitterDistance;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      elementFilter = new ElementFilterControlModify2();
      tableMain = new System.Windows.Forms.TableLayoutPanel();
      tableMain.SuspendLayout();
      SuspendLayout();
      // 
      // elementFilter
      // 
      elementFilter.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right));
      elementFilter.Location = new System.Drawing.Point(3, 3);
      elementFilter.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
      elementFilter.Name = "elementFilter";
      elementFilter.Size = new System.Drawing.Size(214, 471);
      elementFilter.TabIndex = 0;
      // 
      // tableMain
      // 
      tableMain.ColumnCount = 1;
      tableMain.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      tableMain.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      tableMain.Controls.Add(elementFilter, 0, 0);
      tableMain.Dock = System.Windows.Forms.DockStyle.Fill;
      tableMain.Location = new System.Drawing.Point(0, 0);
      tableMain.Name = "tableMain";
      tableMain.RowCount = 1;
      tableMain.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      tableMain.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      tableMain.Size = new System.Drawing.Size(217, 474);
      tableMain.TabIndex = 1;
      // 
      // FormConfgirueFilterModify2
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(217, 474);
      Controls.Add(tableMain);
      MinimumSize = new Size(195, 350);
      Name = "FormConfgirueFilterModify2";
      ShowIcon = false;
      Text = "FormConfgirueFilterModify2";
      FormClosing += new FormClosingEventHandler(FormConfgirueFilter_FormClosing);
      Load += new EventHandler(FormConfgirueFilter_Load);
      tableMain.ResumeLayout(false);
      ResumeLayout(false);
    }
  }
}
