namespace MilaTix.Revit.Extentions.Common.Forms
{
	partial class RuleParameterSetControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			this.groupBoxData = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.pictureBoxGroupImage = new System.Windows.Forms.PictureBox();
			this.dataGrid = new System.Windows.Forms.DataGridView();
			this.pictureBoxVisualization = new System.Windows.Forms.PictureBox();
			this.groupBoxData.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxGroupImage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxVisualization)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBoxData
			// 
			this.groupBoxData.Controls.Add(this.tableLayoutPanel1);
			this.groupBoxData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxData.Location = new System.Drawing.Point(0, 0);
			this.groupBoxData.Name = "groupBoxData";
			this.groupBoxData.Size = new System.Drawing.Size(537, 155);
			this.groupBoxData.TabIndex = 0;
			this.groupBoxData.TabStop = false;
			this.groupBoxData.Text = "groupBox1";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(531, 136);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 3;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.Controls.Add(this.pictureBoxGroupImage, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.dataGrid, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.pictureBoxVisualization, 2, 0);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.Size = new System.Drawing.Size(525, 130);
			this.tableLayoutPanel2.TabIndex = 0;
			// 
			// pictureBoxGroupImage
			// 
			this.pictureBoxGroupImage.BackColor = System.Drawing.Color.White;
			this.pictureBoxGroupImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxGroupImage.Image = global::MilaTix.Revit.Extentions.Properties.Resources._Blank128;
			this.pictureBoxGroupImage.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxGroupImage.Margin = new System.Windows.Forms.Padding(0);
			this.pictureBoxGroupImage.Name = "pictureBoxGroupImage";
			this.pictureBoxGroupImage.Size = new System.Drawing.Size(85, 123);
			this.pictureBoxGroupImage.TabIndex = 7;
			this.pictureBoxGroupImage.TabStop = false;
			this.pictureBoxGroupImage.Click += new System.EventHandler(this.pictureBoxGroupImage_Click);
			this.pictureBoxGroupImage.DoubleClick += new System.EventHandler(this.PictureBoxGroupImage_DoubleClick);
			// 
			// dataGrid
			// 
			this.dataGrid.AllowUserToAddRows = false;
			this.dataGrid.AllowUserToDeleteRows = false;
			this.dataGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid.Location = new System.Drawing.Point(88, 0);
			this.dataGrid.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.Size = new System.Drawing.Size(349, 127);
			this.dataGrid.TabIndex = 2;
			this.dataGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellClick);
			this.dataGrid.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGrid_CellValidating);
			this.dataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellValueChanged);
			this.dataGrid.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGrid_CurrentCellDirtyStateChanged);
			this.dataGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGrid_DataError);
			this.dataGrid.SelectionChanged += new System.EventHandler(this.dataGrid_SelectionChanged);
			// 
			// pictureBoxVisualization
			// 
			this.pictureBoxVisualization.BackColor = System.Drawing.Color.White;
			this.pictureBoxVisualization.Image = global::MilaTix.Revit.Extentions.Properties.Resources._Blank128;
			this.pictureBoxVisualization.Location = new System.Drawing.Point(440, 0);
			this.pictureBoxVisualization.Margin = new System.Windows.Forms.Padding(0);
			this.pictureBoxVisualization.Name = "pictureBoxVisualization";
			this.pictureBoxVisualization.Size = new System.Drawing.Size(85, 123);
			this.pictureBoxVisualization.TabIndex = 6;
			this.pictureBoxVisualization.TabStop = false;
			this.pictureBoxVisualization.Visible = false;
			this.pictureBoxVisualization.DoubleClick += new System.EventHandler(this.pictureBoxVisualization_DoubleClick);
			// 
			// RuleParameterSetControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBoxData);
			this.Name = "RuleParameterSetControl";
			this.Size = new System.Drawing.Size(537, 155);
			this.groupBoxData.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxGroupImage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxVisualization)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		public System.Windows.Forms.PictureBox pictureBoxVisualization;
		public System.Windows.Forms.PictureBox pictureBoxGroupImage;
		public System.Windows.Forms.DataGridView dataGrid;
		private System.Windows.Forms.GroupBox groupBoxData;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
	}
}
