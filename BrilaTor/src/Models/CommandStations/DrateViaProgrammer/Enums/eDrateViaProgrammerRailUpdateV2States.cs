/*
 * Byte-backed V2 states that match the rail update states at 0x01 to 0x05 and 0x07, and fill 0x06
 * with EraseFlash.
 */
namespace BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums
{
    public enum eDrateViaProgrammerRailUpdateV2States : byte
    {
        Started             = 0x01,     // 0x01
        BytesReceived       = 0x02,     // 0x02
        Completed           = 0x03,     // 0x03
        Aborted             = 0x04,     // 0x04
        NotSupported        = 0x05,     // 0x05

        EraseFlash          = 0x06,     // 0x06

        Timeout             = 0x07      // 0x07
    }
}
