using System.Windows.Media;
using Ac.Mui;

namespace MilaTix.CommonControls.UI.UserProficiencySettings.Model
{
    public enum UserProficiencyLevel
    {
        Beginner,
        Intermediate,
        Advanced
    }

    /// <summary>
    /// The user's proficiency level, as the proficiency button shows it: a title and an indicator colour
    /// (green, amber, red from beginner to advanced).
    /// </summary>
    public class UserProficiencySettingsModel
    {
        public UserProficiencyLevel Level { get; set; }

        public string GetMainTitle()
        {
            return Localization.GetString("globalCaptionUserProficiency" + Level, Level.ToString());
        }

        public Color GetIndicatorColor()
        {
            switch (Level)
            {
                case UserProficiencyLevel.Advanced:
                    return Color.FromRgb(0xD9, 0x3B, 0x3B);
                case UserProficiencyLevel.Intermediate:
                    return Color.FromRgb(0xF0, 0xA8, 0x30);
                default:
                    return Color.FromRgb(0x4C, 0xAF, 0x50);
            }
        }
    }
}
