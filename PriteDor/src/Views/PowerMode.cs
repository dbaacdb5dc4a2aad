namespace PriteDor.Views.PowerMode
{
    /// <summary>
    /// The power mode MainPage gives the command station when it leaves a decoder: off is the
    /// command station's 0 (eCommandStationPowerMode.PowerOff).
    /// </summary>
    public enum PowerMode : ushort
    {
        Off = (ushort)BrilaTor.Enums.eCommandStationPowerMode.PowerOff
    }
}
