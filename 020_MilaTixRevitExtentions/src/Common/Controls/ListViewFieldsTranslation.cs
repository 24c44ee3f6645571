/*
 * Turns three group field names into localized labels through Localization.GetString, and returns
 * any other name unchanged, as it does every name when the language is English.
 */
using Ac.Mui;

#nullable disable
namespace MilaTix.Revit.Extentions.Common.Controls
{
  public class ListViewFieldsTranslation
  {
    public static string TranslateGroupField(string value)
    {
      if (Localization.Language == "en")
        return value;
      // Each lookup passes a resource key and a fallback text.
      if (value == "Identity Data")
        return Localization.GetString("labelIdentityData", "Identity Data.");
      if (value == "Other")
        return Localization.GetString("labelOther", "Other.");
      return value == "Graphics" ? Localization.GetString("labelGraphics", "Graphics.") : value;
    }
  }
}
