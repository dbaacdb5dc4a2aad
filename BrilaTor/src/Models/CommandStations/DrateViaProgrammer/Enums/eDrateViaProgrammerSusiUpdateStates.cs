/*
 * Byte-backed SUSI update states numbered 0x01 to 0x04, with UpdateAborted set apart at 0xFF.
 */
namespace BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums
{
    public enum eDrateViaProgrammerSusiUpdateStates : byte
    {
        FlashErased             = 0x01,     // 0x01
        BinaryModeActive        = 0x02,     // 0x02
        UpdateComplete          = 0x03,     // 0x03
        BootloaderUpdateFinished = 0x04,
        UpdateAborted           = 0xFF,     // 0xFF
    }
}
