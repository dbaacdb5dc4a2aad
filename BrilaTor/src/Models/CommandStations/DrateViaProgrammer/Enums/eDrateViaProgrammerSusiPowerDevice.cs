namespace BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums
{
    /// <summary>
    /// This names the board that supplies SUSI power.
    /// </summary>
    public enum eDrateViaProgrammerSusiPowerDevice : byte
    {
        DrateViaProgrammer = 0x00,
        DrateViaTester = 0x01,
        EnergyStorage = 0x02,
        ProgOut0 = 0x00,        // programmer output 0 (the number in the name)
        PROG_TRACK_1 = 0x01,    // the number in the name
        // No value for the devices below shows anywhere in the tree; they follow the last one.
        DecoderSocket = 0x03,
        Off,
        SD,
        Short,
        SolderaSoundModul,
        SouthwesternAlterantive,
        Turnout,
        UDB_3A,
        Unknown,
    }
}
