/*
 * Byte response codes, each equal in name and value to one in eDrateViaProgrammerResponseCodes.
 */
namespace BrilaTor.Models.CommandStations.SolderaBatchTester.Enums
{
    public enum eSolderaBatchTesterResponseCodes : byte
    {
        NoError             = 0x00,
        WaitForData         = 0x01,

        WrongDataLength     = 0x02,

        WrongResponse       = 0xFE,
        UnknownCommand      = 0xFF,
    }
}
