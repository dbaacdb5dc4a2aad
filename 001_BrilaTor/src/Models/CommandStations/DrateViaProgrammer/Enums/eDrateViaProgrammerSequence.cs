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
        TripleBeep = 0x04
    }
}
