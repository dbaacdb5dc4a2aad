namespace BrilaTor.Enums
{
    /// <summary>
    /// Each non-zero mode is one distinct bit; 8 and 16 have no name.
    /// </summary>
    public enum eCommandStationPowerMode : ushort
    {
        PowerOff = 0b0000,
        TrackAnalog = 0b0001,
        TrackDigitalMain = 0b0010,
        TrackDigitalProg = 0b0100,
        SusiMain = 0b100000,
        SusiSecondary = 0b1000000,
        AutomaticMode = 0b10000000,
        TrackBooster = 0b1000,
        None = PowerOff,
        MainProg = TrackDigitalMain,
        Program = TrackDigitalProg,
        Service = TrackDigitalProg,
        ServiceSUSI = SusiMain,
        ServiceSUSIOnly = SusiSecondary,
        /// <summary>
        /// Programming a single car on the programming track (the throttle's programming-track entry).
        /// </summary>
        SingleCarProtocol = TrackDigitalProg
    }
}
