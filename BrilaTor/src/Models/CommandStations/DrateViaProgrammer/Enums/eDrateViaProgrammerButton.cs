/*
 * Byte-backed button codes 1 to 3; no member has the value 0.
 */
namespace BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums
{
    public enum eDrateViaProgrammerButton:byte
    {
        ButtonUp = 0x01,
        ButtonDown = 0x02,
        ButtonStatus = 0x03
    }
}
