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
        // The CV queue's tracks, in the numbering PowerMode takes (0x02 main, 0x04 programming track).
        PomProgram          = 0x04,
        PomMain             = 0x02,
        TrackOff            = PowerOff,
        ProgrammingTrack    = TrackDigitalProg,
        // The names below stand for modes above; each is set in the same step where the library's
        // own code sets the mode it stands for.
        UPDATE              = UpdateOverTrackV2,    // before UpdateRailV2Mode and the V2 firmware write, as DrateViaDecoderXP5_1 does
        RailAuto            = UpdateOverTrackV2,    // the same V2 rail update step
        RailIoniki          = UpdateOverTrackV1,    // before UpdateRailUpdateDecoderFirmwareV1, as ZendalixIntelliDrive does
        PswitchBuffer       = UpdateOverSusi,       // before SusiDevice and SusiUpdateFirmware, as SolderaSoundModul4_1 does
        POM                 = TrackDigital,         // before XPoM reads, which ExecuteCvDummy runs on the main track
        MULTI               = TrackDigital,         // before PoM-mode reads and writes, which ExecuteCvDummy runs on the main track
        PomMfxCv            = TrackDigitalProg,     // before programming-track writes (DccConfigurationVariableProgModeWrite)
        Sound               = SusiSimulation,       // the mode PowerMode 0x20/0x40 selects, which the sound slot switches to when not in Sound
        // No value for this one shows anywhere in the tree; it follows the last device value.
        CONFIGURATION_PERIODE = 0x16
    }
}
