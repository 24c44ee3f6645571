/*
 * Command kinds for CNC output; the default value of CncCommand is Dimple (0), not NONE (10).
 */
namespace MilaTix.ElementExtentions.StorageClasses.CNC.DataClasses
{
    public enum CncCommand
    {
        Dimple,
        Swage,
        End_Truss,
        Lip_Cut,
        Notch,
        Straight_Cut,
        K,
        V,
        A,
        P,
        NONE,
    }
}
