/*
 * Byte-backed rail update states in two groups. The general group runs from 0x01 to 0x07 and
 * leaves 0x06 unused. The Susi-prefixed group runs from 0x0A to 0x0E and repeats received,
 * completed and aborted, plus erase and binary-start steps.
 */
namespace BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums
{
    public enum eDrateViaProgrammerRailUpdateStates : byte
    {
        Started                     = 0x01,     // 0x01
        BytesReceived               = 0x02,     // 0x02
        Completed                   = 0x03,     // 0x03
        Aborted                     = 0x04,     // 0x04
        NotSupported                = 0x05,     // 0x05

        Timeout                     = 0x07,     // 0x07

        SusiEraseFlash              = 0x0A,     // 0x0A
        SusiBinaryStart             = 0x0B,     // 0x0B
        SusiBytesReceived           = 0x0C,     // 0x0C
        SusiCompleted               = 0x0D,     // 0x0D
        SusiAborted                 = 0x0E,     // 0x0E
    }
}
