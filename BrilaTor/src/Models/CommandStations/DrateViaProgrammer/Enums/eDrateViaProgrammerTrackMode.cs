/*
 * Track modes as distinct bits 0x01, 0x02 and 0x04, with PowerOff as 0.
 */
namespace BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums
{
    public enum eDrateViaProgrammerTrackMode
    {
        PowerOff = 0x00,
        Analog = 0x01,
        DigitalMain = 0x02,
        DigitalProg = 0x04
    }
}
