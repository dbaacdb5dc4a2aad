namespace BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums
{
    /// <summary>
    /// Extensions are byte flags. Only the tester is defined so far.
    /// </summary>
    public enum eDrateViaProgrammerExtensions : byte
    {
        DrateViaTester = 0x01,
        SmartTesterPlus = 0x02
    }
}
