using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Common.Controls.RoomData.Forms
{
    [DesignerGenerated()]
    internal class FormConfigRoomData : Form
    {
        public HellperClasses.RoomsData RoomData;

        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is object)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private IContainer components;
        public FormConfigRoomData()
        {
            InitializeComponent();
        }

        public FormConfigRoomData(HellperClasses.RoomsData oRoomData, string sFormText)
        {
            InitializeComponent();
            FormSettings.FormSettingsManager.LoadFormData(this);
            RoomData = oRoomData;
            Text = sFormText;
            if (oRoomData is object)
            {
                oRoomData.SetCheckBoxes(this, "");
            }
        }

        internal Button gCancel;
        internal Button gOK;
        internal GroupBox gbRoomData;

        internal GroupBox gbWallSegmentData;
        internal CheckBox RoomUnboundedHeight;
        internal CheckBox RoomNumber;
        internal CheckBox RoomId;
        internal CheckBox AreaBrutto;
        internal CheckBox AreaNetto;
        internal CheckBox Perimeter;
        internal CheckBox Length;
        internal CheckBox CalculatingHeigth;
        internal CheckBox AreaBruttoS;
        internal CheckBox AreaNettoS;
        internal CheckBox Material;
        internal CheckBox WallId;

        private void gOK_Click(object sender, System.EventArgs e)
        {
            RoomData = new HellperClasses.RoomsData(true);
            RoomData.AddRoom("RoomId", "globalCaptionRoomId", RoomId.Checked);
            RoomData.AddRoom("RoomNumber", "globalCaptionRoomNumber", RoomNumber.Checked);
            RoomData.AddRoom("RoomUnboundedHeight", "RoomUnboundedHeight", RoomUnboundedHeight.Checked);
            RoomData.AddRoom("AreaBrutto", "globalCaptionAreaBrutto", AreaBrutto.Checked);
            RoomData.AddRoom("AreaNetto", "globalCaptionAreaNetto", AreaNetto.Checked);
            RoomData.AddRoom("Perimeter", "globalCaptionPerimeter", Perimeter.Checked);

            RoomData.AddWallSegment("Length", "globalCaptionLength", Length.Checked);
            RoomData.AddWallSegment("CalculatingHeigth", "CalculatingHeigth", CalculatingHeigth.Checked);
            RoomData.AddWallSegment("AreaBruttoS", "globalCaptionAreaBrutto", AreaBruttoS.Checked);
            RoomData.AddWallSegment("AreaNettoS", "globalCaptionAreaNetto", AreaNettoS.Checked);
            RoomData.AddWallSegment("Material", "globalCaptionMaterial", Material.Checked);
            RoomData.AddWallSegment("WallId", "globalCaptionWallId", WallId.Checked);
            RoomData.Serialize();
            Close();
        }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.gCancel = new System.Windows.Forms.Button();
            this.gOK = new System.Windows.Forms.Button();
            this.gbWallSegmentData = new System.Windows.Forms.GroupBox();
            this.WallId = new System.Windows.Forms.CheckBox();
            this.Material = new System.Windows.Forms.CheckBox();
            this.AreaNettoS = new System.Windows.Forms.CheckBox();
            this.AreaBruttoS = new System.Windows.Forms.CheckBox();
            this.CalculatingHeigth = new System.Windows.Forms.CheckBox();
            this.Length = new System.Windows.Forms.CheckBox();
            this.gbRoomData = new System.Windows.Forms.GroupBox();
            this.Perimeter = new System.Windows.Forms.CheckBox();
            this.AreaNetto = new System.Windows.Forms.CheckBox();
            this.AreaBrutto = new System.Windows.Forms.CheckBox();
            this.RoomUnboundedHeight = new System.Windows.Forms.CheckBox();
            this.RoomNumber = new System.Windows.Forms.CheckBox();
            this.RoomId = new System.Windows.Forms.CheckBox();
            this.gbWallSegmentData.SuspendLayout();
            this.gbRoomData.SuspendLayout();
            this.SuspendLayout();
            // 
            // gCancel
            // 
            this.gCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.gCancel.Location = new System.Drawing.Point(280, 258);
            this.gCancel.Name = "gCancel";
            this.gCancel.Size = new System.Drawing.Size(75, 23);
            this.gCancel.TabIndex = 18;
            this.gCancel.Text = "Cancel";
            // 
            // gOK
            // 
            this.gOK.Location = new System.Drawing.Point(199, 258);
            this.gOK.Name = "gOK";
            this.gOK.Size = new System.Drawing.Size(75, 23);
            this.gOK.TabIndex = 17;
            this.gOK.Text = "&Run";
            this.gOK.UseVisualStyleBackColor = true;
            this.gOK.Click += new System.EventHandler(this.gOK_Click);
            // 
            // gbWallSegmentData
            // 
            this.gbWallSegmentData.Controls.Add(this.WallId);
            this.gbWallSegmentData.Controls.Add(this.Material);
            this.gbWallSegmentData.Controls.Add(this.AreaNettoS);
            this.gbWallSegmentData.Controls.Add(this.AreaBruttoS);
            this.gbWallSegmentData.Controls.Add(this.CalculatingHeigth);
            this.gbWallSegmentData.Controls.Add(this.Length);
            this.gbWallSegmentData.Location = new System.Drawing.Point(199, 12);
            this.gbWallSegmentData.Name = "gbWallSegmentData";
            this.gbWallSegmentData.Size = new System.Drawing.Size(145, 195);
            this.gbWallSegmentData.TabIndex = 16;
            this.gbWallSegmentData.TabStop = false;
            this.gbWallSegmentData.Text = "Include Properties";
            // 
            // WallId
            // 
            this.WallId.AutoSize = true;
            this.WallId.Location = new System.Drawing.Point(6, 148);
            this.WallId.Name = "WallId";
            this.WallId.Size = new System.Drawing.Size(56, 17);
            this.WallId.TabIndex = 0;
            this.WallId.Text = "WallId";
            this.WallId.UseVisualStyleBackColor = true;
            // 
            // Material
            // 
            this.Material.AutoSize = true;
            this.Material.Location = new System.Drawing.Point(6, 125);
            this.Material.Name = "Material";
            this.Material.Size = new System.Drawing.Size(63, 17);
            this.Material.TabIndex = 0;
            this.Material.Text = "Material";
            this.Material.UseVisualStyleBackColor = true;
            // 
            // AreaNettoS
            // 
            this.AreaNettoS.AutoSize = true;
            this.AreaNettoS.Location = new System.Drawing.Point(6, 102);
            this.AreaNettoS.Name = "AreaNettoS";
            this.AreaNettoS.Size = new System.Drawing.Size(81, 17);
            this.AreaNettoS.TabIndex = 0;
            this.AreaNettoS.Text = "AreaNettoS";
            this.AreaNettoS.UseVisualStyleBackColor = true;
            // 
            // AreaBruttoS
            // 
            this.AreaBruttoS.AutoSize = true;
            this.AreaBruttoS.Location = new System.Drawing.Point(6, 79);
            this.AreaBruttoS.Name = "AreaBruttoS";
            this.AreaBruttoS.Size = new System.Drawing.Size(83, 17);
            this.AreaBruttoS.TabIndex = 0;
            this.AreaBruttoS.Text = "AreaBruttoS";
            this.AreaBruttoS.UseVisualStyleBackColor = true;
            // 
            // CalculatingHeigth
            // 
            this.CalculatingHeigth.AutoSize = true;
            this.CalculatingHeigth.Location = new System.Drawing.Point(6, 56);
            this.CalculatingHeigth.Name = "CalculatingHeigth";
            this.CalculatingHeigth.Size = new System.Drawing.Size(109, 17);
            this.CalculatingHeigth.TabIndex = 0;
            this.CalculatingHeigth.Text = "CalculatingHeigth";
            this.CalculatingHeigth.UseVisualStyleBackColor = true;
            // 
            // Length
            // 
            this.Length.AutoSize = true;
            this.Length.Location = new System.Drawing.Point(6, 33);
            this.Length.Name = "Length";
            this.Length.Size = new System.Drawing.Size(59, 17);
            this.Length.TabIndex = 0;
            this.Length.Text = "Length";
            this.Length.UseVisualStyleBackColor = true;
            // 
            // gbRoomData
            // 
            this.gbRoomData.Controls.Add(this.Perimeter);
            this.gbRoomData.Controls.Add(this.AreaNetto);
            this.gbRoomData.Controls.Add(this.AreaBrutto);
            this.gbRoomData.Controls.Add(this.RoomUnboundedHeight);
            this.gbRoomData.Controls.Add(this.RoomNumber);
            this.gbRoomData.Controls.Add(this.RoomId);
            this.gbRoomData.Location = new System.Drawing.Point(12, 12);
            this.gbRoomData.Name = "gbRoomData";
            this.gbRoomData.Size = new System.Drawing.Size(173, 195);
            this.gbRoomData.TabIndex = 16;
            this.gbRoomData.TabStop = false;
            this.gbRoomData.Text = "Include Properties";
            // 
            // Perimeter
            // 
            this.Perimeter.AutoSize = true;
            this.Perimeter.Location = new System.Drawing.Point(6, 148);
            this.Perimeter.Name = "Perimeter";
            this.Perimeter.Size = new System.Drawing.Size(70, 17);
            this.Perimeter.TabIndex = 0;
            this.Perimeter.Text = "Perimeter";
            this.Perimeter.UseVisualStyleBackColor = true;
            // 
            // AreaNetto
            // 
            this.AreaNetto.AutoSize = true;
            this.AreaNetto.Location = new System.Drawing.Point(6, 125);
            this.AreaNetto.Name = "AreaNetto";
            this.AreaNetto.Size = new System.Drawing.Size(74, 17);
            this.AreaNetto.TabIndex = 0;
            this.AreaNetto.Text = "AreaNetto";
            this.AreaNetto.UseVisualStyleBackColor = true;
            // 
            // AreaBrutto
            // 
            this.AreaBrutto.AutoSize = true;
            this.AreaBrutto.Location = new System.Drawing.Point(6, 102);
            this.AreaBrutto.Name = "AreaBrutto";
            this.AreaBrutto.Size = new System.Drawing.Size(76, 17);
            this.AreaBrutto.TabIndex = 0;
            this.AreaBrutto.Text = "AreaBrutto";
            this.AreaBrutto.UseVisualStyleBackColor = true;
            // 
            // RoomUnboundedHeight
            // 
            this.RoomUnboundedHeight.AutoSize = true;
            this.RoomUnboundedHeight.Location = new System.Drawing.Point(6, 79);
            this.RoomUnboundedHeight.Name = "RoomUnboundedHeight";
            this.RoomUnboundedHeight.Size = new System.Drawing.Size(141, 17);
            this.RoomUnboundedHeight.TabIndex = 0;
            this.RoomUnboundedHeight.Text = "RoomUnboundedHeight";
            this.RoomUnboundedHeight.UseVisualStyleBackColor = true;
            // 
            // RoomNumber
            // 
            this.RoomNumber.AutoSize = true;
            this.RoomNumber.Location = new System.Drawing.Point(6, 56);
            this.RoomNumber.Name = "RoomNumber";
            this.RoomNumber.Size = new System.Drawing.Size(91, 17);
            this.RoomNumber.TabIndex = 0;
            this.RoomNumber.Text = "RoomNumber";
            this.RoomNumber.UseVisualStyleBackColor = true;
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
            // FormConfigRoomData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(370, 307);
            this.Controls.Add(this.gCancel);
            this.Controls.Add(this.gOK);
            this.Controls.Add(this.gbWallSegmentData);
            this.Controls.Add(this.gbRoomData);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Location = new System.Drawing.Point(75, 75);
            this.Name = "FormConfigRoomData";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "fConfigRoomData";
            this.gbWallSegmentData.ResumeLayout(false);
            this.gbWallSegmentData.PerformLayout();
            this.gbRoomData.ResumeLayout(false);
            this.gbRoomData.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
