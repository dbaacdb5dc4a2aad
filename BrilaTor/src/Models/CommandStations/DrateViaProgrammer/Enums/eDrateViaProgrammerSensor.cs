namespace BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums
{
    /// <summary>
    /// Sensors are numbered from zero.
    /// </summary>
    public enum eDrateViaProgrammerSensor
    {
        Sensor1 = 0x00,
        Sensor2 = 0x01,
        Sensor3 = 0x02,
        Sensor4 = 0x03,
        // Only chosen and compared (BrakeControlViewModel); no sensor number shows for them.
        TRACK_L,
        TRACK_M,
        TRACK_PWR,
        TRACK_R,
    }
}
