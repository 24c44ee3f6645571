/*
 * Names the kinds of connection between CNC members. INVALID is listed first, so it is 0 and is
 * the value of any unset CncConnectionType field.
 */
namespace MilaTix.ElementExtentions.StorageClasses.CNC.DataClasses.Connections
{
    public enum CncConnectionType
    {
        INVALID,
        SBE_PEL,
        SBE_PEN,
        STE_PEL,
        STE_PEN,
        SBE_PML,
        SBE_PMN,
        STE_PML,
        STE_PMN,
        SM_PSEL,
        SM_PSEN,
        SM_PEEL,
        SM_PEEN,
        SM_SSEL,
        SM_SSEN,
        SM_SEEL,
        SM_SEEN,
        SM_PML,
        SM_PMN,
        SM_SML,
        SM_SMN,
        LOG_HCT,
        LOG_HCB,
        LOG_FCT,
        LOG_FCB,
        EESS,
        EEPP,
        PE_PE,
        LOG_CTS,
        /// <summary>
        /// A member added after this one takes the next number and leaves existing values
        /// unchanged.
        /// </summary>
        LOG_CTE,
    }
}
