namespace BrilaTor.Enums
{
    /// <summary>
    /// Each value tells which part of a configuration variable a setting occupies. 0 to 7 name a
    /// single bit position, 8 to 12 name wider fields, and 254 marks a variable that cannot be
    /// written.
    /// </summary>
    public enum eConfigurationVariableType : byte
    {
        /// <summary>
        /// Bit0 to Bit7 equal the bit index, so a mask is 1 &lt;&lt; value. For example, Bit5 gives
        /// 0x20.
        /// </summary>
        Bit0       =  0,
        Bit1       =  1,
        Bit2       =  2,
        Bit3       =  3,
        Bit4       =  4,
        Bit5       =  5,
        Bit6       =  6,
        Bit7       =  7,
        LowNib     =  8,
        Byte6 = 9,
        Byte7 = 10,
        Byte8 = 11,
        HighNib    = 12,
        /// <summary>
        /// 254 sits far above the field codes, so new field kinds can be added after HighNib
        /// without clashing with it.
        /// </summary>
        ReadOnly   = 254
    }
}
