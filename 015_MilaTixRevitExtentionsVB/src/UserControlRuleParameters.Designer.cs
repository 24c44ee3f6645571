using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
namespace MilaTix.Revit.Extentions.VB
{
    [DesignerGenerated()]
    internal partial class UserControlRuleParameters : System.Windows.Forms.UserControl
    {

        // UserControl overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is not null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.DataGridView _dgData;
        private Elsehemy.SuperToolTip _sToolTip;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Elsehemy.SuperToolTipInfoWrapper SuperToolTipInfoWrapper1 = new Elsehemy.SuperToolTipInfoWrapper();
            dgData = new System.Windows.Forms.DataGridView();
            sToolTip = new Elsehemy.SuperToolTip(components);
            ((System.ComponentModel.ISupportInitialize)dgData).BeginInit();
            SuspendLayout();
            // 
            // dgData
            // 
            dgData.AllowUserToAddRows = false;
            dgData.AllowUserToDeleteRows = false;
            dgData.AllowUserToResizeRows = false;
            dgData.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            dgData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgData.Location = new System.Drawing.Point(0, 0);
            dgData.Name = "dgData";
            dgData.RowHeadersVisible = false;
            dgData.Size = new System.Drawing.Size(285, 300);
            dgData.TabIndex = 0;
            // 
            // UserControlRuleParameters
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(dgData);
            Location = new System.Drawing.Point(75, 75);
            Name = "UserControlRuleParameters";
            Size = new System.Drawing.Size(285, 300);
            SuperToolTipInfoWrapper1.SuperToolTipInfo = null;
            sToolTip.SetDG(dgData);
            ((System.ComponentModel.ISupportInitialize)dgData).EndInit();
            ResumeLayout(false);
        }

        internal virtual System.Windows.Forms.DataGridView dgData
        {
            get
            {
                return _dgData;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Forms.DataGridViewCellEventHandler value_CellValueChanged = new System.Windows.Forms.DataGridViewCellEventHandler(dgData_CellValueChanged);
                System.Windows.Forms.DataGridViewDataErrorEventHandler value_DataError = new System.Windows.Forms.DataGridViewDataErrorEventHandler(dgData_DataError);
                System.Windows.Forms.MouseEventHandler value_MouseMove = new System.Windows.Forms.MouseEventHandler(dgData_MouseMove);
                if (_dgData is not null)
                {
                    _dgData.CellValueChanged -= value_CellValueChanged;
                    _dgData.DataError -= value_DataError;
                    _dgData.MouseMove -= value_MouseMove;
                }

                _dgData = value;
                if (_dgData is not null)
                {
                    _dgData.CellValueChanged += value_CellValueChanged;
                    _dgData.DataError += value_DataError;
                    _dgData.MouseMove += value_MouseMove;
                }
            }
        }

        internal virtual Elsehemy.SuperToolTip sToolTip
        {
            get
            {
                return _sToolTip;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _sToolTip = value;
            }
        }
    }
}
