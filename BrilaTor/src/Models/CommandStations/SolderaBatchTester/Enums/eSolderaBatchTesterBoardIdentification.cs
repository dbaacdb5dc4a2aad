/*
 * Byte-backed board types as single bits 0x01 to 0x20, with None as 0 and Error as 0xFF.
 */
namespace BrilaTor.Models.CommandStations.SolderaBatchTester.Enums
{
    public enum eSolderaBatchTesterBoardIdentification : byte
    {
        None = 0x00,
        PluX = 0x01,
        Next18 = 0x02,
        Next18S = 0x04,
        NEM652 = 0x08,
        FunctionDecoder = 0x10,
        SoundModul = 0x20,

        Error = 0xFF
    }
}
