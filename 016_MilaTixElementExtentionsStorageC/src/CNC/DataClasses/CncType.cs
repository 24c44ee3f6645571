/*
 * Identifies the target machine or file format for a CNC export. Members are numbered implicitly
 * from 0, so the default value is Metroll and None is 5. Inserting a member shifts every later
 * number wherever values are cast to or from int.
 */
#nullable enable
namespace MilaTix.ElementExtentions.StorageClasses.CNC.DataClasses
{
    public enum CncType
    {
        Metroll,
        Howick,
        SimpleLog,
        HowickMetroll,
        HowickMetrollLog,
        None,
        PinacleX5,
        HundeggerSC1,
        HundeggerBvx21,
        RandekCutSawSPL728,
        BTLX,
        WUP,
        CDT4,
        BTL,
        BtlCltPanels,
        MetCon,
        ScotSim,
        HowickV2,
        RoyalAMS_XL206,
        BvxCltPanels,
        Pinnacle,
        EasyFrameEstiFrame,
        SpidaCncMachine,
        KnudsonKfsT1420,
        MiTekEhxIN4HornetSaw,
        Arkitech,
        EasyFrameEzx,
    }
}
