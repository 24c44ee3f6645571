/*
 * Lists element kinds as lowercase members; none comes first, so it is zero and the default.
 */
namespace MilaTix.ElementUtils.StorageClasses
{
    public enum CNCElementType
    {
        none,
        chord,
        web,
        plate,
        hole,
        stud,
        log,
        frameBeam,
        detail,
        panel,
        sheathing
    }
}
