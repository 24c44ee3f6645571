namespace MilaTix.Revit.Extentions.Common.Controls
{
    partial class DataReaderControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.labelNumberOfElements = new System.Windows.Forms.Label();
            this.menuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemOpenTemplateDirectory = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSaveOpendFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSave = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSaveView = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.bidBrowser = new BidBrowser();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanelMain.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(3, 27);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.labelNumberOfElements);
            this.splitContainer1.Size = new System.Drawing.Size(774, 26);
            this.splitContainer1.SplitterDistance = 176;
            this.splitContainer1.TabIndex = 7;
            // 
            // labelNumberOfElements
            // 
            this.labelNumberOfElements.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelNumberOfElements.AutoSize = true;
            this.labelNumberOfElements.Location = new System.Drawing.Point(3, 5);
            this.labelNumberOfElements.Margin = new System.Windows.Forms.Padding(3);
            this.labelNumberOfElements.Name = "labelNumberOfElements";
            this.labelNumberOfElements.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.labelNumberOfElements.Size = new System.Drawing.Size(101, 16);
            this.labelNumberOfElements.TabIndex = 2;
            this.labelNumberOfElements.Text = "Number of elements";
            // 
            // menuItemFile
            // 
            this.menuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemOpenTemplateDirectory,
            this.menuItemOpen,
            this.menuItemSaveOpendFile,
            this.menuItemSave,
            this.menuItemSaveView,
            this.menuItemAdd});
            this.menuItemFile.Name = "menuItemFile";
            this.menuItemFile.Size = new System.Drawing.Size(35, 20);
            this.menuItemFile.Text = "File";
            this.menuItemFile.DropDownOpening += new System.EventHandler(this.menuItemFile_DropDownOpening);
            // 
            // menuItemOpenTemplateDirectory
            // 
            this.menuItemOpenTemplateDirectory.Name = "menuItemOpenTemplateDirectory";
            this.menuItemOpenTemplateDirectory.Size = new System.Drawing.Size(203, 22);
            this.menuItemOpenTemplateDirectory.Text = "Open template directory...";
            this.menuItemOpenTemplateDirectory.Click += new System.EventHandler(this.menuItemOpenTemplateDirectory_Click);
            // 
            // menuItemOpen
            // 
            this.menuItemOpen.Name = "menuItemOpen";
            this.menuItemOpen.Size = new System.Drawing.Size(203, 22);
            this.menuItemOpen.Text = "Open...";
            this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
            // 
            // menuItemSaveOpendFile
            // 
            this.menuItemSaveOpendFile.Name = "menuItemSaveOpendFile";
            this.menuItemSaveOpendFile.Size = new System.Drawing.Size(203, 22);
            this.menuItemSaveOpendFile.Text = "Save";
            this.menuItemSaveOpendFile.Click += new System.EventHandler(this.menuItemSaveOpendFile_Click);
            // 
            // menuItemSave
            // 
            this.menuItemSave.Enabled = false;
            this.menuItemSave.Name = "menuItemSave";
            this.menuItemSave.Size = new System.Drawing.Size(203, 22);
            this.menuItemSave.Text = "Save As...";
            this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
            // 
            // menuItemSaveView
            // 
            this.menuItemSaveView.Enabled = false;
            this.menuItemSaveView.Name = "menuItemSaveView";
            this.menuItemSaveView.Size = new System.Drawing.Size(203, 22);
            this.menuItemSaveView.Text = "Save Current View As...";
            this.menuItemSaveView.Click += new System.EventHandler(this.menuItemSaveView_Click);
            // 
            // menuItemAdd
            // 
            this.menuItemAdd.Enabled = false;
            this.menuItemAdd.Name = "menuItemAdd";
            this.menuItemAdd.Size = new System.Drawing.Size(203, 22);
            this.menuItemAdd.Text = "Add File...";
            this.menuItemAdd.Click += new System.EventHandler(this.menuItemAdd_Click);
            // 
            // bidBrowser
            // 
            this.bidBrowser.AutoSize = true;
            this.bidBrowser.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bidBrowser.DataTable = null;
            this.bidBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bidBrowser.Location = new System.Drawing.Point(3, 59);
            this.bidBrowser.MinimumSize = new System.Drawing.Size(300, 300);
            this.bidBrowser.Name = "bidBrowser";
            this.bidBrowser.Size = new System.Drawing.Size(774, 358);
            this.bidBrowser.TabIndex = 0;
            this.bidBrowser.Load += new System.EventHandler(this.bidBrowser_Load);
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelMain.ColumnCount = 1;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Controls.Add(this.bidBrowser, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.splitContainer1, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.menuStrip, 0, 0);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 3;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(780, 420);
            this.tableLayoutPanelMain.TabIndex = 8;
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFile});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(780, 24);
            this.menuStrip.TabIndex = 8;
            this.menuStrip.Text = "menuStrip1";
            // 
            // DataReaderControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Name = "DataReaderControl";
            this.Size = new System.Drawing.Size(780, 420);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label labelNumberOfElements;
        public BidBrowser bidBrowser;
        public System.Windows.Forms.ToolStripMenuItem menuItemFile;
        public System.Windows.Forms.ToolStripMenuItem menuItemOpenTemplateDirectory;
        public System.Windows.Forms.ToolStripMenuItem menuItemOpen;
        public System.Windows.Forms.ToolStripMenuItem menuItemSaveOpendFile;
        public System.Windows.Forms.ToolStripMenuItem menuItemSave;
        public System.Windows.Forms.ToolStripMenuItem menuItemSaveView;
        public System.Windows.Forms.ToolStripMenuItem menuItemAdd;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        public System.Windows.Forms.MenuStrip menuStrip;
    }
}
