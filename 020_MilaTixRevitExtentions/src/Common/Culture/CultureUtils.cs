using System.Globalization;
using System.Threading;

namespace MilaTix.Revit.Extentions.Common.Culture
{
    public static class CultureUtils
    {
        /// <summary>Sets the thread's UI culture to the language ("en-US", "pl-PL"...); an unknown name leaves it.</summary>
        public static void SetUiCulture(string language)
        {
            try
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(language);
            }
            catch (CultureNotFoundException)
            {
            }
        }
    }
}
