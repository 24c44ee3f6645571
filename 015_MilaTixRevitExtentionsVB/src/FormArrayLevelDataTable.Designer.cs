using Autodesk.Revit.DB;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Revit.Extentions.Common.FormSettings;
using MilaTix.Revit.Extentions.VB.PelreLiaSerialization;
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.CompilerServices;

namespace MilaTix.Revit.Extentions.VB
{
	[DesignerGenerated()]
	internal partial class FormArrayLevelDataTable : System.Windows.Forms.Form
    {

        //Form overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
                FormSettingsManager.SaveFormData(this);
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        [AccessedThroughProperty("buttonFamilyRight")]
        private System.Windows.Forms.Button _buttonFamilyRight;
        [AccessedThroughProperty("buttonQuantityDown")]
        private System.Windows.Forms.Button _buttonQuantityDown;
        [AccessedThroughProperty("buttonGroupingLeft")]
        private System.Windows.Forms.Button _buttonGroupingLeft;
        [AccessedThroughProperty("buttonOK")]
        private System.Windows.Forms.Button _buttonOK;
        [AccessedThroughProperty("buttonCancel")]
        private System.Windows.Forms.Button _buttonCancel;
        [AccessedThroughProperty("buttonAdjustView")]
        private System.Windows.Forms.Button _buttonAdjustView;
        [AccessedThroughProperty("groupBoxLegendData")]
        private System.Windows.Forms.GroupBox _groupBoxLegendData;
        [AccessedThroughProperty("labelCategoryCount")]
        private System.Windows.Forms.Label _labelCategoryCount;
        [AccessedThroughProperty("labelCategoryCountV")]
        private System.Windows.Forms.Label _labelCategoryCountV;
        [AccessedThroughProperty("labelElementCount")]
        private System.Windows.Forms.Label _labelElementCount;
        [AccessedThroughProperty("labelElementTypesCountV")]
        private System.Windows.Forms.Label _labelElementTypesCountV;
        [AccessedThroughProperty("labelElementCountV")]
        private System.Windows.Forms.Label _labelElementCountV;
        [AccessedThroughProperty("labelElementTypesCount")]
        private System.Windows.Forms.Label _labelElementTypesCount;
        [AccessedThroughProperty("groupBoxSelectAndArray")]
        private System.Windows.Forms.GroupBox _groupBoxSelectAndArray;
        [AccessedThroughProperty("comboBoxLegenComponentViews")]
        private System.Windows.Forms.ComboBox _comboBoxLegenComponentViews;
        [AccessedThroughProperty("labelLegendComponentView")]
        private System.Windows.Forms.Label _labelLegendComponentView;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
        {
            this.buttonCancel = new System.Windows.Forms.Button();
            this.comboBoxLegenComponentViews = new System.Windows.Forms.ComboBox();
            this.labelLegendComponentView = new System.Windows.Forms.Label();
            this.groupBoxSelectAndArray = new System.Windows.Forms.GroupBox();
            this.buttonGroupingLeft = new System.Windows.Forms.Button();
            this.buttonFamilyRight = new System.Windows.Forms.Button();
            this.buttonQuantityDown = new System.Windows.Forms.Button();
            this.groupBoxLegendData = new System.Windows.Forms.GroupBox();
            this.labelCategoryCount = new System.Windows.Forms.Label();
            this.labelCategoryCountV = new System.Windows.Forms.Label();
            this.labelElementCount = new System.Windows.Forms.Label();
            this.labelElementTypesCountV = new System.Windows.Forms.Label();
            this.labelElementCountV = new System.Windows.Forms.Label();
            this.labelElementTypesCount = new System.Windows.Forms.Label();
            this.buttonAdjustView = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.groupBoxSelectAndArray.SuspendLayout();
            this.groupBoxLegendData.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(274, 344);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(81, 23);
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = "Cancel";
            // 
            // comboBoxLegenComponentViews
            // 
            this.comboBoxLegenComponentViews.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLegenComponentViews.FormattingEnabled = true;
            this.comboBoxLegenComponentViews.Location = new System.Drawing.Point(217, 169);
            this.comboBoxLegenComponentViews.Name = "comboBoxLegenComponentViews";
            this.comboBoxLegenComponentViews.Size = new System.Drawing.Size(135, 21);
            this.comboBoxLegenComponentViews.TabIndex = 2007;
            // 
            // labelLegendComponentView
            // 
            this.labelLegendComponentView.AutoSize = true;
            this.labelLegendComponentView.Location = new System.Drawing.Point(29, 172);
            this.labelLegendComponentView.Name = "labelLegendComponentView";
            this.labelLegendComponentView.Size = new System.Drawing.Size(126, 13);
            this.labelLegendComponentView.TabIndex = 2006;
            this.labelLegendComponentView.Text = "Legend Component View";
            // 
            // groupBoxSelectAndArray
            // 
            this.groupBoxSelectAndArray.Controls.Add(this.buttonGroupingLeft);
            this.groupBoxSelectAndArray.Controls.Add(this.buttonFamilyRight);
            this.groupBoxSelectAndArray.Controls.Add(this.buttonQuantityDown);
            this.groupBoxSelectAndArray.Location = new System.Drawing.Point(32, 202);
            this.groupBoxSelectAndArray.Name = "groupBoxSelectAndArray";
            this.groupBoxSelectAndArray.Size = new System.Drawing.Size(323, 107);
            this.groupBoxSelectAndArray.TabIndex = 2005;
            this.groupBoxSelectAndArray.TabStop = false;
            this.groupBoxSelectAndArray.Text = "Legend and Model Data";
            // 
            // buttonGroupingLeft
            // 
            this.buttonGroupingLeft.Location = new System.Drawing.Point(6, 41);
            this.buttonGroupingLeft.Name = "buttonGroupingLeft";
            this.buttonGroupingLeft.Size = new System.Drawing.Size(150, 23);
            this.buttonGroupingLeft.TabIndex = 0;
            this.buttonGroupingLeft.Text = "buttonGroupingLeft";
            this.buttonGroupingLeft.UseVisualStyleBackColor = true;
            // 
            // buttonFamilyRight
            // 
            this.buttonFamilyRight.Location = new System.Drawing.Point(167, 41);
            this.buttonFamilyRight.Name = "buttonFamilyRight";
            this.buttonFamilyRight.Size = new System.Drawing.Size(150, 23);
            this.buttonFamilyRight.TabIndex = 0;
            this.buttonFamilyRight.Text = "buttonFamilyRight";
            this.buttonFamilyRight.UseVisualStyleBackColor = true;
            // 
            // buttonQuantityDown
            // 
            this.buttonQuantityDown.Location = new System.Drawing.Point(6, 70);
            this.buttonQuantityDown.Name = "buttonQuantityDown";
            this.buttonQuantityDown.Size = new System.Drawing.Size(311, 23);
            this.buttonQuantityDown.TabIndex = 0;
            this.buttonQuantityDown.Text = "buttonQuantityDown";
            this.buttonQuantityDown.UseVisualStyleBackColor = true;
            // 
            // groupBoxLegendData
            // 
            this.groupBoxLegendData.Controls.Add(this.labelCategoryCount);
            this.groupBoxLegendData.Controls.Add(this.labelCategoryCountV);
            this.groupBoxLegendData.Controls.Add(this.labelElementCount);
            this.groupBoxLegendData.Controls.Add(this.labelElementTypesCountV);
            this.groupBoxLegendData.Controls.Add(this.labelElementCountV);
            this.groupBoxLegendData.Controls.Add(this.labelElementTypesCount);
            this.groupBoxLegendData.Location = new System.Drawing.Point(32, 23);
            this.groupBoxLegendData.Name = "groupBoxLegendData";
            this.groupBoxLegendData.Size = new System.Drawing.Size(323, 131);
            this.groupBoxLegendData.TabIndex = 2005;
            this.groupBoxLegendData.TabStop = false;
            this.groupBoxLegendData.Text = "Legend and Model Data";
            // 
            // labelCategoryCount
            // 
            this.labelCategoryCount.AutoSize = true;
            this.labelCategoryCount.Location = new System.Drawing.Point(15, 29);
            this.labelCategoryCount.Name = "labelCategoryCount";
            this.labelCategoryCount.Size = new System.Drawing.Size(49, 13);
            this.labelCategoryCount.TabIndex = 0;
            this.labelCategoryCount.Text = "Category";
            // 
            // labelCategoryCountV
            // 
            this.labelCategoryCountV.AutoSize = true;
            this.labelCategoryCountV.Location = new System.Drawing.Point(200, 29);
            this.labelCategoryCountV.Name = "labelCategoryCountV";
            this.labelCategoryCountV.Size = new System.Drawing.Size(27, 13);
            this.labelCategoryCountV.TabIndex = 0;
            this.labelCategoryCountV.Text = "N/A";
            // 
            // labelElementCount
            // 
            this.labelElementCount.AutoSize = true;
            this.labelElementCount.Location = new System.Drawing.Point(15, 73);
            this.labelElementCount.Name = "labelElementCount";
            this.labelElementCount.Size = new System.Drawing.Size(76, 13);
            this.labelElementCount.TabIndex = 0;
            this.labelElementCount.Text = "Element Count";
            // 
            // labelElementTypesCountV
            // 
            this.labelElementTypesCountV.AutoSize = true;
            this.labelElementTypesCountV.Location = new System.Drawing.Point(200, 51);
            this.labelElementTypesCountV.Name = "labelElementTypesCountV";
            this.labelElementTypesCountV.Size = new System.Drawing.Size(27, 13);
            this.labelElementTypesCountV.TabIndex = 0;
            this.labelElementTypesCountV.Text = "N/A";
            // 
            // labelElementCountV
            // 
            this.labelElementCountV.AutoSize = true;
            this.labelElementCountV.Location = new System.Drawing.Point(200, 73);
            this.labelElementCountV.Name = "labelElementCountV";
            this.labelElementCountV.Size = new System.Drawing.Size(27, 13);
            this.labelElementCountV.TabIndex = 0;
            this.labelElementCountV.Text = "N/A";
            // 
            // labelElementTypesCount
            // 
            this.labelElementTypesCount.AutoSize = true;
            this.labelElementTypesCount.Location = new System.Drawing.Point(15, 51);
            this.labelElementTypesCount.Name = "labelElementTypesCount";
            this.labelElementTypesCount.Size = new System.Drawing.Size(108, 13);
            this.labelElementTypesCount.TabIndex = 0;
            this.labelElementTypesCount.Text = "Element Types Count";
            // 
            // buttonAdjustView
            // 
            this.buttonAdjustView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdjustView.Location = new System.Drawing.Point(32, 344);
            this.buttonAdjustView.Name = "buttonAdjustView";
            this.buttonAdjustView.Size = new System.Drawing.Size(117, 23);
            this.buttonAdjustView.TabIndex = 10;
            this.buttonAdjustView.Text = "Adjust View";
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(187, 344);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(81, 23);
            this.buttonOK.TabIndex = 8;
            this.buttonOK.Text = "OK";
            // 
            // FormArrayLevelDataTable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(394, 379);
            this.Controls.Add(this.comboBoxLegenComponentViews);
            this.Controls.Add(this.labelLegendComponentView);
            this.Controls.Add(this.groupBoxSelectAndArray);
            this.Controls.Add(this.groupBoxLegendData);
            this.Controls.Add(this.buttonAdjustView);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Location = new System.Drawing.Point(75, 75);
            this.Name = "FormArrayLevelDataTable";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Form1";
            this.groupBoxSelectAndArray.ResumeLayout(false);
            this.groupBoxLegendData.ResumeLayout(false);
            this.groupBoxLegendData.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        internal virtual Button buttonFamilyRight
        {
            get
            {
                return _buttonFamilyRight;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = btHorizontal_Click;
                var withEventsField_buttonFamilyRight = _buttonFamilyRight;
                if (withEventsField_buttonFamilyRight != null)
                {
                    withEventsField_buttonFamilyRight.Click -= obj;
                }

                _buttonFamilyRight = value;
                withEventsField_buttonFamilyRight = _buttonFamilyRight;
                if (withEventsField_buttonFamilyRight != null)
                {
                    withEventsField_buttonFamilyRight.Click += obj;
                }
            }
        }


        internal virtual Button buttonQuantityDown
        {
            get
            {
                return _buttonQuantityDown;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = btVertical_Click;
                var withEventsField_buttonQuantityDown = _buttonQuantityDown;
                if (withEventsField_buttonQuantityDown != null)
                {
                    withEventsField_buttonQuantityDown.Click -= obj;
                }

                _buttonQuantityDown = value;
                withEventsField_buttonQuantityDown = _buttonQuantityDown;
                if (withEventsField_buttonQuantityDown != null)
                {
                    withEventsField_buttonQuantityDown.Click += obj;
                }
            }
        }


        internal virtual Button buttonGroupingLeft
        {
            get
            {
                return _buttonGroupingLeft;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = btHorizontalGrouping_Click;
                var withEventsField_buttonGroupingLeft = _buttonGroupingLeft;
                if (withEventsField_buttonGroupingLeft != null)
                {
                    withEventsField_buttonGroupingLeft.Click -= obj;
                }

                _buttonGroupingLeft = value;
                withEventsField_buttonGroupingLeft = _buttonGroupingLeft;
                if (withEventsField_buttonGroupingLeft != null)
                {
                    withEventsField_buttonGroupingLeft.Click += obj;
                }
            }
        }


        internal virtual Button buttonOK
        {
            get
            {
                return _buttonOK;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = btOk_Click;
                var withEventsField_buttonOK = _buttonOK;
                if (withEventsField_buttonOK != null)
                {
                    withEventsField_buttonOK.Click -= obj;
                }

                _buttonOK = value;
                withEventsField_buttonOK = _buttonOK;
                if (withEventsField_buttonOK != null)
                {
                    withEventsField_buttonOK.Click += obj;
                }
            }
        }


        internal virtual Button buttonCancel
        {
            get
            {
                return _buttonCancel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = Cancel_Button_Click;
                var withEventsField_buttonCancel = _buttonCancel;
                if (withEventsField_buttonCancel != null)
                {
                    withEventsField_buttonCancel.Click -= obj;
                }

                _buttonCancel = value;
                withEventsField_buttonCancel = _buttonCancel;
                if (withEventsField_buttonCancel != null)
                {
                    withEventsField_buttonCancel.Click += obj;
                }
            }
        }


        internal virtual Button buttonAdjustView
        {
            get
            {
                return _buttonAdjustView;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = btAdjustView_Click;
                var withEventsField_buttonAdjustView = _buttonAdjustView;
                if (withEventsField_buttonAdjustView != null)
                {
                    withEventsField_buttonAdjustView.Click -= obj;
                }

                _buttonAdjustView = value;
                withEventsField_buttonAdjustView = _buttonAdjustView;
                if (withEventsField_buttonAdjustView != null)
                {
                    withEventsField_buttonAdjustView.Click += obj;
                }
            }
        }


        protected virtual GroupBox groupBoxLegendData
        {
            get
            {
                return _groupBoxLegendData;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _groupBoxLegendData = value;
            }
        }


        internal virtual Label labelCategoryCount
        {
            get
            {
                return _labelCategoryCount;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _labelCategoryCount = value;
            }
        }


        public virtual Label labelCategoryCountV
        {
            get
            {
                return _labelCategoryCountV;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _labelCategoryCountV = value;
            }
        }


        internal virtual Label labelElementCount
        {
            get
            {
                return _labelElementCount;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _labelElementCount = value;
            }
        }


        protected virtual Label labelElementTypesCountV
        {
            get
            {
                return _labelElementTypesCountV;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _labelElementTypesCountV = value;
            }
        }


        protected virtual Label labelElementCountV
        {
            get
            {
                return _labelElementCountV;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _labelElementCountV = value;
            }
        }


        internal virtual Label labelElementTypesCount
        {
            get
            {
                return _labelElementTypesCount;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _labelElementTypesCount = value;
            }
        }


        protected virtual GroupBox groupBoxSelectAndArray
        {
            get
            {
                return _groupBoxSelectAndArray;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _groupBoxSelectAndArray = value;
            }
        }


        protected virtual ComboBox comboBoxLegenComponentViews
        {
            get
            {
                return _comboBoxLegenComponentViews;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = cbLegenComponentViews_SelectedIndexChanged;
                var withEventsField_comboBoxLegenComponentViews = _comboBoxLegenComponentViews;
                if (withEventsField_comboBoxLegenComponentViews != null)
                {
                    withEventsField_comboBoxLegenComponentViews.SelectedIndexChanged -= obj;
                }

                _comboBoxLegenComponentViews = value;
                withEventsField_comboBoxLegenComponentViews = _comboBoxLegenComponentViews;
                if (withEventsField_comboBoxLegenComponentViews != null)
                {
                    withEventsField_comboBoxLegenComponentViews.SelectedIndexChanged += obj;
                }
            }
        }


        internal virtual Label labelLegendComponentView
        {
            get
            {
                return _labelLegendComponentView;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _labelLegendComponentView = value;
            }
        }
    }
}
