// Stand-in for the maker's GUI helpers (Ac.Gui): opening a web link. No browser is started and nothing goes to the
// network: the link is written to the console and kept for the caller to read.
using System;
using System.Collections.Generic;

namespace Ac.Gui.Controls
{
    public static class HttpLinkLauncher
    {
        /// <summary>Every link opened, newest last.</summary>
        public static readonly List<string> Opened = new List<string>();

        public static void OpenLink(string url)
        {
            Opened.Add(url);
            Console.WriteLine("Open link: " + url);
        }
    }
}
