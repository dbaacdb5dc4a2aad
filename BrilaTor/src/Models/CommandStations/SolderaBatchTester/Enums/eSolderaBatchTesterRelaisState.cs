/*
 * Byte-backed Relais states 0 to 3; Off is 0, the default.
 */
namespace BrilaTor.Models.CommandStations.SolderaBatchTester.Enums
{
    public enum eSolderaBatchTesterRelaisState : byte
    {
        Off = 0x00,
        On = 0x01,
        SwitchToOff = 0x02,
        SwitchToOn = 0x03,
    }
}
