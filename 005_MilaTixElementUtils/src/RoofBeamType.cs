/*
 * Flag values combine bitwise, so Hip | Valley gives 6.
 */
using System;

namespace MilaTix.ElementUtils
{

    [Flags]
    public enum RoofBeamType
    {
        Undefined = 0,
        Rafter = 1,
        Hip = 2,
        Valley = 4,
        Ridge = 8,
        Trimer = 16,
        Girder = 32,
        /// <summary>
        /// 8 * 8 is 64, the next bit after Girder.
        /// </summary>
        Sleeper = 8 * 8
    }
}
