/*
 * WiFi modes 0 to 2; Off is 0, the enum's default value.
 */
namespace BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums
{
    public enum eDrateViaProgrammerWiFiMode
    {
        Off             = 0,
        AccessPointMode = 1,
        ClientMode      = 2,
    }
}
