using System;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls
{
    /// <summary>
    /// FormWindowHandler class is used to pass a window handle (as IWin32Window)
    /// to forms being displayed 
    /// </summary>
    public class FormWindowHandler : IWin32Window
    {
        private IntPtr _hwnd;
        /// <summary>
        /// Wraps any handle as IWin32Window so it can own a form. The handle is not checked.
        /// </summary>
        public FormWindowHandler(IntPtr hwnd)
        {
            _hwnd = hwnd;
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }
}
