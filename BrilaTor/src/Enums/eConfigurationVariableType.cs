/*
 * Byte-sized kinds of a configuration variable entry. Values 0 to 7 name single bits, 8 to 12 hold
 * the nibble and Byte members, further kinds run without gaps from 13 to 68, and ReadOnly is set
 * apart at 254.
 */
namespace BrilaTor.Enums
{
    public enum eConfigurationVariableType : byte
    {
        /// <summary>
        /// Each Bit member's value is its bit position, so 1 &lt;&lt; (int)Bit5 gives the mask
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
        /// <summary>
        /// LowNib 8 and HighNib 12 enclose Byte6 to Byte8 at 9 to 11, so the two nibble values are
        /// not adjacent.
        /// </summary>
        LowNib     =  8,
        Byte6 = 9,
        Byte7 = 10,
        Byte8 = 11,
        HighNib    = 12,
        // Further kinds of a whole-byte CV, told apart when one CV is listed more than once
        SpeedLevel = 13,
        Address = 14,
        Voltage = 15,
        Manufacturer = 16,
        Function = 17,
        Direction = 18,
        DCC = 19,
        Wireless = 20,
        All = 21,
        AllExceptDC = 22,
        FunctionMappingF0AUX0 = 23,
        FunctionMappingF0AUX1 = 24,
        FunctionMappingF0AUX2 = 25,
        FunctionMappingF0AUX3 = 26,
        FunctionMappingF0AUX4 = 27,
        FunctionMappingF0AUX5 = 28,
        FunctionMappingF0AUX6 = 29,
        FunctionMappingF0AUX7 = 30,
        FunctionMomentary = 31,
        Inverted = 32,
        HaltA = 33,
        HaltB = 34,
        HaltC = 35,
        HaltE = 36,
        HaltF = 37,
        RailComChannel = 38,
        RailComChannel1 = 39,
        RailComChannel2 = 40,
        RailComPlusActive = 41,
        Category1 = 42,
        Category2 = 43,
        AdvancedConfiguration1Reverse = 44,
        AdvancedConfiguration1Steps = 45,
        AdvancedConfiguration1UseDC = 46,
        AdvancedConfiguration1UseRailcom = 47,
        AdvancedConfiguration1AlternativeSpeedCurveInUse = 48,
        AdvancedConfiguration1LongAddressInUse = 49,
        /// <summary>
        /// slu8 at 50 carries the run on unbroken; every value from 13 to 68 is used exactly once.
        /// </summary>
        slu8 = 50,
        ABBitwiseFlag = 51,
        Abc = 52,
        BinaryArray = 53,
        Bit = 54,
        BitWithValue = 55,
        Bool = 56,
        Boolean = 57,
        Both2BitFlag = 58,
        ByteBool = 59,
        DC = 60,
        DDABitwiseFlag = 61,
        Dcc = 62,
        Flag = 63,
        FlagBits = 64,
        Intellimatic1 = 65,
        Intellimatic2 = 66,
        Speed = 67,
        Toggle = 68,
        /// <summary>
        /// ReadOnly 254 lies far past Toggle 68, so new kinds can take 69 onward without meeting
        /// it.
        /// </summary>
        ReadOnly   = 254
    }
}
