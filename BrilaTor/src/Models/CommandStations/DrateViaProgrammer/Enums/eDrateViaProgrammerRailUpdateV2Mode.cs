namespace BrilaTor.Models.CommandStations.DrateViaProgrammer.Enums
{
    /// <summary>
    /// This selects the kind of payload for a V2 update over the rail.
    /// </summary>
    public enum eDrateViaProgrammerRailUpdateV2Mode : byte
    {
        DecoderData = 0x00,
        SoundData = 0x01,
        // Sent before the V2 firmware write, where DrateViaDecoderXP5_1 sends DecoderData.
        Idle = DecoderData,
        RailFirmwareUpdateModeProgramming = DecoderData
    }
}
