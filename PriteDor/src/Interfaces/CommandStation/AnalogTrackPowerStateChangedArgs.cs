using System;

namespace PriteDor.Interfaces.CommandStation
{
    /// <summary>
    /// Track voltage (hundredths of a volt) and current (thousandths of an ampere) of the analog track.
    /// </summary>
    public class AnalogTrackPowerStateChangedArgs : EventArgs
    {
        public decimal Voltage { get; }
        public decimal Current { get; }

        public AnalogTrackPowerStateChangedArgs(decimal voltage, decimal current)
        {
            Voltage = voltage;
            Current = current;
        }
    }
}
