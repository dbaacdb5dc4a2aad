namespace BrilaTor.Enums.RailCom
{
    /// <summary>
    /// Each loco type is a single bit in the high part of a byte. Electric is 0x80, diesel 0x40 and
    /// steam 0x20.
    /// </summary>
    public enum eEsuLocoType
    {
        NONE = 0,
        LOCO_TYPE_ELECTRIC = 1 << 7,
        LOCO_TYPE_DIESEL = 1 << 6,
        LOCO_TYPE_STEAM = 1 << 5,
        /// <summary>
        /// Misc is not a bit of its own. It is electric and diesel set together: 0x80 | 0x40 = 0xC0
        /// (192).
        /// </summary>
        LOCO_TYPE_MISC = (LOCO_TYPE_ELECTRIC | LOCO_TYPE_DIESEL),
        /// <summary>
        /// The symbol picker's names for the four types: diesel, electric, steam and misc.
        /// </summary>
        DieselShunter = LOCO_TYPE_DIESEL,
        Electric = LOCO_TYPE_ELECTRIC,
        Steam = LOCO_TYPE_STEAM,
        SpecialLoco = LOCO_TYPE_MISC,
    }
}
