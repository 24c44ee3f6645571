namespace MilaTix.Revit.Extentions.Common.Controls
{
    partial class ControlMulticonfiguration
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelConfigurationControls;

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelTopControls;

        private System.Windows.Forms.Button _buttonSaveAs;

        private System.Windows.Forms.Button _buttonSave;

        private System.Windows.Forms.Button _buttonRename;

        private System.Windows.Forms.Button _buttonDelete;

        public System.Windows.Forms.ComboBox _comboBoxSavedConfiguration;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._tableLayoutPanelConfigurationControls = new System.Windows.Forms.TableLayoutPanel();
            this._comboBoxSavedConfiguration = new System.Windows.Forms.ComboBox();
            this._buttonSaveAs = new System.Windows.Forms.Button();
            this._buttonSave = new System.Windows.Forms.Button();
            this._buttonRename = new System.Windows.Forms.Button();
            this._buttonDelete = new System.Windows.Forms.Button();
            this._tableLayoutPanelTopControls = new System.Windows.Forms.TableLayoutPanel();
            this._tableLayoutPanelConfigurationControls.SuspendLayout();
            this._tableLayoutPanelTopControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanelConfigurationControls
            // 
            this._tableLayoutPanelConfigurationControls.AutoSize = true;
            this._tableLayoutPanelConfigurationControls.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tableLayoutPanelConfigurationControls.ColumnCount = 5;
            this._tableLayoutPanelConfigurationControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanelConfigurationControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanelConfigurationControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanelConfigurationControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanelConfigurationControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanelConfigurationControls.Controls.Add(this._comboBoxSavedConfiguration, 0, 0);
            this._tableLayoutPanelConfigurationControls.Controls.Add(this._buttonSaveAs, 1, 0);
            this._tableLayoutPanelConfigurationControls.Controls.Add(this._buttonSave, 2, 0);
            this._tableLayoutPanelConfigurationControls.Controls.Add(this._buttonRename, 3, 0);
            this._tableLayoutPanelConfigurationControls.Controls.Add(this._buttonDelete, 4, 0);
            this._tableLayoutPanelConfigurationControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanelConfigurationControls.Location = new System.Drawing.Point(3, 3);
            this._tableLayoutPanelConfigurationControls.Name = "_tableLayoutPanelConfigurationControls";
            this._tableLayoutPanelConfigurationControls.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanelConfigurationControls.Size = new System.Drawing.Size(536, 30);
            this._tableLayoutPanelConfigurationControls.TabIndex = 0;
            // 
            // _comboBoxSavedConfiguration
            // 
            this._comboBoxSavedConfiguration.Dock = System.Windows.Forms.DockStyle.Left;
            this._comboBoxSavedConfiguration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboBoxSavedConfiguration.FormattingEnabled = true;
            this._comboBoxSavedConfiguration.Location = new System.Drawing.Point(3, 3);
            this._comboBoxSavedConfiguration.Name = "_comboBoxSavedConfiguration";
            this._comboBoxSavedConfiguration.Size = new System.Drawing.Size(250, 21);
            this._comboBoxSavedConfiguration.TabIndex = 0;
            this._comboBoxSavedConfiguration.SelectedIndexChanged += new System.EventHandler(this.comboBoxSavedConfiguration_SelectedIndexChanged);
            // 
            // _buttonSaveAs
            // 
            this._buttonSaveAs.AutoSize = true;
            this._buttonSaveAs.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._buttonSaveAs.Dock = System.Windows.Forms.DockStyle.Left;
            this._buttonSaveAs.Location = new System.Drawing.Point(259, 3);
            this._buttonSaveAs.MinimumSize = new System.Drawing.Size(64, 23);
            this._buttonSaveAs.Name = "_buttonSaveAs";
            this._buttonSaveAs.Size = new System.Drawing.Size(64, 24);
            this._buttonSaveAs.TabIndex = 0;
            this._buttonSaveAs.Text = "Save As";
            this._buttonSaveAs.UseVisualStyleBackColor = true;
            this._buttonSaveAs.Click += new System.EventHandler(this.buttonSaveAs_Click);
            // 
            // _buttonSave
            // 
            this._buttonSave.AutoSize = true;
            this._buttonSave.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._buttonSave.Dock = System.Windows.Forms.DockStyle.Left;
            this._buttonSave.Location = new System.Drawing.Point(329, 3);
            this._buttonSave.MinimumSize = new System.Drawing.Size(64, 23);
            this._buttonSave.Name = "_buttonSave";
            this._buttonSave.Size = new System.Drawing.Size(64, 24);
            this._buttonSave.TabIndex = 0;
            this._buttonSave.Text = "Save";
            this._buttonSave.UseVisualStyleBackColor = true;
            this._buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // _buttonRename
            // 
            this._buttonRename.AutoSize = true;
            this._buttonRename.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._buttonRename.Dock = System.Windows.Forms.DockStyle.Left;
            this._buttonRename.Location = new System.Drawing.Point(399, 3);
            this._buttonRename.MinimumSize = new System.Drawing.Size(64, 23);
            this._buttonRename.Name = "_buttonRename";
            this._buttonRename.Size = new System.Drawing.Size(64, 24);
            this._buttonRename.TabIndex = 0;
            this._buttonRename.Text = "Rename";
            this._buttonRename.UseVisualStyleBackColor = true;
            this._buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
            // 
            // _buttonDelete
            // 
            this._buttonDelete.AutoSize = true;
            this._buttonDelete.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._buttonDelete.Dock = System.Windows.Forms.DockStyle.Left;
            this._buttonDelete.Location = new System.Drawing.Point(469, 3);
            this._buttonDelete.MinimumSize = new System.Drawing.Size(64, 23);
            this._buttonDelete.Name = "_buttonDelete";
            this._buttonDelete.Size = new System.Drawing.Size(64, 24);
            this._buttonDelete.TabIndex = 0;
            this._buttonDelete.Text = "Delete";
            this._buttonDelete.UseVisualStyleBackColor = true;
            this._buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // _tableLayoutPanelTopControls
            // 
            this._tableLayoutPanelTopControls.AutoSize = true;
            this._tableLayoutPanelTopControls.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tableLayoutPanelTopControls.ColumnCount = 5;
            this._tableLayoutPanelTopControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanelTopControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanelTopControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanelTopControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanelTopControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanelTopControls.Controls.Add(this._tableLayoutPanelConfigurationControls, 0, 0);
            this._tableLayoutPanelTopControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanelTopControls.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanelTopControls.Name = "_tableLayoutPanelTopControls";
            this._tableLayoutPanelTopControls.RowCount = 1;
            this._tableLayoutPanelTopControls.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanelTopControls.Size = new System.Drawing.Size(550, 36);
            this._tableLayoutPanelTopControls.TabIndex = 0;
            // 
            // ControlMulticonfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanelTopControls);
            this.Name = "ControlMulticonfiguration";
            this.Size = new System.Drawing.Size(550, 36);
            this._tableLayoutPanelConfigurationControls.ResumeLayout(false);
            this._tableLayoutPanelConfigurationControls.PerformLayout();
            this._tableLayoutPanelTopControls.ResumeLayout(false);
            this._tableLayoutPanelTopControls.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
