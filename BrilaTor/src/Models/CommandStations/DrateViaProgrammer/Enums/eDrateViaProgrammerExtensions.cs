namespace BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums
{
    /// <summary>
    /// Extensions are byte flags. Only the tester is defined so far.
    /// </summary>
    public enum eDrateViaProgrammerExtensions : byte
    {
        DrateViaTester = 0x01,
        SmartTesterPlus = 0x02,
        // FirmwareUpdateDirectViewModel offers the tester as the SUSI power device when this is reported.
        SolderaSoundModul = DrateViaTester,
        // ToolsPage needs this for the mfx calibration, which UpdateRailV2MfxCalibration runs only with SmartTesterPlus.
        XMUTI = SmartTesterPlus,
        // No bit for the extensions below shows anywhere in the tree; each takes the next free single bit.
        BoosterUDB = 0x04,
        ProgrammingHardwareSUSI004 = 0x08,
        Susi1 = 0x10,
        SusiPlusToSocket = 0x20,
        mSD = 0x40
    }
}
