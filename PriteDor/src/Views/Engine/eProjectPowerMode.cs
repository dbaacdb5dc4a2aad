using BrilaTor.Enums;

namespace PriteDor.Views.Engine
{
    /// <summary>
    /// The two power states the measure-car calibration switches the command station between:
    /// off while it waits, and the digital main track while the locomotive runs.
    /// </summary>
    public enum eProjectPowerMode : ushort
    {
        Off = eCommandStationPowerMode.PowerOff,
        Normal = eCommandStationPowerMode.TrackDigitalMain,
    }
}
