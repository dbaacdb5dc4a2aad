/*
 * Byte-backed CV block types with only four distinct values, 0x00 to 0x03; every other member is
 * an alias of one of them. Because aliases share values, ToString on a value may return any of its
 * names.
 */
namespace BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums
{
    public enum eDrateViaProgrammerUpdateRailCvBlockType:byte
    {
        ZendalixIntelliDrive64HighVoltage     = 0x00,         // 0x00
        ZendalixIntelliDrive32HighVoltage     = 0x01,         // 0x01

        ZendalixIntelliDrive64LowVoltage      = 0x02,         // 0x02
        ZendalixIntelliDrive32LowVoltage      = 0x03,         // 0x03
        /// <summary>
        /// In these aliases, the 16BIT names take the 32 blocks: DRATEVIA_DECODER_4_0_16BIT_BLOCK
        /// is 0x01 and DRATEVIA_DECODER_4_0_16BIT_LOW_VOLTAGE_BLOCK is 0x03.
        /// </summary>
        DRATEVIA_DECODER_4_0_BLOCK                   = ZendalixIntelliDrive64HighVoltage,
        DRATEVIA_DECODER_4_0_LOW_VOLTAGE_BLOCK       = ZendalixIntelliDrive64LowVoltage,
        DRATEVIA_DECODER_4_0_16BIT_BLOCK             = ZendalixIntelliDrive32HighVoltage,
        DRATEVIA_DECODER_4_0_16BIT_LOW_VOLTAGE_BLOCK = ZendalixIntelliDrive32LowVoltage,
        // The callers pick these by the same model classes as ZendalixIntelliDrive picks the ones above.
        START96                                = ZendalixIntelliDrive64HighVoltage,
        START96_LOW_VOLTAGE                    = ZendalixIntelliDrive64LowVoltage,
        START84                                = ZendalixIntelliDrive32HighVoltage,
        START84_LOW_VOLTAGE                    = ZendalixIntelliDrive32LowVoltage,
        /// <summary>
        /// Through the members they alias, v1SmallCars is 0x00, v1SmallCarsLowVoltage 0x01,
        /// v1LargeCarsLowVoltage 0x02 and v1SmallCarsLowVoltageCancelKeepAlive 0x03.
        /// </summary>
        v1SmallCars                            = ZendalixIntelliDrive64HighVoltage,
        v1LargeCarsLowVoltage                  = ZendalixIntelliDrive64LowVoltage,
        v1SmallCarsLowVoltage                  = ZendalixIntelliDrive32HighVoltage,
        v1SmallCarsLowVoltageCancelKeepAlive   = ZendalixIntelliDrive32LowVoltage,
    }
}
