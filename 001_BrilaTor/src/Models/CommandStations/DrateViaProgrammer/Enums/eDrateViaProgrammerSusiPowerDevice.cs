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
    }
}
