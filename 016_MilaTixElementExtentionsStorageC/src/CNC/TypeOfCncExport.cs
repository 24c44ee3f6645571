/*
 * Chooses what a CNC export produces; the default value is File (0).
 */
#nullable enable

namespace MilaTix.ElementExtentions.StorageClasses.CNC
{
    public enum TypeOfCncExport
    {
        File,
        CommentsParameter,
        CalculateScrews,
    }
}
