using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Common.Controls.RoomData.Forms
{
	[DesignerGenerated]
	internal class FormConfigRoomDataCompact : Form
	{
		private IContainer components;

		public HellperClasses.RoomsData RoomData;

		internal GroupBox gbRoomData;

		internal Button buttonCancel;

		internal Button buttonOK;

		internal CheckBox RoomUnboundedHeight;

		internal CheckBox RoomNumber;

		internal CheckBox RoomId;

		internal CheckBox AreaBrutto;

		internal CheckBox AreaNetto;

		internal CheckBox Perimeter;

		internal CheckBox Material;

		internal CheckBox WallId;

		internal CheckBox RoomLevel;

		internal CheckBox RoomDepartment;

		internal CheckBox RoomName;

		internal GroupBox gbGroupMaterialBy;

		internal CheckBox cbGmNone;

		internal CheckBox cbGmRoomLevel;

		internal CheckBox cbGmRoomNumber;

		internal CheckBox cbGmRoomDepartment;

		internal CheckBox cbGmRoomName;

		internal CheckBox RoomVolume;

		internal CheckBox RoomArea;

		internal CheckBox CurtainWallAsWindow;

		public FormConfigRoomDataCompact()
		{
			InitializeComponent();
			if (!DesignMode)
			{
				SetMultilanguage();
			}
		}

		private void SetMultilanguage()
		{
			gbRoomData.Text = Ac.Mui.Localization.GetString("groupBoxIncludeProperties");
			gbGroupMaterialBy.Text = Ac.Mui.Localization.GetString("groupBoxGroupMaterialBy");
			buttonOK.Text = Ac.Mui.Localization.GetString("buttonOK");
			buttonCancel.Text = Ac.Mui.Localization.GetString("buttonCancel");
		}

		public FormConfigRoomDataCompact(HellperClasses.RoomsData oRoomData, string sFormText)
			: this()
		{
			RoomData = oRoomData;
			Text = sFormText;
			if (oRoomData != null)
			{
				oRoomData.SetCheckBoxes(this, "cbGm");
			}
		}

		private void gOK_Click(object sender, EventArgs e)
		{
			RoomData = new HellperClasses.RoomsData(true);
			RoomData.AddRoom("RoomId", "globalCaptionRoomId", RoomId.Checked);
			RoomData.AddRoom("RoomNumber", "labelRoomWallSegmentNumber", RoomNumber.Checked);
			RoomData.AddRoom("RoomUnboundedHeight", "labelRoomWallSegmentHeight", RoomUnboundedHeight.Checked);
			RoomData.AddRoom("AreaBrutto", "globalCaptionAreaBrutto", AreaBrutto.Checked);
			RoomData.AddRoom("AreaNetto", "globalCaptionAreaNetto", AreaNetto.Checked);
			RoomData.AddRoom("Perimeter", "labelRoomWallSegmentLength", Perimeter.Checked);
			RoomData.AddRoom("Material", "globalCaptionMaterial", Material.Checked);
			RoomData.AddRoom("WallId", "globalCaptionWallId", WallId.Checked);
			RoomData.AddRoom("RoomLevel", "globalCaptionRoomLevel", RoomLevel.Checked);
			RoomData.AddRoom("RoomDepartment", "globalCaptionRoomDepartment", RoomDepartment.Checked);
			RoomData.AddRoom("RoomName", "globalCaptionRoomName", RoomName.Checked);
			RoomData.AddRoom("RoomName", "globalCaptionRoomName", RoomName.Checked);
			RoomData.AddWallSegment("RoomArea", "globalCaptionRoomArea", RoomArea.Checked);
			RoomData.AddWallSegment("RoomVolume", "globalCaptionRoomVolume", RoomVolume.Checked);
			if (!cbGmNone.Checked && !cbGmRoomLevel.Checked && !cbGmRoomDepartment.Checked && !cbGmRoomName.Checked && !cbGmRoomNumber.Checked)
			{
				cbGmNone.Checked = true;
			}
			RoomData.AddGroupingField("None", "globalCaptionNone", cbGmNone.Checked);
			RoomData.AddGroupingField("RoomLevel", "globalCaptionRoomLevel", cbGmRoomLevel.Checked);
			RoomData.AddGroupingField("RoomDepartment", "globalCaptionRoomDepartment", cbGmRoomDepartment.Checked);
			RoomData.AddGroupingField("RoomName", "globalCaptionRoomName", cbGmRoomName.Checked);
			RoomData.AddGroupingField("RoomNumber", "globalCaptionRoomNumber", cbGmRoomNumber.Checked);
			RoomData.AddProperty("CurtainWallAsWindow", "globalCaptionCurtainWallAsWindow", CurtainWallAsWindow.Checked);
			RoomData.Serialize("_RoomDataCompact.xml");
			Close();
		}

		private void cbGmNone_CheckedChanged(object sender, EventArgs e)
		{
			if (cbGmNone.Checked)
			{
				cbGmRoomLevel.Checked = false;
				cbGmRoomLevel.Enabled = false;
				cbGmRoomDepartment.Checked = false;
				cbGmRoomDepartment.Enabled = false;
				cbGmRoomName.Checked = false;
				cbGmRoomName.Enabled = false;
				cbGmRoomNumber.Checked = false;
				cbGmRoomNumber.Enabled = false;
			}
			else
			{
				cbGmRoomLevel.Enabled = true;
				cbGmRoomDepartment.Enabled = true;
				cbGmRoomName.Enabled = true;
				cbGmRoomNumber.Enabled = true;
			}
		}

		private void FormConfigRoomDataCompact_Load(object sender, EventArgs e)
		{
			MyGUI.SetFormLocationByMouse(this);
		}

		private void gCancel_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
			Close();
		}

		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.gbGroupMaterialBy = new System.Windows.Forms.GroupBox();
			this.cbGmNone = new System.Windows.Forms.CheckBox();
			this.cbGmRoomLevel = new System.Windows.Forms.CheckBox();
			this.cbGmRoomNumber = new System.Windows.Forms.CheckBox();
			this.cbGmRoomDepartment = new System.Windows.Forms.CheckBox();
			this.cbGmRoomName = new System.Windows.Forms.CheckBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.gbRoomData = new System.Windows.Forms.GroupBox();
			this.WallId = new System.Windows.Forms.CheckBox();
			this.Perimeter = new System.Windows.Forms.CheckBox();
			this.RoomVolume = new System.Windows.Forms.CheckBox();
			this.RoomArea = new System.Windows.Forms.CheckBox();
			this.Material = new System.Windows.Forms.CheckBox();
			this.AreaNetto = new System.Windows.Forms.CheckBox();
			this.AreaBrutto = new System.Windows.Forms.CheckBox();
			this.RoomUnboundedHeight = new System.Windows.Forms.CheckBox();
			this.RoomNumber = new System.Windows.Forms.CheckBox();
			this.RoomName = new System.Windows.Forms.CheckBox();
			this.RoomDepartment = new System.Windows.Forms.CheckBox();
			this.RoomLevel = new System.Windows.Forms.CheckBox();
			this.RoomId = new System.Windows.Forms.CheckBox();
			this.CurtainWallAsWindow = new System.Windows.Forms.CheckBox();
			this.gbGroupMaterialBy.SuspendLayout();
			this.gbRoomData.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbGroupMaterialBy
			// 
			this.gbGroupMaterialBy.Controls.Add(this.cbGmNone);
			this.gbGroupMaterialBy.Controls.Add(this.cbGmRoomLevel);
			this.gbGroupMaterialBy.Controls.Add(this.cbGmRoomNumber);
			this.gbGroupMaterialBy.Controls.Add(this.cbGmRoomDepartment);
			this.gbGroupMaterialBy.Controls.Add(this.cbGmRoomName);
			this.gbGroupMaterialBy.Location = new System.Drawing.Point(265, 13);
			this.gbGroupMaterialBy.Name = "gbGroupMaterialBy";
			this.gbGroupMaterialBy.Size = new System.Drawing.Size(146, 179);
			this.gbGroupMaterialBy.TabIndex = 19;
			this.gbGroupMaterialBy.TabStop = false;
			this.gbGroupMaterialBy.Text = "MyGroupBox1";
			// 
			// cbGmNone
			// 
			this.cbGmNone.AutoSize = true;
			this.cbGmNone.Location = new System.Drawing.Point(6, 32);
			this.cbGmNone.Name = "cbGmNone";
			this.cbGmNone.Size = new System.Drawing.Size(52, 17);
			this.cbGmNone.TabIndex = 0;
			this.cbGmNone.Text = "None";
			this.cbGmNone.UseVisualStyleBackColor = true;
			this.cbGmNone.CheckedChanged += new System.EventHandler(this.cbGmNone_CheckedChanged);
			// 
			// cbGmRoomLevel
			// 
			this.cbGmRoomLevel.AutoSize = true;
			this.cbGmRoomLevel.Location = new System.Drawing.Point(6, 55);
			this.cbGmRoomLevel.Name = "cbGmRoomLevel";
			this.cbGmRoomLevel.Size = new System.Drawing.Size(80, 17);
			this.cbGmRoomLevel.TabIndex = 0;
			this.cbGmRoomLevel.Text = "RoomLevel";
			this.cbGmRoomLevel.UseVisualStyleBackColor = true;
			// 
			// cbGmRoomNumber
			// 
			this.cbGmRoomNumber.AutoSize = true;
			this.cbGmRoomNumber.Location = new System.Drawing.Point(6, 124);
			this.cbGmRoomNumber.Name = "cbGmRoomNumber";
			this.cbGmRoomNumber.Size = new System.Drawing.Size(91, 17);
			this.cbGmRoomNumber.TabIndex = 0;
			this.cbGmRoomNumber.Text = "RoomNumber";
			this.cbGmRoomNumber.UseVisualStyleBackColor = true;
			// 
			// cbGmRoomDepartment
			// 
			this.cbGmRoomDepartment.AutoSize = true;
			this.cbGmRoomDepartment.Location = new System.Drawing.Point(6, 78);
			this.cbGmRoomDepartment.Name = "cbGmRoomDepartment";
			this.cbGmRoomDepartment.Size = new System.Drawing.Size(109, 17);
			this.cbGmRoomDepartment.TabIndex = 0;
			this.cbGmRoomDepartment.Text = "RoomDepartment";
			this.cbGmRoomDepartment.UseVisualStyleBackColor = true;
			// 
			// cbGmRoomName
			// 
			this.cbGmRoomName.AutoSize = true;
			this.cbGmRoomName.Location = new System.Drawing.Point(6, 101);
			this.cbGmRoomName.Name = "cbGmRoomName";
			this.cbGmRoomName.Size = new System.Drawing.Size(82, 17);
			this.cbGmRoomName.TabIndex = 0;
			this.cbGmRoomName.Text = "RoomName";
			this.cbGmRoomName.UseVisualStyleBackColor = true;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(335, 353);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 18;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.gCancel_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.Location = new System.Drawing.Point(254, 353);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 17;
			this.buttonOK.Text = "&Run";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.gOK_Click);
			// 
			// gbRoomData
			// 
			this.gbRoomData.Controls.Add(this.WallId);
			this.gbRoomData.Controls.Add(this.Perimeter);
			this.gbRoomData.Controls.Add(this.RoomVolume);
			this.gbRoomData.Controls.Add(this.RoomArea);
			this.gbRoomData.Controls.Add(this.Material);
			this.gbRoomData.Controls.Add(this.AreaNetto);
			this.gbRoomData.Controls.Add(this.AreaBrutto);
			this.gbRoomData.Controls.Add(this.RoomUnboundedHeight);
			this.gbRoomData.Controls.Add(this.RoomNumber);
			this.gbRoomData.Controls.Add(this.RoomName);
			this.gbRoomData.Controls.Add(this.RoomDepartment);
			this.gbRoomData.Controls.Add(this.RoomLevel);
			this.gbRoomData.Controls.Add(this.RoomId);
			this.gbRoomData.Location = new System.Drawing.Point(12, 12);
			this.gbRoomData.Name = "gbRoomData";
			this.gbRoomData.Size = new System.Drawing.Size(246, 334);
			this.gbRoomData.TabIndex = 16;
			this.gbRoomData.TabStop = false;
			this.gbRoomData.Text = "Include Properties";
			// 
			// WallId
			// 
			this.WallId.AutoSize = true;
			this.WallId.Location = new System.Drawing.Point(6, 308);
			this.WallId.Name = "WallId";
			this.WallId.Size = new System.Drawing.Size(56, 17);
			this.WallId.TabIndex = 0;
			this.WallId.Text = "WallId";
			this.WallId.UseVisualStyleBackColor = true;
			// 
			// Perimeter
			// 
			this.Perimeter.AutoSize = true;
			this.Perimeter.Location = new System.Drawing.Point(6, 217);
			this.Perimeter.Name = "Perimeter";
			this.Perimeter.Size = new System.Drawing.Size(70, 17);
			this.Perimeter.TabIndex = 0;
			this.Perimeter.Text = "Perimeter";
			this.Perimeter.UseVisualStyleBackColor = true;
			// 
			// RoomVolume
			// 
			this.RoomVolume.AutoSize = true;
			this.RoomVolume.Location = new System.Drawing.Point(6, 285);
			this.RoomVolume.Name = "RoomVolume";
			this.RoomVolume.Size = new System.Drawing.Size(89, 17);
			this.RoomVolume.TabIndex = 0;
			this.RoomVolume.Text = "RoomVolume";
			this.RoomVolume.UseVisualStyleBackColor = true;
			// 
			// RoomArea
			// 
			this.RoomArea.AutoSize = true;
			this.RoomArea.Location = new System.Drawing.Point(6, 262);
			this.RoomArea.Name = "RoomArea";
			this.RoomArea.Size = new System.Drawing.Size(76, 17);
			this.RoomArea.TabIndex = 0;
			this.RoomArea.Text = "RoomArea";
			this.RoomArea.UseVisualStyleBackColor = true;
			// 
			// Material
			// 
			this.Material.AutoSize = true;
			this.Material.Location = new System.Drawing.Point(6, 240);
			this.Material.Name = "Material";
			this.Material.Size = new System.Drawing.Size(63, 17);
			this.Material.TabIndex = 0;
			this.Material.Text = "Material";
			this.Material.UseVisualStyleBackColor = true;
			// 
			// AreaNetto
			// 
			this.AreaNetto.AutoSize = true;
			this.AreaNetto.Location = new System.Drawing.Point(6, 194);
			this.AreaNetto.Name = "AreaNetto";
			this.AreaNetto.Size = new System.Drawing.Size(74, 17);
			this.AreaNetto.TabIndex = 0;
			this.AreaNetto.Text = "AreaNetto";
			this.AreaNetto.UseVisualStyleBackColor = true;
			// 
			// AreaBrutto
			// 
			this.AreaBrutto.AutoSize = true;
			this.AreaBrutto.Location = new System.Drawing.Point(6, 171);
			this.AreaBrutto.Name = "AreaBrutto";
			this.AreaBrutto.Size = new System.Drawing.Size(76, 17);
			this.AreaBrutto.TabIndex = 0;
			this.AreaBrutto.Text = "AreaBrutto";
			this.AreaBrutto.UseVisualStyleBackColor = true;
			// 
			// RoomUnboundedHeight
			// 
			this.RoomUnboundedHeight.AutoSize = true;
			this.RoomUnboundedHeight.Location = new System.Drawing.Point(6, 148);
			this.RoomUnboundedHeight.Name = "RoomUnboundedHeight";
			this.RoomUnboundedHeight.Size = new System.Drawing.Size(141, 17);
			this.RoomUnboundedHeight.TabIndex = 0;
			this.RoomUnboundedHeight.Text = "RoomUnboundedHeight";
			this.RoomUnboundedHeight.UseVisualStyleBackColor = true;
			// 
			// RoomNumber
			// 
			this.RoomNumber.AutoSize = true;
			this.RoomNumber.Location = new System.Drawing.Point(6, 125);
			this.RoomNumber.Name = "RoomNumber";
			this.RoomNumber.Size = new System.Drawing.Size(91, 17);
			this.RoomNumber.TabIndex = 0;
			this.RoomNumber.Text = "RoomNumber";
			this.RoomNumber.UseVisualStyleBackColor = true;
			// 
			// RoomName
			// 
			this.RoomName.AutoSize = true;
			this.RoomName.Location = new System.Drawing.Point(6, 102);
			this.RoomName.Name = "RoomName";
			this.RoomName.Size = new System.Drawing.Size(82, 17);
			this.RoomName.TabIndex = 0;
			this.RoomName.Text = "RoomName";
			this.RoomName.UseVisualStyleBackColor = true;
			// 
			// RoomDepartment
			// 
			this.RoomDepartment.AutoSize = true;
			this.RoomDepartment.Location = new System.Drawing.Point(6, 79);
			this.RoomDepartment.Name = "RoomDepartment";
			this.RoomDepartment.Size = new System.Drawing.Size(109, 17);
			this.RoomDepartment.TabIndex = 0;
			this.RoomDepartment.Text = "RoomDepartment";
			this.RoomDepartment.UseVisualStyleBackColor = true;
			// 
			// RoomLevel
			// 
			this.RoomLevel.AutoSize = true;
			this.RoomLevel.Location = new System.Drawing.Point(6, 56);
			this.RoomLevel.Name = "RoomLevel";
			this.RoomLevel.Size = new System.Drawing.Size(80, 17);
			this.RoomLevel.TabIndex = 0;
			this.RoomLevel.Text = "RoomLevel";
			this.RoomLevel.UseVisualStyleBackColor = true;
			// 
			// RoomId
			// 
			this.RoomId.AutoSize = true;
			this.RoomId.Location = new System.Drawing.Point(6, 33);
			this.RoomId.Name = "RoomId";
			this.RoomId.Size = new System.Drawing.Size(63, 17);
			this.RoomId.TabIndex = 0;
			this.RoomId.Text = "RoomId";
			this.RoomId.UseVisualStyleBackColor = true;
			// 
			// CurtainWallAsWindow
			// 
			this.CurtainWallAsWindow.AutoSize = true;
			this.CurtainWallAsWindow.Location = new System.Drawing.Point(18, 357);
			this.CurtainWallAsWindow.Name = "CurtainWallAsWindow";
			this.CurtainWallAsWindow.Size = new System.Drawing.Size(131, 17);
			this.CurtainWallAsWindow.TabIndex = 0;
			this.CurtainWallAsWindow.Text = "CurtainWallAsWindow";
			this.CurtainWallAsWindow.UseVisualStyleBackColor = true;
			// 
			// FormConfigRoomDataCompact
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(422, 388);
			this.Controls.Add(this.gbGroupMaterialBy);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.CurtainWallAsWindow);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.gbRoomData);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Location = new System.Drawing.Point(75, 75);
			this.Name = "FormConfigRoomDataCompact";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "fConfigRoomData";
			this.Load += new System.EventHandler(this.FormConfigRoomDataCompact_Load);
			this.gbGroupMaterialBy.ResumeLayout(false);
			this.gbGroupMaterialBy.PerformLayout();
			this.gbRoomData.ResumeLayout(false);
			this.gbRoomData.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
