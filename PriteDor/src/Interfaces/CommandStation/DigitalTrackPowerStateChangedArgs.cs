using System;

namespace PriteDor.Interfaces.CommandStation
{
    /// <summary>
    /// Track voltage (hundredths of a volt) and current (thousandths of an ampere) of the digital track.
    /// </summary>
    public class DigitalTrackPowerStateChangedArgs : EventArgs
    {
        public decimal Voltage { get; }
        public decimal Current { get; }

        public DigitalTrackPowerStateChangedArgs(decimal voltage, decimal current)
        {
            Voltage = voltage;
            Current = current;
        }
    }
}
