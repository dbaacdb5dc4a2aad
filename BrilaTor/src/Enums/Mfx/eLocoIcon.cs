/*
 * Icon codes held in the upper 16 bits: 0x108 << 16 is 0x01080000.
 */
using System;

namespace BrilaTor.Enums.Mfx
{
    public enum eLocoIcon : Int32
    {
        None            = 0x108 << 16,
        Symbol_Steam    = 0x10b << 16,
        Symbol_Diesel   = 0x10a << 16,
        Symbol_Electric = 0x109 << 16,
    }
}
