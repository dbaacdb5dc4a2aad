namespace BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums
{
    /// <summary>
    /// These are buzzer sequences. 0x00 stops the sound.
    /// </summary>
    public enum eDrateViaProgrammerSequence:byte
    {
        Off = 0x00,
        ShortBeep = 0x01,
        LongBeep = 0x02,
        DoubleBeep = 0x03,
        TripleBeep = 0x04,
        Sequence2_StartNormalMode = 0x02,           // the number in the name
        Sequence4_RestartOfCommandStation = 0x04,   // the number in the name
        // After a firmware update: the library's update code plays TripleBeep on failure and
        // LongBeep on success (DrateViaDecoderXP5_1.UpdateFirmware).
        WrongFirmware = TripleBeep,
        PutInService = LongBeep
    }
}
