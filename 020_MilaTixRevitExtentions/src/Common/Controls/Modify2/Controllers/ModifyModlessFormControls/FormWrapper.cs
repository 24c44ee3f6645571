using System;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers.ModifyModlessFormControls
{
    /// <summary>
    /// FormWrapper class is used to pass revit main window (as IWin32Window)
    /// to forms being displayed 
    /// </summary>
    public class FormWrapper : IWin32Window
    {
        /// <summary>
        /// Owner handle for dialogs. The parameterless constructor takes the current process's main
        /// window handle, which is zero when there is no main window.
        /// </summary>
        private IntPtr _hwnd;
        public FormWrapper(IntPtr RevitWindowHandle)
        {
            _hwnd = RevitWindowHandle;
        }

        public FormWrapper()
        {
            _hwnd = GetRevitHandle();
        }

        public IntPtr GetRevitHandle()
        {
            return System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }

}
