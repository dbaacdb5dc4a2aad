/*
 * Track DCC modes; Off is 0, so a default value means Off.
 */
namespace BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums
{
    public enum eDrateViaProgrammerDccMode
    {
        Off = 0x00,
        Prog = 0x01,
        Main = 0x02,
    }
}
