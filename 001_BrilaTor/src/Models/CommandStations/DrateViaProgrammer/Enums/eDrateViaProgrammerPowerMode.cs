namespace BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums
{
    /// <summary>
    /// There is one power mode at a time. 0x06 is not used.
    /// </summary>
    public enum eDrateViaProgrammerPowerMode:byte
    {
        PowerOff            = 0x00,     // 0x00
        TrackDigitalProg    = 0x01,     // 0x01
        SusiConfigurationVariable = 0x02,     // 0x02
        UpdateOverTrackV2   = 0x03,     // 0x03
        UpdateOverTrackV1   = 0x04,     // 0x04
        UpdateOverSusi      = 0x05,     // 0x05
        SusiSimulation      = 0x07,     // 0x07
        AutomaticMode       = 0x08,     // 0x08
        TrackDigital        = 0x09,     // 0x09

        TrackAnalog         = 0x0A,     // 0x0A

        /// <summary>
        /// The last two values are fault states that the device reports. They are not modes to
        /// select.
        /// </summary>
        EmergencyStop       = 0x14,     // 0x14,
        ShortCircuitFault   = 0x15,     // 0x15
        Idle                = PowerOff,
        PomProgram          = TrackDigitalProg,
        PomMain             = TrackDigital,
        TrackOff            = PowerOff,
        ProgrammingTrack    = TrackDigitalProg
    }
}
