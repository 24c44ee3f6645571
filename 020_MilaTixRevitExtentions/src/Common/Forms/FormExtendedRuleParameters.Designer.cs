namespace MilaTix.Revit.Extentions.Common.Forms
{
    partial class FormExtendedRuleParameters
    {
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.DataGridView dgData;
        internal System.Windows.Forms.TableLayoutPanel tlpCommands;
        internal System.Windows.Forms.Button buttonOK;
        internal System.Windows.Forms.Button buttonCancel;
        internal System.Windows.Forms.Button buttonAdjustView;
        public System.Windows.Forms.Button buttonApply;
        public System.Windows.Forms.Button buttonLock;
        private System.Windows.Forms.ToolTip toolTip;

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
            this.components = new System.ComponentModel.Container();
            this.dgData = new System.Windows.Forms.DataGridView();
            this.tlpCommands = new System.Windows.Forms.TableLayoutPanel();
            this.buttonApply = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonAdjustView = new System.Windows.Forms.Button();
            this.buttonLock = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgData)).BeginInit();
            this.tlpCommands.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgData
            // 
            this.dgData.AllowUserToAddRows = false;
            this.dgData.AllowUserToDeleteRows = false;
            this.dgData.AllowUserToResizeRows = false;
            this.dgData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgData.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgData.Location = new System.Drawing.Point(12, 12);
            this.dgData.Name = "dgData";
            this.dgData.RowHeadersVisible = false;
            this.dgData.Size = new System.Drawing.Size(373, 277);
            this.dgData.TabIndex = 1;
            this.dgData.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgData_CellClick);
            this.dgData.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgData_CellContentClick);
            this.dgData.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgData_CellFormatting);
            this.dgData.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgData_CellMouseClick);
            this.dgData.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgData_CellPainting);
            this.dgData.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgData_CellValidating);
            this.dgData.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgData_CellValueChanged);
            this.dgData.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgData_CurrentCellDirtyStateChanged);
            this.dgData.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgData_RowPostPaint);
            // 
            // tlpCommands
            // 
            this.tlpCommands.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.tlpCommands.AutoSize = true;
            this.tlpCommands.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpCommands.ColumnCount = 5;
            this.tlpCommands.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpCommands.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpCommands.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpCommands.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpCommands.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpCommands.Controls.Add(this.buttonApply, 4, 0);
            this.tlpCommands.Controls.Add(this.buttonCancel, 3, 0);
            this.tlpCommands.Controls.Add(this.buttonOK, 2, 0);
            this.tlpCommands.Controls.Add(this.buttonAdjustView, 1, 0);
            this.tlpCommands.Controls.Add(this.buttonLock, 0, 0);
            this.tlpCommands.Location = new System.Drawing.Point(43, 295);
            this.tlpCommands.Name = "tlpCommands";
            this.tlpCommands.RowCount = 1;
            this.tlpCommands.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpCommands.Size = new System.Drawing.Size(342, 29);
            this.tlpCommands.TabIndex = 5;
            // 
            // buttonApply
            // 
            this.buttonApply.AutoSize = true;
            this.buttonApply.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonApply.Location = new System.Drawing.Point(279, 3);
            this.buttonApply.MinimumSize = new System.Drawing.Size(60, 23);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(60, 23);
            this.buttonApply.TabIndex = 2;
            this.buttonApply.Text = "Apply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCancel.Location = new System.Drawing.Point(213, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(60, 23);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(60, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new System.Drawing.Point(147, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(60, 23);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(60, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // buttonAdjustView
            // 
            this.buttonAdjustView.AutoSize = true;
            this.buttonAdjustView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonAdjustView.Location = new System.Drawing.Point(69, 3);
            this.buttonAdjustView.MinimumSize = new System.Drawing.Size(60, 23);
            this.buttonAdjustView.Name = "buttonAdjustView";
            this.buttonAdjustView.Size = new System.Drawing.Size(72, 23);
            this.buttonAdjustView.TabIndex = 3;
            this.buttonAdjustView.Text = "Adjust View";
            this.buttonAdjustView.UseVisualStyleBackColor = true;
            this.buttonAdjustView.Click += new System.EventHandler(this.buttonAdjustView_Click);
            // 
            // buttonLock
            // 
            this.buttonLock.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonLock.BackColor = System.Drawing.SystemColors.Control;
            this.buttonLock.BackgroundImage = global::MilaTix.Revit.Extentions.Properties.Resources.LockIcon24x24;
            this.buttonLock.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonLock.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonLock.Location = new System.Drawing.Point(3, 3);
            this.buttonLock.MaximumSize = new System.Drawing.Size(60, 40);
            this.buttonLock.MinimumSize = new System.Drawing.Size(26, 23);
            this.buttonLock.Name = "buttonLock";
            this.buttonLock.Size = new System.Drawing.Size(60, 23);
            this.buttonLock.TabIndex = 25;
            this.buttonLock.UseVisualStyleBackColor = false;
            this.buttonLock.Click += new System.EventHandler(this.buttonLock_Click);
            this.buttonLock.MouseMove += new System.Windows.Forms.MouseEventHandler(this.buttonLock_MouseMove);
            // 
            // FormExtendedRuleParameters
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(397, 343);
            this.Controls.Add(this.tlpCommands);
            this.Controls.Add(this.dgData);
            this.MinimumSize = new System.Drawing.Size(350, 370);
            this.Name = "FormExtendedRuleParameters";
            this.ShowIcon = false;
            this.Text = "FormRuleParameters";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormExtendedRuleParameters_FormClosing);
            this.Load += new System.EventHandler(this.FormRuleParameters_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgData)).EndInit();
            this.tlpCommands.ResumeLayout(false);
            this.tlpCommands.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
