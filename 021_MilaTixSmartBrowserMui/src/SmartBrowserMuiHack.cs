/*
 * Wraps Ac.Mui.Localization in static helpers that look up strings and set control text, passing
 * this assembly as the lookup source; the second class is empty.
 */
using System.Text;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;

namespace MilaTix.SmartBrowser.Mui
{
    public static class SmartBrowserMui
    {
        /// <summary>
        /// Blocking inlining keeps GetExecutingAssembly reporting this assembly rather than a
        /// caller's assembly that the method might be inlined into.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string mlCode, string defaultValue = "")
        {
            return Ac.Mui.Localization.GetString(
                System.Reflection.Assembly.GetExecutingAssembly(),
                mlCode,
                defaultValue,
                null,
                false,
                false);
        }

        public static void SetControlsText(Control container)
        {
            Ac.Mui.Localization.SetControlsText(container);
        }
    }

    public class SmartBrowserMuiHack
    {
    }
}
