// Stand-in for the maker's GUI helpers (Ac.Gui): the error dialog. It writes the error to the console and keeps it
// for the caller to read; it opens no window.
using System;
using System.Collections.Generic;

namespace Ac.Gui.Forms
{
    public static class ExceptionHandler
    {
        /// <summary>Every error shown, newest last.</summary>
        public static readonly List<Exception> Shown = new List<Exception>();

        public static void Show(Exception exception)
        {
            Shown.Add(exception);
            Console.Error.WriteLine("Error: " + exception);
        }
    }
}
