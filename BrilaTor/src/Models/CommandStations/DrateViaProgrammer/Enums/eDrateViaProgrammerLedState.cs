/*
 * Byte-backed LED states: off, on and two blink rates at 0 to 3, with 0xFF set apart as
 * ControlledByHardware.
 */
namespace BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums
{
    public enum eDrateViaProgrammerLedState:byte
    {
        Off                 = 0x00,         // 0x00
        On                  = 0x01,         // 0x01
        BlinkSlow           = 0x02,         // 0x02
        BlinkFast           = 0x03,         // 0x03

        ControlledByHardware= 0xFF,         // 0xFF
    }
}
