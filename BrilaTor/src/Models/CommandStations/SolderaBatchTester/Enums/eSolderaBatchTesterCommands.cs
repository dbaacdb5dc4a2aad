/*
 * uint command codes grouped by high byte: 0x01 Relais, 0x02 board, 0xFE internal and 0xFF event
 * codes. Within each group, the low byte numbers the commands.
 */
namespace BrilaTor.Models.CommandStations.SolderaBatchTester.Enums
{
    public enum eSolderaBatchTesterCommands : uint
    {
        RelaisStateSet                      = 0x0101,
        RelaisStateGet                      = 0x0102,

        BoardIdentification                 = 0x0201,
        BoardLedSet                         = 0x0210,
        BoardLedClear                       = 0x0211,

        InternalGetState                    = 0xFE01,
        InternalGetFirmware                 = 0xFEFE,
        InternalReset                       = 0xFEFF,


        EventRelaisState                    = 0xFF01,
        EventBoardState                     = 0xFF02,
    }
}
